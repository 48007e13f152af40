using UnityEngine;

public class MainMenuUiMainPanelBehaviour : MonoBehaviour
{
    public GameObject _statisticsPanel;
    public GameObject _settingsPanel;
    public GameObject _chatAlert;

    public void OpenPlayerStatistics()
    {
        if (_statisticsPanel != null)
            _statisticsPanel.SetActive(true);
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
