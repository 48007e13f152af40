using UnityEngine;

/// <summary>
/// The craft's wreck: shown when it dies.
/// </summary>
public class Distruction_Aircraft : MonoBehaviour
{
    public GameObject _wreck;

    public float Damage { get; private set; }
    public bool Exploded { get; private set; }

    public void SetDistruction(float dmg, bool explode)
    {
        Damage = dmg;
        Exploded = explode;
        if (_wreck != null)
            _wreck.SetActive(explode);
    }
}
