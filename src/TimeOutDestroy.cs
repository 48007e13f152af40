using UnityEngine;

/// <summary>
/// Destroys its object after its time.
/// </summary>
public class TimeOutDestroy : MonoBehaviour
{
    public float _time = 5f;
    private float _startTime;

    void Start()
    {
        _startTime = Time.time;
        Destroy(gameObject, _time);
    }

    /// <summary>
    /// The share of its time that has passed, 0..1.
    /// </summary>
    public float GetProcent()
    {
        return _time > 0f ? Mathf.Clamp01((Time.time - _startTime) / _time) : 1f;
    }
}
