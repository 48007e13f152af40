using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameModeTarget
{
    public VehShip Vehicle;

    public VehShip GetVehicle() { return Vehicle; }
}

/// <summary>
/// The running battle: its mode, the local player and the crafts that can be followed or targeted.
/// </summary>
public class GameMode : MonoBehaviour
{
    public static GameMode instance;

    /// <summary>
    /// The mode the hangar chose for the next battle.
    /// </summary>
    public static GameTypeMode SelectedMode = GameTypeMode.FREE_FOR_ALL;

    public GameTypeMode _mode = GameTypeMode.FREE_FOR_ALL;

    public Player GlobalPlayer;

    public List<GameModeTarget> Targets = new List<GameModeTarget>();

    void Awake()
    {
        instance = this;
        _mode = SelectedMode;
    }

    void Start()
    {
        AnalyticsHelpers.CurrentGameMode = _mode;
        AnalyticsHelpers.MatchStartTimeStamp = Time.time;
        AnalyticsHelpers.AddBattle();
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    void Update()
    {
        Targets = FindObjectsOfType<VehShip>().Select(x => new GameModeTarget { Vehicle = x }).ToList();
    }

    public int GetCurrentMode() { return (int)_mode; }

    /// <summary>
    /// The team with fewer players, 1 on a tie.
    /// </summary>
    public int GetBestTeam()
    {
        var players = FindObjectsOfType<Player>();
        int first = players.Count(x => x._Team == 1), second = players.Count(x => x._Team == 2);
        return second < first ? 2 : 1;
    }
}
