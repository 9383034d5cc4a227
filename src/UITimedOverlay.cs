using UnityEngine;

/// <summary>
/// Overlay shown for a while: Show/Play sets time, each frame counts it down and TimeUp runs once it is out
/// (UIBubble, UINotice, UIMessage, UIRabbitTalk).
/// </summary>
public abstract class UITimedOverlay : MonoBehaviour
{
	protected float time = 0.0f;

	private void Update()
	{
		this.time -= Time.deltaTime;

		if(this.time <= 0.0f)
			this.TimeUp();
	}

	protected abstract void TimeUp();
}
