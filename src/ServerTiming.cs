using System;
using UnityEngine;

/// <summary>
/// The game's clock: the machine's UTC time taken once on waking, plus the game time since.
/// </summary>
public class ServerTiming : MonoBehaviour
{
    public static ServerTiming instance;

    public bool isinitilized;

    public DateTime currentTime;

    private DateTime _startTime;
    private float _startGameTime;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        _startTime = DateTime.UtcNow;
        _startGameTime = Time.time;
        currentTime = _startTime;
        isinitilized = true;
    }

    void Update()
    {
        currentTime = _startTime.AddSeconds(Time.time - _startGameTime);
    }
}
