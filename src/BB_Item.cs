using UnityEngine;

/// <summary>
/// A shop item: a plane, a weapon or a camouflage the player can own.
/// </summary>
public class BB_Item : MonoBehaviour
{
    public string itemId;

    public ItemClass _itemClass;

    public string _name;

    public Sprite _icon;

    public int _price;

    public bool _hiddenEffect;

    public string GetDisplayName()
    {
        return I2.Loc.ScriptLocalization.Get(_name);
    }

    public string GetItemName()
    {
        return _name;
    }

    public Sprite GetIcon()
    {
        return _icon;
    }
}
