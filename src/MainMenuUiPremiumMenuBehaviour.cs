/*
 * Premium menu panel; both its back action and Escape run the base handling, then switch
 * MainMenuUiState back to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiPremiumMenuBehaviour : MainMenuUiPanelBase
{
    private MainMenuUiState _uiStateBehaviour;

    private void Awake()
    {
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
    }

    public override void ReturnBack()
    {
        base.ReturnBack();
        _uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.MainMenu, is_viwable: true);
    }

    public override void OnTryReturnByEscape()
    {
        base.OnTryReturnByEscape();
        ReturnBack();
    }
}
