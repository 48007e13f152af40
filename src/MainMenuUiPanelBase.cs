/*
 * Base for hangar panels: an Escape press calls the overridable OnTryReturnByEscape, empty by
 * default.
 */
using UnityEngine;

public class MainMenuUiPanelBase : MonoBehaviour
{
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
