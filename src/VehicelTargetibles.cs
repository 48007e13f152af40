/*
 * Picks, anew every frame, the nearest live VehShip other than its own object that lies within
 * _range and within _angle degrees of its forward direction; Target stays null when none
 * qualifies.
 */
using UnityEngine;

/// <summary>
/// The craft's target search: the nearest other live craft ahead within range.
/// </summary>
public class VehicelTargetibles : MonoBehaviour
{
    public GameObject Target;
    public float _range = 600f;
    public float _angle = 30f;

    void Update()
    {
        Target = null;
        // The limit starts at _range and shrinks to each accepted distance, so the last craft kept
        // is the nearest.
        float best = _range;
        foreach (var other in FindObjectsOfType<VehShip>())
        {
            if (other.gameObject == gameObject || other.Vehicle_GetDeathStatus()) continue;
            var offset = other.transform.position - transform.position;
            float distance = offset.magnitude;
            if (distance > best || Vector3.Angle(transform.forward, offset) > _angle) continue;
            best = distance;
            Target = other.gameObject;
        }
    }
}
