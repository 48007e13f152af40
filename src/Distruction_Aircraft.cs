using UnityEngine;

/// <summary>
/// The craft's wreck: shown when it dies.
/// </summary>
public class Distruction_Aircraft : MonoBehaviour
{
    public GameObject _wreck;

    public void SetDistruction(float dmg, bool explode)
    {
        if (_wreck != null)
            _wreck.SetActive(explode);
    }
}
