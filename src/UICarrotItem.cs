using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 밭 한 칸. FarmPanel 이 Generate 로 당근(또는 해골)을 심고, 다 자란 당근을 뽑으면 수확/콤보,
/// 해골을 뽑으면 콤보가 깨진다. 비워지면 FarmPanel.RemoveCarrot 으로 빈 칸 목록에 돌아간다.
/// </summary>
public class UICarrotItem : MonoBehaviour {
	public enum eState { Empty, Grow, Carrot, Skull }

	private const float SKULL_RATE = 0.1f;			// 해골이 나올 확률 (피버 중에는 안 나옴)
	private const float RIPE_TIME = 1.5f;			// 다 자란 당근/해골이 남아 있는 시간
	private const int RAINBOW_COMBO = 30;			// 무지개까지 필요한 콤보
	private const float DIRTY_PER_CARROT = 0.002f;	// 당근 하나 뽑을 때마다 더러워지는 양

	public Image imgCarrot;
	public GameObject imgSkull;
	public Slider barGrow;

	public eState State { get; private set; }
	public CarrotData.Data Current { get; private set; }

	/// <summary> 다 자랄 때까지 남은 초 (올림) </summary>
	public int Duration { get { return State == eState.Grow ? Mathf.CeilToInt(time) : 0; } }

	private float time;
	private Vector2 downPos;

	private void Awake() {
		Clear();
	}

	private void Update() {
		if (State == eState.Empty) {
			return;
		}

		// 판이 끝나면 남은 칸은 모두 비운다 (FarmPanel 은 모든 칸이 빌 때 결과를 보여준다).
		if (FarmPanel.Instance.FarmTime <= 0.0f) {
			Remove();
			return;
		}

		time -= Time.deltaTime;
		switch (State) {
			case eState.Grow:
				barGrow.value = 1.0f - time / Current.time;
				if (time <= 0.0f) {
					Ripen();
				}
				break;
			case eState.Carrot:
			case eState.Skull:
				if (time <= 0.0f) {
					Remove();
				}
				break;
		}
	}

	public void Generate() {
		if (!FarmPanel.Instance.IsFever && Random.value < SKULL_RATE) {
			State = eState.Skull;
			time = RIPE_TIME;
			imgSkull.SetActive(true);
			return;
		}

		Current = RandomCarrot();
		State = eState.Grow;
		time = Current.time;
		imgCarrot.sprite = ResourceCache.Load<Sprite>(AppData.ATLAS_MAIN, Current.image);
		imgCarrot.gameObject.SetActive(true);
		imgCarrot.color = Color.gray;
		barGrow.value = 0.0f;
		barGrow.gameObject.SetActive(true);
	}

	/// <summary>
	/// rainbow 는 무지개로 한꺼번에 뽑힐 때: 자라는 중인 당근도 수확된다.
	/// </summary>
	public void Pulled(bool rainbow) {
		Vector3 pos = transform.position;
		switch (State) {
			case eState.Skull:
				Remove();
				FarmPanel.Instance.ComboBreak(pos, true);
				break;
			case eState.Grow:
				if (rainbow) {
					Harvest(pos);
				} else {
					// 덜 자란 당근을 뽑으면 콤보만 깨진다.
					Remove();
					FarmPanel.Instance.ComboBreak(pos, false);
				}
				break;
			case eState.Carrot:
				Harvest(pos);
				break;
		}
	}

	/// <summary> 보석으로 바로 다 자라게 한다 (CarrotInfoPopup). </summary>
	public void Complete() {
		if (State == eState.Grow) {
			Ripen();
		}
	}

	public void OnBtnClicked() {
		if (State == eState.Grow) {
			CarrotInfoPopup.Instance.Show(this);
		} else {
			Pulled(false);
		}
	}

	#region 위로 끌어서 뽑기
	public void OnPointDown(BaseEventData e) {
		downPos = (e as PointerEventData).position;
	}

	public void OnDrag(BaseEventData e) {
		if (State != eState.Empty && ((e as PointerEventData).position.y - downPos.y) >= MainPanel.CARROT_PULL_THRESHOLD) {
			Pulled(false);
		}
	}
	#endregion

	private void Ripen() {
		State = eState.Carrot;
		time = RIPE_TIME;
		imgCarrot.color = Color.white;
		barGrow.gameObject.SetActive(false);

		if (FarmPanel.Instance.Auto) {
			Pulled(false);
		}
	}

	private void Harvest(Vector3 pos) {
		CarrotData.Data data = Current;
		Remove();

		UserData.Current.Carrots[data.index]++;
		UserData.Current.Coin += data.point;
		UserData.Current.Dirty = Mathf.Max(0.0f, UserData.Current.Dirty - DIRTY_PER_CARROT);

		FarmPanel.Instance.ShowPoint(data.point, pos);
		FarmPanel.Instance.Combo(data.index, pos);

		// 무지개 중에 뽑힌 당근은 콤보를 올리지 않으므로 다시 무지개가 걸리지 않는다.
		if (!FarmPanel.Instance.IsRainbow && FarmPanel.Instance.CurrentCombo - FarmPanel.Instance.LastRainbow >= RAINBOW_COMBO) {
			FarmPanel.Instance.LastRainbow = FarmPanel.Instance.CurrentCombo;
			FarmPanel.Instance.Rainbow();
		}
	}

	/// <summary> 칸을 비우고 빈 칸 목록에 돌려준다. </summary>
	private void Remove() {
		Clear();
		FarmPanel.Instance.RemoveCarrot(this);
	}

	private void Clear() {
		State = eState.Empty;
		time = 0.0f;
		imgCarrot.gameObject.SetActive(false);
		imgSkull.SetActive(false);
		barGrow.gameObject.SetActive(false);
	}

	/// <summary> rate 가중치로 당근 종류를 고른다. </summary>
	private static CarrotData.Data RandomCarrot() {
		int count = DataManager.Carrot.Count;
		float total = 0.0f;
		for (int i = 0; i < count; i++) {
			total += DataManager.Carrot.GetData(i).rate;
		}
		float pick = Random.Range(0.0f, total);
		for (int i = 0; i < count; i++) {
			pick -= DataManager.Carrot.GetData(i).rate;
			if (pick < 0.0f) {
				return DataManager.Carrot.GetData(i);
			}
		}
		return DataManager.Carrot.GetData(0);
	}
}
