/*
 * Fills a price button: an optional label, the cost as text, and the icon of its currency; any
 * part left unassigned is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonWithCurrency : MonoBehaviour
{
    public Text _label;
    public Text _cost;
    public Image _currencyIcon;
    public Sprite _softIcon;
    public Sprite _hardIcon;

    public void Initialize(string label, CurrencyType currency, int cost)
    {
        if (_label != null)
            _label.text = label;
        Initialize(currency, cost);
    }

    public void Initialize(CurrencyType currency, int cost)
    {
        if (_cost != null)
            _cost.text = cost.ToString();
        if (_currencyIcon != null)
            _currencyIcon.sprite = currency == CurrencyType.HARD ? _hardIcon : _softIcon;
    }
}
