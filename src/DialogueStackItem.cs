/*
 * Serializable settings for one dialogue line: speaker, voice clip, text ID, minimum show time,
 * start delay, a processed flag and BlackSide, which defaults to true.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

[System.Serializable]
public class DialogueStackItem
{
    [HideInInspector]
    public string ID;

    public AudioClip SpeechClip;
    public DialogueHero DialogueHero;

    public string DescriptionID;

    [Header("Сколько сообщение будет висеть минимально по времени (NOT WORK)")]
    public float MinimumMessageShowTime;

    [Header("Пауза перед началом сообщения")]
    public float DelayAfterStart;

    [Header("Остальное лучше не трогать")]
    public bool IsProcessed;

    public bool BlackSide = true;
}
