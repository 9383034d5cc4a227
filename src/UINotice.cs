using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One notice line; a new notice replaces the one showing and restarts the SHOW_TIME countdown.
/// </summary>
public class UINotice : UITimedOverlay
{
	private const float SHOW_TIME = 2.0f;

	public static UINotice Instance
	{
		get;
		private set;
	}

	public Text txtNotice = null;

	private void Awake()
	{
		Instance = this;

		this.gameObject.SetActive(false);
	}

	protected override void TimeUp()
	{
		this.gameObject.SetActive(false);
	}

	public void Show(string text)
	{
		this.txtNotice.text = text;
		this.time = SHOW_TIME;
		this.gameObject.SetActive(true);
	}
}
