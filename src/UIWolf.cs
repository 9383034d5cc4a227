using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using SoldeFen;

public class UIWolf : MonoBehaviour
{
	private const int REWARD						= 3;
	
	private static Vector2 ARM_START = new Vector2(20.0f, -70.0f);
	private static Vector2 ARM_END			= new Vector2(10.0f, -60.0f);
	private const float X_SHOW = 5.0f;
	private const float X_HIDE = 200.0f;
	
	public static UIWolf Instance
	{
		get;
		private set;
	}
	
	public enum eType
	{
		OK = 0,
		Gem,
		Cancel,
	}
	
	public Sprite texWolfHit = null;
		
	public Slider barHP = null;
	public Text txtHP = null;
	
	public Image imgWolf = null;
	public GameObject imgWarning = null;
	
	public Slider barTimer = null;
	public Text txtTimer = null;
	
	public GameObject[] imgHand = null;
	
	private bool IsShaking	= false;
	
	private RectTransform rtmWolf = null;
	
	public bool Visible
	{
		get;
		private set;
	}
	
	private RectTransform rtm = null;
	
	private float timer = 99.0f;
	
	private bool posLeft = true;
	
	private void Awake()
	{
		Instance	= this;
		
		this.rtm		= this.transform as RectTransform;
		
		this.rtmWolf	= this.imgWolf.rectTransform;
		
		this.gameObject.SetActive(false);
	}
	
	public void Show()
	{
		if(Visible)
			return;
		
#if !UNITY_IOS
		
		if(UserData.Current.Tutorials[(int)UserData.eTutorial.Wolf] == false)
		{
			if(MenuPanel.Instance.screenScroll.CurrentScreen() != (int)MenuPanel.eButton.Status)
				MenuPanel.Instance.ShowHand((int)MenuPanel.eButton.Status);
			
			this.imgHand[(int)MenuPanel.eButton.Status].SetActive(true);
			
			UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("message_wolf_first"));
			
			UserData.Current.Tutorials[(int)UserData.eTutorial.Wolf]	= true;
		}
		
#endif
		
		this.barHP.value =  this.barHP.maxValue = 50.0f;
		this.txtHP.text		= string.Format("{0:0}/{1:0}", this.barHP.value, this.barHP.maxValue);
		
		this.gameObject.SetActive(true);
		
		this.posLeft = Random.value < 0.5f;

		Vector2 anchorValue = new Vector2(this.posLeft ? 0.0f : 1.0f, 0.5f);
		
		this.rtm.anchorMax = anchorValue;
		this.rtm.anchorMin = anchorValue;
		this.rtm.pivot = anchorValue;
		this.rtm.anchoredPosition = new Vector2(this.posLeft ? 0.0f : 1.0f, Random.Range(100.0f, 200.0f));
		this.rtmWolf.localScale = new Vector3(Mathf.Abs(this.rtmWolf.localScale.x) * (this.posLeft ? -1.0f : 1.0f), this.rtmWolf.localScale.y, this.rtmWolf.localScale.z);
		
		MovementEffects.Timing.RunCoroutine(this.AnimShow(true));
		
		this.barTimer.value =  this.barTimer.maxValue = 99.0f;
		this.txtTimer.text	= TimeManager.ToString(this.barTimer.value, TimeManager.TimeFormat.Cooltime);
		
		SoundManager.Instance.Play("wolf");
	}
	
	private void Update()
	{
		this.barTimer.value	-= Time.deltaTime;
		this.txtTimer.text	= TimeManager.ToString(this.barTimer.value, TimeManager.TimeFormat.Cooltime);
		
		if(this.barTimer.value == 0.0f && this.Visible)
		{
			MovementEffects.Timing.RunCoroutine(this.AnimShow(false));
			
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("popup_message_wolf_lose"));
			
			if(UIRabbitTalk.Instance.Visible)
				UIRabbitTalk.Instance.Hide();
			
			if(TutorialPopup.Instance.QuestTutorial)
			{
				UITurtle.Instance.Show();
				UITurtle.Instance.imgHand.SetActive(true);
			}
		}
	}
	
	private IEnumerator<float> AnimShow(bool show)
	{
		this.Visible = show;
		
		this.imgWarning.SetActive(show);
		
		float time			= 0.0f;
		float duration 		= 0.5f;
		float start			= (this.posLeft ? -1.0f : 1.0f) * (show ? X_HIDE : X_SHOW);
		float end			= (this.posLeft ? -1.0f : 1.0f) * (show ? X_SHOW : X_HIDE);
		Vector2 pos			= this.rtmWolf.anchoredPosition;
		pos.x				= start;
		this.rtmWolf.anchoredPosition	= pos;
		
		while(time < duration)
		{
			yield return 0.0f;
			time	+= Time.deltaTime;
			
			pos.x	= Mathf.Lerp(start, end, time / duration);
			
			this.rtmWolf.anchoredPosition	= pos;
		}
		
		if(show == false)
			this.gameObject.SetActive(false);
	}
	
	private IEnumerator<float> AnimShake()
	{
		
		this.IsShaking = true;
		
		float time			= 0.0f;
		float duration 		= 0.1f;
		Vector2 pos			= this.rtmWolf.anchoredPosition;

		while(time < duration && this.Visible == true)
		{
			yield return 0.0f;
			time	+= Time.deltaTime;
			
			this.rtmWolf.anchoredPosition	= pos + new Vector2(Random.Range(-5.0f, 5.0f), Random.Range(-5.0f, 5.0f));
		}
		
		this.rtmWolf.anchoredPosition	= pos;
		
		this.IsShaking = false;
	}

	
	public void OnPointerDown(BaseEventData data)
	{

		if(this.Visible == false)
			return;
		
		SoundManager.Instance.Play("damage");

		this.barHP.value	-= DataManager.Upgrade.GetData(UpgradeData.eType.Punch, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Punch]).value;
		this.txtHP.text		= string.Format("{0:0}/{1:0}", this.barHP.value, this.barHP.maxValue);
		
		this.imgWolf.sprite	= texWolfHit;
		
		if(this.IsShaking == false)
			MovementEffects.Timing.RunCoroutine(this.AnimShake());
		
		if(this.barHP.value == 0.0f)
		{
			UserData.Current.Gem	+= REWARD;
			
			RewardPopup.Instance.Show(StorePopup.Instance.texGems[(int)DataManager.EInAppID.GEM_50], GoogleDocsLocalization.Instance.Format("popup_message_wolf_win", REWARD), false);
			
			MovementEffects.Timing.RunCoroutine(this.AnimShow(false));
			
			UserData.Current.QuestCount[(int)Quest.eType.GlobalWolf]++;
			
			if(TutorialPopup.Instance.QuestTutorial == false)
				SSingleton<AdMob>.Instance.ShowInterstitial(0, null);
			
			if(UIRabbitTalk.Instance.Visible)
				UIRabbitTalk.Instance.Hide();
			
			if(TutorialPopup.Instance.QuestTutorial)
			{
				UITurtle.Instance.Show();
				UITurtle.Instance.imgHand.SetActive(true);
			}
			
			GPGSManager.Instance.PostScore(UserData.Current.QuestCount[(int)Quest.eType.GlobalWolf]);
			GPGSManager.Instance.PostAchievementWolf();
			
		}
	}
}
