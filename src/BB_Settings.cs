using UnityEngine;

/// <summary>
/// The game's effects and graphics settings, kept in prefs.
/// </summary>
public class BB_Settings : MonoBehaviour
{
    public static BB_Settings instance;

    private const string FX_KEY = "Settings.Fx";
    private const string QUALITY_KEY = "Settings.Quality";

    public int Quality { get; private set; }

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
        var fx = UIGameSettings.instance != null && UIGameSettings.instance.FxCheckBox != null
            ? UIGameSettings.instance.FxCheckBox.GetComponent<UnityEngine.UI.Toggle>() : null;
        if (fx != null)
            PlayerPrefs.SetInt(FX_KEY, fx.isOn ? 1 : 0);
        PlayerPrefs.Save();
        if (UIGameSettings.instance != null)
            UIGameSettings.instance.ActivateSaveButton(false);
    }

    public void UseGraphicSettings()
    {
        Quality = PlayerPrefs.GetInt(QUALITY_KEY, 2);
    }

    /// <summary>
    /// Sets the settings screen's check boxes from the saved settings.
    /// </summary>
    public void OffTriggers()
    {
        var settings = UIGameSettings.instance;
        if (settings != null && settings.FxCheckBox != null && settings.FxCheckBox.GetComponent<UnityEngine.UI.Toggle>() != null)
            settings.FxCheckBox.GetComponent<UnityEngine.UI.Toggle>().isOn = GetFxState();
    }
}
