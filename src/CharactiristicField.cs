/*
 * Serializable named integer whose inspector slider limits Value to -5000 through 5000.
 */
using UnityEngine;
using System;


#region fields
[Serializable]
public class CharactiristicField
{
    [Header("Parametr name")]
    public string Id;

    [Range(-5000, 5000)]
    public int Value;
}
#endregion
