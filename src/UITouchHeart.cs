/*
 * A pooled heart effect. Show places it and starts a coroutine that floats the heart upward in a
 * wiggle while it fades in. Unless the mate panel is in fever, the heart then flies to the heart
 * target and raises fever. In both cases the heart is returned to the pool passed to Show.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITouchHeart : MonoBehaviour
{
	/// <summary>
	/// The colour goes from transparent white to opaque white as f rises.
	/// </summary>
	private static Color COLOR_START	= new Color(1.0f, 1.0f, 1.0f, 0.0f);
	private static Color COLOR_END		= new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private const float SPEED_Y = 80.0f;
	private const float AMPLITUTE = 40.0f;
	
	private UnityEngine.UI.Image image;
	private RectTransform rtm;
	
	/// <summary>
	/// This is the pool the heart goes back to at the end of AnimShow.
	/// </summary>
	private FastPool pool = null;

	private void Awake()
	{
		this.image	= GetComponent<UnityEngine.UI.Image>();
		this.rtm	= this.transform as RectTransform;
	}

	public void Show(FastPool pool, Vector2 position)
	{
		this.pool		= pool;
		this.rtm.anchoredPosition = position;
		
		MovementEffects.Timing.RunCoroutine(this.AnimShow());
	}
	
	private IEnumerator<float> AnimShow()
	{
		float time			= 0.0f;
		float duration		= 0.5f;
		
		Vector2 pos			= this.rtm.anchoredPosition;
		Vector2 origin		= pos;

		while(time < duration)
		{
			yield return 0.0f;
			
			time			+= MovementEffects.Timing.DeltaTime;
			
			// Over the 0.5 s, f rises from 0 to 1. For example, at t=0.25, f≈0.707, y rises ≈56.6
			// and x is 40·sin(1.5π)·0.707≈-28.3.
			float f			= Mathf.Sin(time * Mathf.PI);
			
			pos.y			= origin.y + SPEED_Y * f;
			// sin(6πt) gives 1.5 side-to-side swings in half a second. Its width grows with f.
			pos.x			= origin.x + AMPLITUTE * Mathf.Sin(time * Mathf.PI * 6.0f) * f;
			
			this.rtm.anchoredPosition		= pos;
			
			this.image.color	= Color.Lerp(COLOR_START, COLOR_END, f);
		}
		
		if(MatePanel.Instance.IsFever == false)
		{
			time		= 0.0f;
			
			Vector3 target = MatePanel.Instance.rtmHeartTarget.position;
			
			while(time < duration)
			{
				yield return 0.0f;
				
				time			+= MovementEffects.Timing.DeltaTime;
				
				// Each frame moves a growing fraction of the remaining distance. Once time reaches
				// duration the fraction is 1 or more, and Lerp clamps it, so the heart lands
				// exactly on the target.
				this.rtm.position		= Vector3.Lerp(this.rtm.position, target, time / duration);
			}
			
			// Fever rises only after the flight, and never while fever is active.
			MatePanel.Instance.FeverUp();
		}
		
		this.pool.FastDestroy(this);
	}
}
