using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 하늘 배경 하나 (SkyPanel 의 자식). 보이는 하늘이 Current 이며, MainPanel 이 100~200초마다 그 하늘에 무지개를 띄운다.
/// 무지개를 누르면 MainPanel.OnBtnRainbow (짝짓기 쿨타임 초기화) 가 무지개를 다시 숨긴다.
/// </summary>
public class UISky : MonoBehaviour {
	public static UISky Current { get; private set; }

	public Image imgRainbow;
	public GameObject imgHand;

	private void Awake() {
		imgRainbow.gameObject.SetActive(false);
		imgHand.SetActive(false);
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
