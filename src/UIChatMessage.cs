/*
 * Names each message object, in Start order, with a static counter shared by all instances: "0",
 * "1", "2" and so on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChatMessage : MonoBehaviour
{
    public Text ChatMessage;
    public static int cnt;

    void Start()
    {
        gameObject.name = cnt.ToString();
        cnt++;
    }
}
