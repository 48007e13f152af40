/*
 * Holds the price display for a shop item: its currency type, cost text, buy button and an
 * optional highlight animator.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MainMenuUiShopPriceButton
{
    public CurrencyType _curencyType;
    public Text _costText;
    public Button _buyButton;
    public Animator _highlightAnimation;

    public void Hightlight()
    {
        if (_highlightAnimation == null)
            return;

        // The highlight plays through the animator's "Effect" trigger.
        _highlightAnimation.SetTrigger("Effect");
    }
}
