using UnityEngine;
using System;

/// <summary>
/// Soap bubbles over the rabbit while it is being cleaned. Play runs them for PLAY_TIME seconds, then calls onEnd.
/// </summary>
public class UIBubble : UITimedOverlay
{
	private const float PLAY_TIME = 3.0f;

	public static UIBubble Instance
	{
		get;
		private set;
	}

	public ParticleSystem particle = null;

	private Action onEnd = null;

	private void Awake()
	{
		Instance = this;

		this.gameObject.SetActive(false);
	}

	protected override void TimeUp()
	{
		Action end = this.onEnd;

		this.Stop();

		if(end != null)
			end();
	}

	public void Play(Action onEnd)
	{
		this.onEnd = onEnd;
		this.time = PLAY_TIME;

		this.gameObject.SetActive(true);
		this.particle.Play();
	}

	public void Stop()
	{
		this.onEnd = null;

		this.particle.Stop();
		this.gameObject.SetActive(false);
	}
}
