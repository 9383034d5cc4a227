/*
 * A speech-bubble singleton that sticks to a target transform every frame and shows text, except
 * while a tutorial is running.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITalk : MonoBehaviour
{
	public static UITalk Instance
	{
		get;
		private set;
	}
	
	public bool Visible
	{
		get;
		private set;
	}
	
	public Text txtTalk = null;
	
	public Transform target = null;
	
	private RectTransform rtm = null;
	
	private void Awake()
	{
		Instance = this;
		
		this.rtm = this.transform as RectTransform;
		
		// The bubble starts hidden. Show activates it.
		this.Hide();
	}
	
	private void Update()
	{
		// The bubble first snaps to the target's world position, then shifts 5 right and 100 up in
		// anchored space so it sits above the target. Z is set to 0.
		this.rtm.position = this.target.position;
		this.rtm.anchoredPosition3D = new Vector3(this.rtm.anchoredPosition.x + 5.0f, this.rtm.anchoredPosition.y + 100.0f, 0.0f);
	}
	
	public void Show(string text)
	{
		// Requests are dropped while either tutorial flag is set, so Visible stays false.
		if(TutorialPopup.Instance.IsTutorial || TutorialPopup.Instance.QuestTutorial)
			return;
		
		Visible = true;
		this.txtTalk.text = text;
		this.gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		Visible = false;
		this.gameObject.SetActive(false);
	}
}
