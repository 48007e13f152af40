/*
 * Picks which of three premium widgets to show, and checks only when enabled. The buy button
 * appears when the currency 1 balance reaches premiumPrice and the player is not VIP. The
 * not-enough-money label appears when the balance is short and the player is not VIP. The premium
 * label appears for VIPs. With price 100, a balance of 100 shows the button and 99 shows the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PremiumAccountMng : MonoBehaviour
{
    public Button PremiumButton;
    public Text PremiumAccountLabel;
    public Text PremiumNoMoney;
    public int premiumPrice = 100; // цена премиум аккаунта

    void OnEnable()
    {
        PremiumButton.gameObject.SetActive(BB_PlayerInfo.instance.GetMoney(1) >= premiumPrice && !BB_PlayerInfo.instance.GetVIPStatus());
        PremiumNoMoney.gameObject.SetActive(BB_PlayerInfo.instance.GetMoney(1) < premiumPrice && !BB_PlayerInfo.instance.GetVIPStatus());
        PremiumAccountLabel.gameObject.SetActive(BB_PlayerInfo.instance.GetVIPStatus());

    }

    /// <summary>
    /// Starts the request operator, then requests premium at the current premiumPrice.
    /// </summary>
    public void GetPremiumAccount()
    {
        BB_RequestOperator.instance.StartOperator();
        PhpVersionTest.I.SetPremium(premiumPrice);
    }
}
