using UnityEngine;
using UnityEngine.UI;

public class UiPlayerAcircrafthud : MonoBehaviour
{
    public UiKillEffect _killEffect;
}

/// <summary>
/// The hud's flash of a kill or a message.
/// </summary>
public class UiKillEffect : MonoBehaviour
{
    public Text _text;

    public void StartEffect(string text)
    {
        if (_text != null)
            _text.text = text;
    }
}
