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

    private float _bonus;

    /// <summary>
    /// What the next level adds; its bar runs on the main bar's scale, from the current value on.
    /// </summary>
    public float bonusValue
    {
        get { return _bonus; }
        set
        {
            _bonus = value;
            if (_bonusSlider == null)
                return;
            _bonusSlider.minValue = _slider.minValue;
            _bonusSlider.maxValue = _slider.maxValue;
            _bonusSlider.value = Value + value;
        }
    }

    public void SetIcon(Sprite icon)
    {
        if (_icon != null)
            _icon.sprite = icon;
    }
}
