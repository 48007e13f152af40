/*
 * Shows one chat line and marks premium senders. A message counts as premium when it contains the
 * '᛭' character anywhere; MarkMessageAsPremium adds that character to the end of a message.
 * Setting Message updates the text and the premium icon together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiChatMessage : MonoBehaviour
{
    private const char PremiumMessageMarkChar = '᛭';
    public GameObject _premiumIcon;
    public Text _textMessage;

    private string _message;

    private string Message
    {
        get { return _message; }
        set
        {
            _message = value;
            OnMessageUpdated();
        }
    }

    private void OnMessageUpdated()
    {
        _textMessage.text = Message;
        _premiumIcon.SetActive(IsMessageFromPremiumPlayer(Message));
    } 

    public void SetMessage(string message)
    {
        Message = message;
        
        // This repeats the check the Message setter has already made, on the same string.
        _premiumIcon.SetActive(IsMessageFromPremiumPlayer(message));
    }

    public void SetMessage(string playerName, string message)
    {
        string congratulation = "<color=orange>" + playerName + "</color> <color=grey>say</color>: " + message;
        Message = congratulation;

        // Here only the message body is checked, not the composed line, and this result replaces
        // the one the setter set.
        _premiumIcon.SetActive(IsMessageFromPremiumPlayer(message));
    }

    public static bool IsMessageFromPremiumPlayer(string message)
    {
        return message.IndexOf(PremiumMessageMarkChar) != -1;
    }

    public static string MarkMessageAsPremium(string message)
    {
        return message + PremiumMessageMarkChar;
    }
}
