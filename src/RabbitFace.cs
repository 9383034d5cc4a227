using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 들판의 큰 토끼. 만지면 (Touch) 피버가 오르고 터치 퀘스트가 세어지며, 접시에 음식이 있으면 한 입 먹는다.
/// 더러운 정도 (1 - UserData.Dirty) 만큼 얼룩이 보이고, Dirty 가 0 이 되면 우는 얼굴이 된다.
/// imgAccessory 는 꾸미기 그룹 번호 (AccessoryData.eType: 안경, 모자, 목, 토끼) 순서.
/// </summary>
public class RabbitFace : MonoBehaviour {
	private const float TOUCH_FACE_TIME = 0.2f;	// 만진 얼굴이 유지되는 시간

	public static RabbitFace Current { get; private set; }

	public Image imgFace;
	public Sprite[] texFace;		// 0: 기본, 1: 만졌을 때, 2: 울 때
	public Image imgDirt;
	public Image[] imgAccessory;

	private float timeTouch;
	private bool dirt = true;
	private bool cry;

	public bool Cry {
		set {
			cry = value;
			if (timeTouch <= 0.0f) {
				Idle();
			}
		}
	}

	/// <summary> 얼룩 표시 (남의 토끼를 방문하는 동안에는 끈다) </summary>
	public bool Dirt {
		set {
			dirt = value;
			imgDirt.gameObject.SetActive(value);
		}
	}

	private void Awake() {
		Current = this;
		Cry = UserData.Current.Dirty == 0.0f;
		Dirt = true;
	}

	private void Update() {
		if (dirt) {
			Color color = imgDirt.color;
			color.a = 1.0f - UserData.Current.Dirty;
			imgDirt.color = color;
		}

		if (timeTouch > 0.0f) {
			timeTouch -= Time.deltaTime;
			if (timeTouch <= 0.0f) {
				Idle();
			}
		}
	}

	public void Idle() {
		timeTouch = 0.0f;
		imgFace.sprite = texFace[cry ? 2 : 0];
	}

	/// <summary> 한 번 만지기 (손가락 터치, 또는 터치 아이템이 0.1초마다) </summary>
	public void Touch() {
		imgFace.sprite = texFace[1];
		timeTouch = TOUCH_FACE_TIME;

		UserData.Current.QuestCount[(int)Quest.eQuest.RabbitTouch]++;
		MatePanel.Instance.FeverUp();

		if (!FoodPlatePanel.Instance.IsEmpty) {
			FoodPlatePanel.Instance.Eat();
			if (FoodPlatePanel.Instance.IsEmpty) {
				FoodPlatePanel.Instance.Hide();
			}
		}
	}

	public void OnBtnTouch() {
		Touch();
	}

	public void SetAccessory(AccessoryData.Data data) {
		if (data == null) {
			return;
		}
		Image image = imgAccessory[(int)data.type];
		image.sprite = data.image;
		image.gameObject.SetActive(true);
	}

	/// <summary> 꾸미기를 모두 벗긴다 (RabbitFaceSlot.Reload 가 자기 꾸미기를 다시 입히기 전에). </summary>
	public void ClearAccessory() {
		for (int i = 0; i < imgAccessory.Length; i++) {
			imgAccessory[i].gameObject.SetActive(false);
		}
	}
}
