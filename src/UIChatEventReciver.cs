/*
 * Forwards chat show and hide calls to Reciver via SendMessage, using the same method names.
 */
using UnityEngine;

public class UIChatEventReciver : MonoBehaviour
{
    public GameObject Reciver;

    public void OnChatHide()
    {
        Reciver.SendMessage("OnChatHide");
    }

    public void OnChatShow()
    {
        Reciver.SendMessage("OnChatShow");
    }
}
