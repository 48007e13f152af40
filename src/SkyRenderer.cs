/*
 * Inspector slots for a skybox material and mesh, with no behaviour.
 */
using UnityEngine;

public class SkyRenderer : MonoBehaviour
{
    public Material SkyboxMaterial;
    public Mesh SkyboxMesh;
}
