using UnityEngine;

/// <summary>
/// Marks a craft flown by the computer.
/// </summary>
public class BoatAritifitialInteligence : MonoBehaviour
{
}
