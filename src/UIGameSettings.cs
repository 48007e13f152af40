using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton set in Awake; the last instance to wake wins.
/// </summary>
public class UIGameSettings : MonoBehaviour 
{
    public static UIGameSettings instance;

    public GameObject RenderSettings;
    public GameObject PosetProcessSettings;

    public GameObject FxCheckBox;//чекбокс вкл\выкл эффектов
    public GameObject SoundCheckBox;//чекбокс вкл\выкл звука
    public GameObject MusicCheckBox;//чекбокс вкл\выкл музыки
    public GameObject VoicesCheckBox;//чекбокс вкл\выкл голосов
    public GameObject GunControlCheckBox;//чекбокс вкл\выкл управления пушкой
    public GameObject ShakeCheckBox;//чекбокс вкл\выкл тряски экрана
    public GameObject IntroCheckBox;//чекбокс вкл\выкл интро

    public Button  Save;

    void Awake()
    {
        instance = this;
    }

    void Start() 
    {
        // Save presses go as ButtonDriver messages to the BB_Settings object.
        Save.GetComponent<ButtonDriver>()._sendTo = BB_Settings.instance.gameObject;
        BB_Settings.instance.OffTriggers();
        // Save stays hidden until ActivateSaveButton(true) is called.
        Save.gameObject.SetActive(false);
    }

    public void ActivateSaveButton(bool state) // активация кнопки "сохранить"
    {
        Save.gameObject.SetActive(state);
    }
}
