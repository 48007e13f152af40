/*
 * Wraps a UI slider: Value passes straight through, and the fill takes one of three inspector
 * colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSlider : MonoBehaviour
{
    public Slider _slider;
    public Image _fill;

    public Color _positiveColor = Color.green;
    public Color _negativeColor = Color.red;
    public Color _defaultColor = Color.white;

    public float Value
    {
        get { return _slider.value; }
        set { _slider.value = value; }
    }

    public void UsePositiveColor() { SetColor(_positiveColor); }

    public void UseNegativeColor() { SetColor(_negativeColor); }

    public void UseDefaultColor() { SetColor(_defaultColor); }

    private void SetColor(Color color)
    {
        // Without a fill image the colour calls do nothing and the slider stays as it is.
        if (_fill != null)
            _fill.color = color;
    }
}
