using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh world for each test: an empty engine, the scenes of the start program, prefs in a new folder.</summary>
public abstract class World : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Folder);
        Environment.SetEnvironmentVariable("CHAT_SERVER", "127.0.0.1");
        Environment.SetEnvironmentVariable("CHAT_PORT", null);
        Engine.Reset();
        PlayerPrefs.Reload();
        Scenes.Register();
    }

    /// <summary>Quits and starts the program again on the same saves.</summary>
    protected void Restart()
    {
        PlayerPrefs.Save();
        Engine.Reset();
        PlayerPrefs.Reload();
        Scenes.Register();
    }

    protected void Load(string scene) { Engine.LoadNow(scene); Engine.Step(); }

    /// <summary>From the hangar into a battle of the mode (with the missile bought and equipped), as the play button does.</summary>
    protected void Battle(GameTypeMode mode = GameTypeMode.FREE_FOR_ALL, string missile = null)
    {
        Load("MainMenu");
        Engine.Run(0.1f);
        if (missile != null)
        {
            BB_LodoutData.instance.inventory.AddPlayerItem(missile, 1);
            BB_Customizer.instance.Equip(missile);
        }
        UnityEngine.Object.FindObjectOfType<MainMenuUiState>()._gameMode = mode;
        UnityEngine.Object.FindObjectOfType<MainMenuUiPlayerPanelBehaviour>().PlayGame();
        Engine.Run(0.2f);
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
    }
}
