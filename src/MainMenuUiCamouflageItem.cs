/*
 * Shows one camouflage as a scroll-view item. Assigning Camouflage rebuilds the item's sprite from
 * the camouflage texture, and a null camouflage clears the image. A click hands the item to the
 * first MainMenuUIAircraftCamoCustomization found. That controller is cached after the first
 * successful lookup, and a click does nothing if none exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiCamouflageItem : MainMenuUiScrollViewItem
{
    public Image _spriteImage;

    private Camouflage _camouflage;
    private MainMenuUIAircraftCamoCustomization _customizationController;

    public Camouflage Camouflage
    {
        get { return _camouflage; }
        set
        {
            _camouflage = value;
            OnSetuped();
        }
    }

    public void OnClick()
    {
        if(_customizationController == null)
            _customizationController = FindObjectOfType<MainMenuUIAircraftCamoCustomization>();
        if(_customizationController == null) return;

        _customizationController.SelectItem(this);
    }

    private void OnSetuped()
    {
        Sprite sprite = null;
        string itemId = string.Empty;

        if (Camouflage != null)
        {
            // The texture must be a Texture2D for this cast to succeed. The sprite covers the
            // whole texture, with its pivot at the bottom-left corner and 0.01 pixels per unit.
            var texture = (Texture2D) Camouflage.Texture;
            var rect = new Rect(0, 0, texture.width, texture.height);
            sprite = Sprite.Create(texture, rect, Vector2.zero, 0.01f);
            itemId = texture.name;
        }

        _spriteImage.sprite = sprite;
    }
}
