/*
 * Holds a single material reference for other components to read.
 */
using UnityEngine;

public class ShipMaterial : MonoBehaviour
{
    public Material material;
}
