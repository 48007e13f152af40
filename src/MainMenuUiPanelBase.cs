using UnityEngine;

public class MainMenuUiPanelBase : MonoBehaviour
{
    public MainMenuUiState.UserInterfaceState _returnState = MainMenuUiState.UserInterfaceState.MainMenu;

    public virtual void ReturnBack()
    {
        Debug.Log("Return from " + name);
    }

    public virtual void OnTryReturnByEscape()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            OnTryReturnByEscape();
    }
}
