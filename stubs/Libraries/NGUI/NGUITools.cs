// Small working replacement of NGUI's NGUITools (sound part), written from its callers: the global sound volume and one-shot sounds (nothing is played).
using UnityEngine;

public static class NGUITools
{
    /// <summary>Global volume 0..1, kept in PlayerPrefs under "Sound" (default 1).</summary>
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
        set { PlayerPrefs.SetFloat("Sound", value); }
    }

    public static void PlaySound(AudioClip clip) { }
}
