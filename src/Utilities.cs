using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Utilities
{
    public const string MAIN_MENU_SCENE = "MainMenu";
    public const string HANGAR_SCENE = "Loduot";

    /// <summary>
    /// True while the hangar is the active scene and no battle runs.
    /// </summary>
    public static bool IsMainMenu()
    {
        string scene = SceneManager.GetActiveScene().name;
        return (scene == MAIN_MENU_SCENE || scene == HANGAR_SCENE) && GameMode.instance == null;
    }

    public static int GetPlayerLevel()
    {
        return BB_PlayerInfo.instance.GetLevel();
    }

    /// <summary>
    /// The time left as text: "1d 02:03:04" past a day, else "02:03:04", never negative.
    /// </summary>
    public static string TimeStampToTime(TimeSpan time)
    {
        if (time < TimeSpan.Zero)
            time = TimeSpan.Zero;
        string clock = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
        return time.Days > 0 ? time.Days + "d " + clock : clock;
    }
}
