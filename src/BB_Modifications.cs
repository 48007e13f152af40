/*
 * Holds per-item upgrade data: parameter names, price rows, and four float arrays that start with
 * five entries each.
 */
using UnityEngine;

public class BB_Modifications : MonoBehaviour
{
    public string[] params_names;
    public PriceClass[] params_prices;

    public float[] params_hp_dmg = new float[5];
    public float[] params_regen_dmg = new float[5];
    public float[] params_spd_ammo = new float[5];
    public float[] params_orient_ops = new float[5];

    [System.Serializable]
    public class PriceClass
    {
        public int[] elements;
        /// <summary>
        /// A read-only indexer into elements.
        /// </summary>
        public int this[int index]
        {
            get { return this.elements[index]; }
        }
    }
}
