/*
 * Formats one kill line with bracketed colour codes and names each line from a shared static
 * counter in Start order.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIKillMessage : MonoBehaviour 
{
    public Text killMessage;
    public static int cnt;

    void Start()
    {
        gameObject.name = cnt.ToString();
        cnt++;
    }

    /// <summary>
    /// With a weapon, "A","B","Gun" gives "[ffffff]A[ff0000] [Gun] [ffffff]B". With an empty weapon
    /// the victim is shown in blue right after the killer.
    /// </summary>
    public void SetKillMessage(string killer, string killed, string weapon)
    {
        string kill;
        if (weapon != string.Empty)
            kill = "[ffffff]" + killer + "[ff0000] [" + weapon + "] [ffffff]" + killed;
        else
            kill = "[ffffff]" + killer + "[0098ff] " + killed;
        killMessage.text = kill;
    }
}
