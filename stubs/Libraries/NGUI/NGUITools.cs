// Small working replacement of NGUI's NGUITools (sound part), written from its callers: the global sound volume and one-shot sounds, recorded instead of played.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    /// <summary>Names of the clips "played" (volume above 0), oldest first; the host or tests may clear it.</summary>
    public static readonly List<string> PlayedSounds = new List<string>();

    /// <summary>Global volume 0..1, kept in PlayerPrefs under "Sound" (default 1).</summary>
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
        set { PlayerPrefs.SetFloat("Sound", value); }
    }

    public static void PlaySound(AudioClip clip)
    {
        if (clip != null && soundVolume > 0.01f) PlayedSounds.Add(clip.name);
    }
}
