/*
 * Opens the statistics and settings subpanels and toggles the chat alert; each method does nothing
 * while its object is unset.
 */
using UnityEngine;

public class MainMenuUiMainPanelBehaviour : MonoBehaviour
{
    public GameObject _statisticsPanel;
    public GameObject _settingsPanel;
    public GameObject _chatAlert;

    /// <summary>
    /// Shows the statistics panel with its fields filled from the player's battle statistics.
    /// </summary>
    public void OpenPlayerStatistics()
    {
        if (_statisticsPanel == null)
            return;
        _statisticsPanel.SetActive(true);
        var tracker = FindObjectOfType<StatisticTracker>();
        // Runs after SetActive(true) because GetComponentsInChildren skips inactive objects by
        // default; each field gets the tracker, which is null when the scene has none.
        foreach (var field in _statisticsPanel.GetComponentsInChildren<StatisticField>())
            field.Initialization(tracker);
    }

    public void OpenSettings()
    {
        if (_settingsPanel != null)
            _settingsPanel.SetActive(true);
    }

    public void SetChatAlertVisible(bool visible)
    {
        if (_chatAlert != null)
            _chatAlert.SetActive(visible);
    }
}
