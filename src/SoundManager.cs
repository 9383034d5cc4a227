/*
 * Loads a fixed set of audio clips from Resources into a table keyed by name on Awake. Clips are
 * then played by name through NGUITools, which also holds the global volume behind Mute.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 사운드 관련 매니저
/// </summary>
public class SoundManager : MonoBehaviour
{
	private Dictionary<string, AudioClip> hashSound = new Dictionary<string, AudioClip>();

	public static SoundManager Instance { get; private set; }

	public bool Mute
	{
		get { return NGUITools.soundVolume == 0f; }
		// Mute sets the volume to 0 or 1, so any volume set elsewhere is replaced, and the getter
		// reads true only for exactly zero.
		set { NGUITools.soundVolume = value ? 0f : 1f; }
	}

	public bool Vibration { get; set; }

	public AudioClip Sound(string key)
	{
        // Unknown keys yield null instead of throwing.
        if (!hashSound.ContainsKey(key))
            return null;
		return hashSound[key];
	}

	private void Awake()
	{
		Instance = this;

		Load();
	}

	public void Load()
	{
		LoadSound("button", "Sound/Button_Sfx_01");
		LoadSound("cultivation", "Sound/Farm_Cultivation_Sfx_01");
		LoadSound("harvest", "Sound/Farm_Harvest_Sfx_01");
		LoadSound("howl", "Sound/Rabbit_Howl_Sfx_01");
		LoadSound("smile", "Sound/Rabbit_Howl_Sfx_05");
		LoadSound("carrot_error", "Sound/carrot_error");
		LoadSound("carrot_rainbow", "Sound/carrot_rainbow");
		LoadSound("drink", "Sound/Juice_Sfx_05");
		LoadSound("fever", "Sound/fever_voice");
		// eat00 to eat02 are numbered so that Play(key, start, end) can pick one at random.
		LoadSound("eat00", "Sound/Rabbit_Eat_Sfx_01");
        LoadSound("eat01", "Sound/Rabbit_Eat_Sfx_02");
        LoadSound("eat02", "Sound/Rabbit_Eat_Sfx_03");
		LoadSound("wash", "Sound/Wash_Sfx_03");
		LoadSound("sand", "Sound/Sand_Sfx_04");
		
		LoadSound("levelup", "Sound/levelup");
		LoadSound("juice", "Sound/juice");
		LoadSound("highfive", "Sound/highfive");
		LoadSound("fishing", "Sound/fishing");
		LoadSound("rabbit_mix", "Sound/rabbit_mix");
		LoadSound("rabbit_result", "Sound/rabbit_result");
		LoadSound("love", "Sound/love");
		LoadSound("damage", "Sound/WolfDamage");
		LoadSound("sell_rabbit", "Sound/sell_rabbit");
        LoadSound("wolf", "Sound/Wolves_Howling_Sfx_02");
        LoadSound("turtle", "Sound/Turtle_Sfx_01");
        LoadSound("fruits_down", "Sound/Fruits_Down_Sfx_01");
        LoadSound("blender_mix", "Sound/Blender_Mix_Sfx_01");
        LoadSound("juice_open", "Sound/Juice_Open_Sfx_01");
        LoadSound("spaceship", "Sound/spaceship_sfx_04");
		LoadSound("shooting", "Sound/shooting");
	}

	public void LoadSound(string name, string path)
	{
		// Dictionary.Add throws on a duplicate name, so Load can run only once per instance, and a
		// missing path stores null.
		hashSound.Add(name, Resources.Load(path) as AudioClip);
	}

	public void Play(string name)
	{
		NGUITools.PlaySound(Sound(name));
	}

    public void Play(string key, int start, int end)
    {
        // The key is a format string and Random.Range excludes end, e.g. Play("eat0{0}", 0, 3)
        // plays eat00, eat01 or eat02.
        Play(string.Format(key, Random.Range(start, end)));
    }

    public void Vibrate()
	{
		// Vibration defaults to false, so nothing vibrates until it is set.
		if (Vibration)
			Handheld.Vibrate();
	}
}
