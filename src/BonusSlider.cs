using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stat bar with the value after an upgrade shown as a bonus over the current one.
/// </summary>
public class BonusSlider : MonoBehaviour
{
    public new Text name;
    public Slider _slider;
    public Slider _bonusSlider;
    public Image _icon;
    public bool isInverse;

    public float Value
    {
        get { return _slider.value; }
        set { _slider.value = value; }
    }

    public float bonusValue
    {
        get { return _bonusSlider != null ? _bonusSlider.value : 0f; }
        set { if (_bonusSlider != null) _bonusSlider.value = value; }
    }

    public void SetIcon(Sprite icon)
    {
        if (_icon != null)
            _icon.sprite = icon;
    }
}
