/*
 * Holds three Text labels for one chat entry; each property writes straight into its label, and
 * only Time can be read back.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ChatMessage : MonoBehaviour
{
    public Text NameLabel;
    public Text MessageLabel;
    public Text TimeLabel;

    public string Name
    {
        set
        {
            NameLabel.text = value;
        }
    }

    public string Message
    {
        set
        {
            MessageLabel.text = value;
        }
    }

    public string Time
    {
        get { return TimeLabel.text; }
        set
        {
            TimeLabel.text = value;
        }
    }
}
