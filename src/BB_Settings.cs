using UnityEngine;

/// <summary>
/// The game's effects and graphics settings, kept in prefs.
/// </summary>
public class BB_Settings : MonoBehaviour
{
    public static BB_Settings instance;

    private const string FX_KEY = "Settings.Fx";

    void Awake()
    {
        instance = this;
    }

    public bool GetFxState()
    {
        return PlayerPrefs.GetInt(FX_KEY, 1) == 1;
    }

    /// <summary>
    /// The settings screen's Save button: keeps what its check boxes say.
    /// </summary>
    public void SaveSettings()
    {
        PlayerPrefs.SetInt(FX_KEY, UIGameSettings.instance.FxCheckBox.GetComponent<UnityEngine.UI.Toggle>().isOn ? 1 : 0);
        PlayerPrefs.Save();
        UIGameSettings.instance.ActivateSaveButton(false);
    }

    public void UseGraphicSettings()
    {
    }

    /// <summary>
    /// Sets the settings screen's check boxes from the saved settings.
    /// </summary>
    public void OffTriggers()
    {
        UIGameSettings.instance.FxCheckBox.GetComponent<UnityEngine.UI.Toggle>().isOn = GetFxState();
    }
}
