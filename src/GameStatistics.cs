/*
 * Sends GameAnalytics design events for level-ups, battle starts and tutorial steps. Tutorial
 * steps are sent only between OnStartTutorial and OnStopTutorial, which toggle a static flag.
 */
using UnityEngine;
using GameAnalyticsSDK;

public static class GameStatistics
{
    private static bool _isTrackTutorialSteps = false;

    public static void OnPlayerLevelUp(int levelReached)
    {
        GameAnalytics.NewDesignEvent("Player:LevelUp", levelReached);
    }

    public static void OnStartTutorial()
    {
        _isTrackTutorialSteps = true;
    }

    public static void OnTutorialStep(int stepId)
    {
        if (!_isTrackTutorialSteps)
        {
            Debug.Log("Tracking tutoral disabled");
            return;
        }

        // Step 3 is sent as the event id Tutorial:Step:3.
        GameAnalytics.NewDesignEvent("Tutorial:Step:" + stepId);
    }

    public static void OnStopTutorial()
    {
        _isTrackTutorialSteps = false;
    }

    public static void OnBattleStart(string planeId, int level)
    {
        GameAnalytics.NewDesignEvent("Gameplay:BattleStart:" + planeId, level);
    }
}
