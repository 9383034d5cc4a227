using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using MovementEffects;

/// <summary>
/// Full-screen fade: covers the screen over duration seconds, runs the callback while fully covered
/// (so the content can be swapped unseen), then uncovers over the same duration.
/// </summary>
public class UIFade : MonoBehaviour
{
	public static UIFade Instance
	{
		get;
		private set;
	}

	public Image imgFade = null;

	private void Awake()
	{
		Instance = this;

		this.gameObject.SetActive(false);
	}

	public void Show(float duration, Action onFaded)
	{
		this.Show(Color.black, duration, onFaded);
	}

	public void Show(Color color, float duration, Action onFaded)
	{
		this.gameObject.SetActive(true);

		Timing.RunCoroutine(this.AnimFade(color, duration, onFaded));
	}

	private IEnumerator<float> AnimFade(Color color, float duration, Action onFaded)
	{
		float time = 0.0f;

		color.a = 0.0f;
		this.imgFade.color = color;

		while(time < duration)
		{
			yield return 0.0f;
			time += Time.deltaTime;

			color.a = Mathf.Clamp01(time / duration);
			this.imgFade.color = color;
		}

		if(onFaded != null)
			onFaded();

		while(time > 0.0f)
		{
			yield return 0.0f;
			time -= Time.deltaTime;

			color.a = Mathf.Clamp01(time / duration);
			this.imgFade.color = color;
		}

		this.gameObject.SetActive(false);
	}
}
