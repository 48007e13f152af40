// Stand-in for UnityEngine.UI: widgets that keep what the code sets; the start program's `show`
// prints every active Text.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }
    public class Selectable : UIBehaviour { }
    public class Button : Selectable { }
    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
    public class Slider : Selectable
    {
        float _value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public virtual float value { get => _value; set => _value = Mathf.Clamp(value, minValue, maxValue); }
    }
    public class Scrollbar : Selectable { public float value { get; set; } }
    /// <summary>A click flips the check box.</summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        public bool isOn { get; set; }
        /// <summary>
        /// This flips even when the toggle is not interactable and raises no onValueChanged, unlike
        /// Unity's Toggle.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => isOn = !isOn;
    }
    public class ScrollRect : UIBehaviour { }
}
