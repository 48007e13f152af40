/*
 * Fills caption and message, then shows the box until Close hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiMessageBox : MonoBehaviour
{
    public GameObject _box;
    public Text _caption;
    public Text _message;

    public void ShowMessageBox(string caption, string message, MainMenuUiMessageBoxType type)
    {
        _caption.text = caption;
        _message.text = message;
        // A second call while shown just overwrites the text.
        _box.SetActive(true);
    }

    public void Close()
    {
        _box.SetActive(false);
    }
}
