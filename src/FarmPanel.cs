/*
 * Runs a timed carrot-harvest minigame. Update counts FarmTime down, spawns carrots into random
 * empty slots and fires onEnd when time runs out. FarmStart, FeverStart and AutoStart all go
 * through CheckStart, which starts a round only when FarmTime is exactly 0 and Dirty is nonzero.
 * Carrot items report back through Harvest, Combo, ComboBreak and RemoveCarrot, which update
 * per-index counts, the combo and the free-slot list. The round is wrapped up, reset to READY and
 * shown in the result popup only once FarmTime is negative and every slot is back in emptyCarrot.
 * Fever shares Update: it triples spawn speed, cycles star sprites and calls onFeverEnd when its
 * timer drops below zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SoldeFen;

public class FarmPanel : MonoBehaviour {
	/// <summary>
	/// Bounds of the random delay between spawns; the upper bound shrinks with the combo.
	/// </summary>
	private const float GENERATE_MIN = 0.0f;
	private const float GENERATE_MAX = 0.75f;

	/// <summary>
	/// Slot count. It sizes carrotCount, and the end-of-round reset waits until emptyCarrot holds
	/// this many items.
	/// </summary>
	public const int CARROTS = 18;

	private const float PLAYTIME = 30.0f;		//1 게임 플레이타임

	public static FarmPanel Instance { get; private set; }

	public CarrotData.Data SelectedCarrot { get; private set; }

	public Transform tmPoint;
	public Transform tmCarrots;
	public FastPool poolPoint;

    #region 당근 상태 초기화
    private UICarrotItem[] carrots;
	/// <summary>
	/// Slots free to spawn into. An item leaves when Generate is called on it and comes back
	/// through RemoveCarrot.
	/// </summary>
	private List<UICarrotItem> emptyCarrot = new List<UICarrotItem> ();
	private int[] carrotCount = new int[CARROTS];
	#endregion

	#region 콤보 초기화
	public int CurrentCombo { get; private set;}
	public int LastRainbow { get; set;}
	/// <summary>
	/// True only while Rainbow's loop runs, so that Combo records harvests without raising the
	/// combo.
	/// </summary>
	public bool IsRainbow { get; private set; }
	#endregion

	#region Timer 초기화
	public Text txtTimer;
	public Slider barTimer;
	#endregion

	#region 콤보 보여주기 초기화
	public FastPool poolCombo;
	public FastPool poolComboBreak;
	public FastPool poolMinusSec;
	public Sprite[] texNumbers;
	#endregion

	private int highCombo;
	public GameObject imgStart;
	public Text txtAutoTime;
	public GameObject btnAuto;
	public GameObject imgTimer;

	#region 당근 자동수확 초기화
	/// <summary>
	/// Above 0 a round is running, exactly 0 means ready, and below 0 means the round ended and is
	/// waiting for every slot to empty.
	/// </summary>
	public float FarmTime { get; private set; }
	public float FarmTimeMax { get; private set; }	//게임 플레이타임 최대
	public bool Auto { get; private set; }
	#endregion

	#region 별파티클 초기화
	public Transform tmStars;
	private Image[] stars;
	private int starCount;
	private int starIndex;
	#endregion

	/// <summary>
	/// Countdown to the next spawn attempt.
	/// </summary>
	private float generateTime;		//당근 나오는 시간 제어 관련

	#region 피버 초기화
	/// <summary>
	/// Above 0 fever is active, below 0 triggers the one-time fever cleanup in Update, and it then
	/// rests at 0.
	/// </summary>
	private float timeFever;
	public bool IsFever { get { return timeFever > 0.0f; } }
	#endregion

	private float timeStar;

	public delegate void OnEnd();
	public OnEnd onEnd;				//콜백 호출
	public OnEnd onFeverEnd;		//콜백 호출

	private void Awake() {
		Instance = this;

		//당근들 상태를 보관하는 배열 초기화
		carrots = tmCarrots.GetComponentsInChildren<UICarrotItem>();
		for(int i=0;i<carrots.Length;i++) {
			emptyCarrot.Add (carrots[i]);
		}

		//먹어서 숫자 올라가는 애들 관련
		poolPoint.Init(tmPoint);
		poolCombo.Init(tmPoint);
		poolComboBreak.Init(tmPoint);
		poolMinusSec.Init(tmPoint);

		//초기화 시켜줌
		CurrentCombo = 0;
		LastRainbow  = 0;
		IsRainbow = false;
		// A negative value makes the first Update take the end-of-round branch, which sets
		// FarmTime to 0 and shows READY.
		FarmTime = -1.0f;

		//별 파티클 초기화
		stars = tmStars.GetComponentsInChildren<Image>();
		starCount = stars.Length;
		tmStars.gameObject.SetActive(false);
	}
	
	private void Start() {
		// Shows the auto-harvest duration taken from the current Mole upgrade level.
		txtAutoTime.text = DataManager.Upgrade.GetData(UpgradeData.eType.Mole, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Mole]).value.ToString("N0");
	}

	private void Update() {
		float deltaTime = Time.deltaTime;

		if(FarmTime > 0.0f) {

			barTimer.value = FarmTime;

			//Timer 초로 보여주기 (현재 시간 나타내는 타이머)
			txtTimer.text = TimeManager.ToString(FarmTime, TimeManager.TimeFormat.Cooltime);
			FarmTime -= deltaTime;

			//피버모드면 당근이 더 잘나옴
			if(IsFever) {
				// In fever, spawns come three times as often.
				generateTime -= deltaTime * 3.0f;
			}
			else {
				generateTime -= deltaTime;
			}

			if (generateTime <= 0.0f) {

				//해당 값에 콤보가 1씩 오를때마다 0.01씩 감소하게하면서 당근 나오는 최대 시간 = 0.75 - 0.5
				generateTime = Random.Range(GENERATE_MIN, GENERATE_MAX - Mathf.Min(0.5f, CurrentCombo * 0.01f));
				
				int count = emptyCarrot.Count;
				//당근이 하나라도 비어있으면
				if(count > 0) {
					// The integer Random.Range excludes its upper bound, so the index is always
					// valid for the list.
					int index = Random.Range(0, count);
					emptyCarrot[index].Generate();//새롭게 생성 시켜줌
					emptyCarrot.RemoveAt(index);//해당 당근을 비어 있는 당근 리스트에서 제거해줌
				}
			}

			// This fires only once, because on the next frame FarmTime is no longer above 0.
			if(FarmTime < 0.0f) {
				//게임이 끝났을 조건일때
				barTimer.value = 0.0f;
				txtTimer.text = "0";

				if(onEnd != null) {
					onEnd();
				}
			}
		}
		else if(FarmTime < 0.0f && emptyCarrot.Count == CARROTS) {
			
			// Reached after onEnd, once every slot has come back. Leaving FarmTime at 0 lets
			// CheckStart accept a new round, and setting timeFever to -1 runs the fever cleanup
			// below in this same Update.
			Auto = false;
			FarmTime = 0.0f;
			timeFever = -1.0f;
			txtTimer.text = "READY";
			barTimer.maxValue = barTimer.value = 1.0f;
			btnAuto.SetActive(true);
			imgTimer.SetActive(false);

			FarmResultPopup.Instance.Show(highCombo, carrotCount);

			imgStart.gameObject.SetActive(true);

			TutorialPopup.Instance.Show();
		}

		if(timeFever > 0.0f) {
			timeFever -= deltaTime;
			timeStar -= deltaTime;
			if(timeStar <= 0.0f) {
				// Adding 0.1 instead of assigning keeps the rate steady; each star is offset by
				// its slot so the four sprites ripple.
				timeStar += 0.1f;
				for(int i=0;i<starCount;i++) {
					stars[i].sprite = SpriteManager.Instance.Star[(starIndex + i) % 4];
				}
				starIndex = (starIndex + 1) % 4;
			}
		}
		else if (timeFever < 0.0f) {
			timeFever = 0.0f;
			tmStars.gameObject.SetActive(false);
			MainPanel.Instance.imgFilter.gameObject.SetActive(false);

			if(onFeverEnd != null) {
				onFeverEnd();
			}
		}
	}

	#region 숫자 올라가고 콤보 보여지는 부분
	public void ShowPoint(int point, Vector3 pos) {
		UIPlusCount item = poolPoint.FastInstantiate(tmPoint).GetComponent<UIPlusCount>();
		item.Init(point, pos, 0.0f);
	}

	//당근채집이 끝나고 당근을 풀에 다시 넣어줌
	public void RemoveCarrot(UICarrotItem carrot) {
		// Called by a carrot item once it is finished, making its slot available to Update again.
		emptyCarrot.Add(carrot);
	}
	#endregion
	
	#region 수확 및 콤보부분
	public void Harvest(int index) {
		carrotCount[index]++;
	}

	public void Combo(int index, Vector3 position) {
		// The harvest is counted even during Rainbow; only the combo display and increment are
		// skipped.
		Harvest(index);

		if(IsRainbow) {
			return;
		}
		
		UICombo combo = poolCombo.FastInstantiate(tmPoint).GetComponent<UICombo>();
		// Prefix increment, so the first combo in a chain shows 1.
		combo.Show(position, ++CurrentCombo);
		if(CurrentCombo > highCombo) {
			highCombo = CurrentCombo;
		}
	}

	public void ComboBreak(Vector3 position, bool dead) {

		//해골이면 1초 깎이도록
		if(dead) {
			// The skull path costs one second and starts both popups: this one shows the combo
			// break, and the call below shows the minus-second image.
			FarmTime -= 1;
			StartCoroutine(AnimComboBreak(false, position));
		}

		//콤보 초기화
		CurrentCombo = 0;
		LastRainbow = 0;
		StartCoroutine(AnimComboBreak(dead, position));
	}

	private IEnumerator AnimComboBreak(bool dead, Vector3 position) {
		Image image = dead ? poolMinusSec.FastInstantiate(tmPoint).GetComponent<Image>() : poolComboBreak.FastInstantiate(tmPoint).GetComponent<Image>();
		// Places the image at the world position, then zeroes local z so it sits flat in the
		// canvas before animating the anchored position.
		image.transform.position = position;
		position = image.transform.localPosition;
		position.z = 0.0f;
		image.transform.localPosition = position;
		Color color = Color.white;
		color.a = 0.0f;
		image.color = color;
		position = image.rectTransform.anchoredPosition3D;

		float time = 0.0f;
		float duration = 0.5f;
		while(time < duration) {
			yield return new WaitForEndOfFrame();
			float dt = Time.deltaTime;
			time += dt;

			// Alpha follows a sine arch over 0.5 s, fully visible at 0.25 s; meanwhile it rises
			// 200 units per second, about 100 in total.
			color.a = Mathf.Sin(time / duration * Mathf.PI);
			image.color = color;

			position.y += dt * 200.0f;
			image.rectTransform.anchoredPosition3D = position;
		}

		if(dead) {
			poolMinusSec.FastDestroy(image);
		}
		else {
			poolComboBreak.FastDestroy(image);
		}
	}
	#endregion

	/// <summary>
	/// Pulls every carrot that is growing or ripe, with IsRainbow set so combo calls made during
	/// the loop do not raise the combo.
	/// </summary>
	public void Rainbow() {
		IsRainbow = true;

		int count = carrots.Length;
		for(int i=0;i<count;i++) {
			if(carrots[i].State == UICarrotItem.eState.Grow || carrots[i].State == UICarrotItem.eState.Carrot) {
				carrots[i].Pulled(true);
			}
		}
		IsRainbow = false;
	}

	private bool CheckStart() {
		// A Dirty value of exactly zero blocks the start and shows a message.
		if(UserData.Current.Dirty == 0.0f) {
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_farm_dirty"));
		}
		else if(FarmTime == 0.0f) {
			// Example: a HarvestBooster of 5 gives a 35-second round.
			FarmTime = FarmTimeMax = PLAYTIME + UserData.Current.HarvestBooster;
			barTimer.maxValue = FarmTimeMax;

			imgStart.gameObject.SetActive(false);

			highCombo = 0;
			CurrentCombo = 0;
			LastRainbow = 0;

			for(int i=0;i<CARROTS;i++) {
				carrotCount[i] = 0;
			}

			MenuPanel.Instance.ChangeMenu((int)MenuPanel.eButton.Status, false);
			btnAuto.SetActive(false);
			imgTimer.SetActive(true);

			return true;
		}

		return false;
	}

	public void FarmStart() {
		CheckStart();
	}

	/// <summary>
	/// Fever length comes from the Turtle upgrade level and is separate from the round length
	/// CheckStart sets.
	/// </summary>
	public void FeverStart() {
		if(!CheckStart())
			return;
		
		timeFever = DataManager.Upgrade.GetData(UpgradeData.eType.Turtle, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Turtle]).value;
		MainPanel.Instance.imgFilter.gameObject.SetActive(true);
		tmStars.gameObject.SetActive(true);
	}

	public void AutoStart() {
		if(CheckStart()) {
			Auto = true;
			// Replaces the round length CheckStart set with the Mole upgrade value.
			FarmTimeMax = FarmTime = DataManager.Upgrade.GetData(UpgradeData.eType.Mole, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Mole]).value;
			barTimer.maxValue = FarmTimeMax;
		}
	}
	
	public void FarmEnd() {
		// A small positive value keeps the running branch active, so the round ends through the
		// normal onEnd path once this ticks below zero.
		FarmTime = 0.1f;
	}
}
