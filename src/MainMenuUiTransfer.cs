/*
 * Sends the main menu player to the premium shop. A currency choice records its click label as the
 * last transfer source, reports it through Analytic with the session number, and then opens a tab:
 * HARD opens index 0, SOFT opens index 1, and subscriptions use index 2. Each tab opens in a
 * coroutine that switches the UI state to PremiumMenu, waits two frames, then finds the panel's
 * TabPanel and opens the index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuUiTransfer : MonoBehaviour
{
    public void OnAcceptGoingToBank(CurrencyType currency)
    {
        // Any other currency value falls through the switch and opens nothing.
        switch (currency)
        {
            case CurrencyType.HARD:
                OnAcceptGoingToBankGold();
                break;
            case CurrencyType.SOFT:
                OnAcceptGoingToBankSoft();
                break;
        }
    }
    public void OpenGCPacks()
    {
        StartCoroutine(OpenTabByIndex(0));
    }
    public void OpenCCPacks()
    {
        StartCoroutine(OpenTabByIndex(1));
    }
    public void OpenSubscriptions()
    {
        StartCoroutine(OpenTabByIndex(2));
    }
    IEnumerator OpenTabByIndex(int index)
    {
        MainMenuUiState _uiState = FindObjectOfType<MainMenuUiState>();
        _uiState.ChangeState(MainMenuUiState.UserInterfaceState.PremiumMenu, true);
        
        // The panel is looked up only after these two waits, not in the same frame as the state
        // change.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        MainMenuUiBehaviour uiBehaviour =  FindObjectOfType<MainMenuUiBehaviour>();
        MainMenuUiPanel panel =  uiBehaviour.GetPanelById("PremiumMenu");
        MainMenuUiPremiumMenuBehaviour premiumMenu = panel.Panel.gameObject.GetComponent<MainMenuUiPremiumMenuBehaviour>();
        TabPanel tabs = premiumMenu.GetComponent<TabPanel>();
        
        tabs.OpenCustomTab(index);
    }
    
    void OnAcceptGoingToBankGold()
    {
        AnalyticsHelpers.LastTransferToPremiumShop = "Buy_for_hard_click";
        Analytic.PremiumShopClick("Buy_for_hard_click", AnalyticsHelpers.SessionNumber.ToString());
        OpenGCPacks();
    }

    void OnAcceptGoingToBankSoft()
    {
        AnalyticsHelpers.LastTransferToPremiumShop = "Buy_for_soft_click";
        Analytic.PremiumShopClick("Buy_for_soft_click", AnalyticsHelpers.SessionNumber.ToString());
        OpenCCPacks();
    }
}
