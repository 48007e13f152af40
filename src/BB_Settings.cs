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

    public void SetFxState(bool state)
    {
        PlayerPrefs.SetInt(FX_KEY, state ? 1 : 0);
        PlayerPrefs.Save();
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
