/*
 * Applies a camouflage texture to the body materials under this object. Awake collects, from every
 * child MeshRenderer, the material instances that use the ship body shader, keyed by renderer name
 * and slot index. Assigning Camouflage then sets _CamoTex on each collected material to the
 * camouflage's texture.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipCamo : MonoBehaviour
{
    public const string WEAPON_SHADER_NAME = "Ship/Body";
    public const string WEAPON_LAYER = "Player";

    private Camouflage _camouflage;

    public Camouflage Camouflage
    {
        get { return _camouflage; }
        set
        {
            _camouflage = value;
            OnCamoInstalled(_camouflage);
        }
    }

    private Dictionary<string, Material> Materials = new Dictionary<string, Material>();

    void OnCamoInstalled(Camouflage newCamo)
    {
        SetCamouflage(newCamo);
    }

    void GenerateMaterialList()
    {
        if (Materials == null)
            Materials = new Dictionary<string, Material>();

        var mesh_renderers = gameObject.GetComponentsInChildren<MeshRenderer>();

        foreach(var mr in  mesh_renderers)
        {
            if (mr == null)
                continue;

            // Reading mr.materials gives this renderer its own material instances, so the texture
            // change affects this ship only.
            for (int i = 0; i < mr.materials.Length; i++)
            {
                var m = mr.materials[i];

                if(m != null && m.shader.name == WEAPON_SHADER_NAME)
                {
                    // Key example: slot 1 on a renderer named Wing gives Wing_1. When renderers
                    // share a name and slot, only the first material is kept.
                    var id = mr.gameObject.name + "_" + i ;
                    if (!Materials.ContainsKey(id))
                        Materials.Add(id, m);
                }
            }
        }
    }

    void Awake()
    {
        if (Materials.Count == 0)
        {
            GenerateMaterialList();
        }
    }

    void SetCamouflage(Camouflage camo)
    {
        if (Materials == null)
            return;

        foreach (var m in Materials)
        {
            if (m.Value == null)
                continue;

            // camo must not be null; the texture is read from it for every collected material.
            m.Value.SetTexture("_CamoTex", camo.Texture);
        }
    }

}
