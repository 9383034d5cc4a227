using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rabbit's speech bubble on the home screen: tips, wolf warnings, tutorial and visit lines. A line stays for
/// SHOW_TIME seconds; after it hides, the next automatic line waits at least INTERVAL seconds.
/// </summary>
public class UIRabbitTalk : UITimedOverlay
{
	private const float SHOW_TIME = 4.0f;
	private const float INTERVAL = 5.0f;
	private const int TIP_COUNT = 6;

	public enum eType
	{
		Tip = 0,
		Touch,
		Visit,
		Wolf,
	}

	public static UIRabbitTalk Instance
	{
		get;
		private set;
	}

	public bool Visible
	{
		get;
		private set;
	}

	/// <summary>
	/// Free to talk: nothing shown, the home screen (menu 0) open, no visit going on and the pause after the last line over.
	/// </summary>
	public bool Available
	{
		get { return !Visible && this.menu == 0 && !VisitPanel.Instance.Visible && Time.time >= this.nextTime; }
	}

	public Text txtTalk = null;

	private int menu = 0;
	private float nextTime = 0.0f;

	private void Awake()
	{
		Instance = this;

		this.gameObject.SetActive(false);
	}

	protected override void TimeUp()
	{
		this.Hide();
	}

	public void Show(eType type)
	{
		string text;
		switch(type)
		{
			case eType.Tip:
				text = GoogleDocsLocalization.Instance.Get("tip_broadcast_" + Random.Range(0, TIP_COUNT).ToString("00"));
				break;
			case eType.Visit:
				text = GoogleDocsLocalization.Instance.Get("visit_greeting");
				break;
			case eType.Wolf:
				text = GoogleDocsLocalization.Instance.Get("rabbit_talk_wolf");
				break;
			default:
				text = GoogleDocsLocalization.Instance.Get("rabbit_talk_touch");
				break;
		}

		this.Show(type, text);
	}

	public void Show(eType type, string text)
	{
		this.txtTalk.text = text;
		this.time = SHOW_TIME;

		Visible = true;
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		Visible = false;
		this.nextTime = Time.time + INTERVAL;

		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Visit started or ended: the line being shown belongs to the other rabbit, so it goes.
	/// </summary>
	public void Check()
	{
		if(Visible)
			this.Hide();
	}

	/// <summary>
	/// Menu changed: the bubble only belongs on the home screen.
	/// </summary>
	public void Check(int menuIndex)
	{
		this.menu = menuIndex;

		if(Visible && menuIndex != 0)
			this.Hide();
	}
}
