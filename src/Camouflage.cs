/*
 * Holds the texture of one camouflage, matched to item ids by name.
 */
using UnityEngine;

public class Camouflage
{
    public Texture Texture;
}
