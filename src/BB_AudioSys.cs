using UnityEngine;

/// <summary>
/// The game's sound player; here sound is not played.
/// </summary>
public class BB_AudioSys
{
    public static BB_AudioSys instance = new BB_AudioSys();

    public void Play(AudioClip clip, Transform target, float volume, float pitch, bool is2D, bool loop)
    {
    }
}
