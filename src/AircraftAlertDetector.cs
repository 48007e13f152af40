using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The craft's warning of guided missiles flying at it.
/// </summary>
public class AircraftAlertDetector : MonoBehaviour
{
    private readonly List<WeapBullet> _alerts = new List<WeapBullet>();

    public bool HasAlert
    {
        get { _alerts.RemoveAll(x => x == null); return _alerts.Count > 0; }
    }

    public void AddAlert(WeapBullet bullet)
    {
        if (!_alerts.Contains(bullet))
            _alerts.Add(bullet);
    }
}
