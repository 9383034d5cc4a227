using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 하늘 배경 하나 (SkyPanel 의 자식). 보이는 하늘이 Current 이며, 100~200초마다 무지개가 뜬다.
/// 무지개를 누르면 MainPanel.OnBtnRainbow (짝짓기 쿨타임 초기화) 가 무지개를 다시 숨긴다.
/// </summary>
public class UISky : MonoBehaviour {
	private const float TIME_RAINBOW_START = 100.0f;
	private const float TIME_RAINBOW_END = 200.0f;

	public static UISky Current { get; private set; }

	public Image imgRainbow;
	public GameObject imgHand;

	private float timeRainbow;

	private void Awake() {
		timeRainbow = Random.Range(TIME_RAINBOW_START, TIME_RAINBOW_END);
		imgRainbow.gameObject.SetActive(false);
		imgHand.SetActive(false);
	}

	private void Update() {
		if (imgRainbow.gameObject.activeSelf) {
			return;
		}

		timeRainbow -= Time.deltaTime;
		if (timeRainbow <= 0.0f) {
			timeRainbow = Random.Range(TIME_RAINBOW_START, TIME_RAINBOW_END);
			imgRainbow.gameObject.SetActive(true);
			// 처음 무지개 (Tutorials[3]) 에는 손가락으로 알려 준다.
			imgHand.SetActive(!UserData.Current.Tutorials[(int)eTutorial.Rainbow]);
		}
	}

	public void Show() {
		if (Current != null && Current != this) {
			Current.Hide();
		}
		Current = this;
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	public void OnBtnRainbow() {
		MainPanel.Instance.OnBtnRainbow();
	}
}
