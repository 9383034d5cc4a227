using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Short message on screen. Messages that arrive while one is showing wait their turn, each shown for SHOW_TIME seconds.
/// </summary>
public class UIMessage : UITimedOverlay
{
	private const float SHOW_TIME = 3.0f;

	public static UIMessage Instance
	{
		get;
		private set;
	}

	public Text txtMessage = null;

	private Queue<string> queue = new Queue<string>();

	private void Awake()
	{
		Instance = this;

		this.gameObject.SetActive(false);
	}

	protected override void TimeUp()
	{
		if(this.queue.Count > 0)
			this.Next();
		else
			this.gameObject.SetActive(false);
	}

	public void Show(string text)
	{
		this.queue.Enqueue(text);

		if(this.gameObject.activeSelf == false)
		{
			this.gameObject.SetActive(true);
			this.Next();
		}
	}

	public void ShowLocalized(string key)
	{
		this.Show(GoogleDocsLocalization.Instance.Get(key));
	}

	private void Next()
	{
		this.txtMessage.text = this.queue.Dequeue();
		this.time = SHOW_TIME;
	}
}
