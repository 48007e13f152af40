/*
 * On Awake, instantiates each prefab in Prefabs and names each copy after its prefab, so the copy
 * lacks Unity's "(Clone)" suffix.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreloaderInitializer : MonoBehaviour
{
	[HideInInspector]
	public List<GameObject> Prefabs;

    protected virtual void Awake()
    {
        foreach (GameObject prefab in Prefabs)
        {
            GameObject go = Instantiate(prefab);
            go.name = prefab.name;
        }
    }
}
