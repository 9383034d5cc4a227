/*
 * Drives field UI: a rabbit-touch quest gauge, booster labels, a floating coin animation and a
 * timed auto-touch item. UseTouchItem fills barTouchTime to 60 seconds. Update drains it, calls
 * RabbitFace.Current.Touch once per 0.1 s of elapsed time, and hides the bar when it empties.
 * Start registers OnTouchChanged on the RabbitTouch quest count and also calls it once so the
 * gauge starts in sync.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SoldeFen;
using MovementEffects;
using System.Collections.Generic;

public class FieldPanel : MonoBehaviour {
	/// <summary>
	/// The auto-touch lasts 60 s with one touch every 0.1 s, about 600 touches in all.
	/// </summary>
	private const float TOUCH_TIME = 60.0f;
	private const float TOUCH_INTERVAL = 0.1f;

	public static FieldPanel Instance { get; private set; }

	#region 토끼 터치관련 초기화
	public GameObject menuPanel;
    
    public ParticleSystem particleJuice;

    #region 코인 표시 관련 초기화
    public GameObject imgHandVisit;
    public Text txtCoin;
    private CanvasGroup groupCoin;
    private RectTransform rtmCoin;
    #endregion

    #region 상단바 토끼,당근,별 관련 초기화
    public Text txtTotalStamina;
	public Text txtTouchBooster;
	public Text txtRabbitBooster;
	#endregion

    #region 맨 하단, 토끼 경험치 관련
    public Slider barGauge;
	public Text txtGauge;
    #endregion

    #region 토끼 필살 관련 초기화
    public Slider barTouchTime;
	public Text txtTouchTime;
	/// <summary>
	/// Leftover time carried between frames toward the next auto-touch.
	/// </summary>
	private float touchTime;
    #endregion
    #endregion

    private Transform tm;
    public GameObject imgHand;
	public GameObject imgHandRanking;
	
	private void Awake() {
		Instance = this;
		tm = transform;

		rtmCoin = txtCoin.rectTransform;
		groupCoin = txtCoin.GetComponent<CanvasGroup>();
		groupCoin.alpha = 0.0f;
		barTouchTime.maxValue = TOUCH_TIME;
	}

	private void Start() {
		RefreshBooster();

		UserDataManager.AddIntValueChangedHandler(UserData.Current.QuestCount.GetKey((int)Quest.eQuest.RabbitTouch), OnTouchChanged);

		OnTouchChanged(UserData.Current.QuestCount[(int)Quest.eQuest.RabbitTouch]);
	}

	private void Update() {
		float dt = Time.deltaTime;
		// The slider's value doubles as the remaining auto-touch time.
		if(barTouchTime.value > 0.0f) {
			barTouchTime.value -= dt;
			touchTime += dt;
			// Catches up on long frames. Example: dt 0.25 s gives two touches and carries about
			// 0.05 s over.
			while(touchTime >= TOUCH_INTERVAL) {
				touchTime -= TOUCH_INTERVAL;
				RabbitFace.Current.Touch();
			}

			if(barTouchTime.value <= 0.0f) {
				barTouchTime.gameObject.SetActive(false);
			}
			else {
				txtTouchTime.text = TimeManager.ToString(barTouchTime.value, TimeManager.TimeFormat.MS);
			}
		}
	}

	private void OnTouchChanged(int value) {
		// Below 100 the gauge shows progress, so 37 gives 0.37 and "37/100"; at 100 or more the
		// gauge is hidden.
		if(value < 100) {
			barGauge.value = value / 100.0f;
			txtGauge.text = string.Format("{0}/100", value);
		}
		else if(barGauge.gameObject.activeInHierarchy) {
			barGauge.gameObject.SetActive(false);
		}
		// During the quest tutorial, once the touch count reaches 100 with quest slot 4 at zero,
		// the hint moves from this panel to the mission button.
		if(TutorialPopup.Instance.QuestTutorial && UserData.Current.Quest[4] == 0 && value >= 100) {
			MenuPanel.Instance.imgHandMission.SetActive(true);
			imgHand.SetActive(false);
		}
	}

	public void RefreshBooster() {
		txtTotalStamina.text = UserData.Current.MaxFever.ToString("N0");
		txtTouchBooster.text = string.Format("+ {0:N0}", UserData.Current.FeverBooster);
		// P0 shows a fraction as a whole percentage, so 0.5 shows as 50 percent.
		txtRabbitBooster.text = string.Format("{0:P0}", UserData.Current.RabbitBooster);
	}

	#region 주스 파티클, 청소
	public void EmitParticleJuice() {
		particleJuice.Play();
	}

	public void OnBtnClean() {
		RabbitFaceSlot.Instance.Idle();
		UIBubble.Instance.Play(null);
		UISponge.Instance.Show();
	}
	#endregion

	public void AddCoin(int coin) {
		txtCoin.text = string.Format("+{0}", coin);
		Timing.RunCoroutine(AnimCoin());
		SoundManager.Instance.Play("sell_rabbit");
	}

	private IEnumerator<float> AnimCoin() {
		float time = 0.0f;
		float duration = 1.0f;
		// Fixed x offset of 10; y rises from 0 to 50 over one second while alpha arches up and
		// back down.
		Vector2 pos = new Vector2(10.0f, 0.0f);
		while(time < duration) {
			yield return 0.0f;
			time += Time.deltaTime;
			float t = time / duration;
			groupCoin.alpha = Mathf.Sin(t * Mathf.PI);
			pos.y = Mathf.Lerp(0.0f, 50.0f, t);
			rtmCoin.anchoredPosition = pos;
		}

		// The last frame may overshoot the duration, so alpha is forced to 0 to hide the label.
		groupCoin.alpha = 0.0f;
	}

	#region 토끼 방문, 토끼 필살
	public void OnBtnVisit() {
		if(TutorialPopup.Instance.Visible) {
			return;
		}
		UserInfo info = new UserInfo();
		info.Init();
		// Random accessory indices for the visiting rabbit; the integer Random.Range keeps each
		// one below the count.
		info.Hat = Random.Range(0, DataManager.Accessory.Count(AccessoryData.eType.Hat));
		info.Neck = Random.Range(0, DataManager.Accessory.Count(AccessoryData.eType.Neck));
		info.Glasses = Random.Range(0, DataManager.Accessory.Count(AccessoryData.eType.Glasses));
		VisitPanel.Instance.Show(info);
	}

	public void OnBtnItem() {
		// Blocked during either tutorial and while an auto-touch is still running.
		if(TutorialPopup.Instance.IsTutorial || TutorialPopup.Instance.QuestTutorial || barTouchTime.value > 0.0f) {
			return;
		}

		UseItemPopup.Instance.Show(UseItemPopup.eType.RabbitTouch);
	}

	public void UseTouchItem() {
		// Clears the accumulator so the first touch comes a full interval after activation.
		touchTime = 0.0f;
		barTouchTime.value = TOUCH_TIME;
		txtTouchTime.text = TimeManager.ToString(barTouchTime.value, TimeManager.TimeFormat.MS);
		barTouchTime.gameObject.SetActive(true);
	}
	#endregion

}
