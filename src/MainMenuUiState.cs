/*
 * Switches the hangar between UI states: ChangeState records the switch for analytics, shows only
 * the panel listed for the new state, and on PlayGame loads a random battle level. Start opens the
 * main menu and keeps the upgrade button in step with the upgrades controller while this object
 * lives.
 */
using System.Collections.Generic;
using ModernWarplanes.Upgrades;
using UnityEngine;

/// <summary>
/// Which hangar panel is shown; PlayGame leaves the hangar for a battle level of the game mode.
/// </summary>
public class MainMenuUiState : MonoBehaviour
{
    public enum UserInterfaceState
    {
        Loading,
        MainMenu,
        PlayGame,
        PremiumMenu
    }

    [System.Serializable]
    public class StatePanel
    {
        public UserInterfaceState State;
        public GameObject Panel;
    }

    public List<StatePanel> _panels = new List<StatePanel>();

    public GameTypeMode _gameMode = GameTypeMode.FREE_FOR_ALL;

    public UserInterfaceState CurrentState { get; private set; }

    void Start()
    {
        ChangeState(UserInterfaceState.MainMenu, true);
        // Subscribed so each later upgrade state change relabels the button; OnDestroy removes the
        // handler so the controller keeps no reference to a destroyed object.
        UpgradesController.instance.onStateChanged += InitializeUpgradeButton;
        InitializeUpgradeButton();
    }

    void OnDestroy()
    {
        if (UpgradesController.instance != null)
            UpgradesController.instance.onStateChanged -= InitializeUpgradeButton;
    }

    /// <summary>
    /// The hangar's upgrade button: its timer while an upgrade runs.
    /// </summary>
    private void InitializeUpgradeButton()
    {
        bool upgrading = UpgradesController.instance.state == UpgradesController.State.Upgrading;
        var button = FindObjectOfType<BuyUpgradeMenuButton>();
        if (button != null)
            button.Initialize(I2.Loc.ScriptLocalization.Get(upgrading ? "upgrade_speedup" : "upgrade"), upgrading);
    }

    public void ChangeState(UserInterfaceState state, bool is_viwable)
    {
        CurrentState = state;
        AnalyticsHelpers.ChangeMenu(state, Time.time);
        foreach (var panel in _panels)
        {
            // With is_viwable false every panel is hidden, even the one for the state; entries
            // with no Panel are skipped.
            if (panel.Panel != null)
                panel.Panel.SetActive(is_viwable && panel.State == state);
        }
        if (state == UserInterfaceState.PlayGame)
            PlayGame();
    }

    private void PlayGame()
    {
        var level = FindObjectOfType<LevelSystem>().GetRandomLevelByCategoy(_gameMode);
        // Set before loading so the battle scene's GameMode.Awake copies this mode into its _mode.
        GameMode.SelectedMode = _gameMode;
        UnityEngine.SceneManagement.SceneManager.LoadScene(level._levelName);
    }
}
