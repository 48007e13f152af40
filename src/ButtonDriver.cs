using UnityEngine;

/// <summary>
/// On click sends its message, with its parameter when it has one, to its target.
/// </summary>
public class ButtonDriver : MonoBehaviour
{
    public GameObject _sendTo;
    public string _message;
    public string _parametr1;

    public void OnClick()
    {
        if (_sendTo == null || string.IsNullOrEmpty(_message))
            return;
        if (string.IsNullOrEmpty(_parametr1))
            _sendTo.SendMessage(_message);
        else
            _sendTo.SendMessage(_message, _parametr1);
    }
}
