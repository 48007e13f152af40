/*
 * Shows or hides a cover image and a blur together. OnStatusChanged runs only when the value
 * flips, so repeated per-frame calls with the same value do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiAircraftHidder : MonoBehaviour
{
    public Image _imageHidder;
    public Blur _blur;

    /// <summary>
    /// Starts false, so a first call with false leaves both objects as they were.
    /// </summary>
    private bool _status;

    bool Status
    {
        set
        {
            if (_status != value)
            {
                _status = value;
                OnStatusChanged(_status);
            }
        }
    }

    public void EnableHidder(bool enable)
    {
        Status = enable;
    }

    public void OnStatusChanged(bool enable)
    {
        _imageHidder.gameObject.SetActive(enable);
        _blur.enabled = enable;
    }
}
