using UnityEngine;
using System.Collections;

/// <summary>
/// 토끼 씻기기 (FieldPanel.OnBtnClean). 스펀지가 토끼 위를 문지르는 동안 비누 거품(UIBubble)이 나고,
/// 다 문지르면 토끼가 깨끗해진다 (UserData.Dirty = 1, 0 이면 가장 더러워 우는 상태).
/// </summary>
public class UISponge : MonoBehaviour {
	private const float DURATION = 3.0f;	// UIBubble 의 재생 시간과 같다
	private const float RADIUS = 60.0f;
	private const float TURNS = 4.0f;

	public static UISponge Instance { get; private set; }

	public RectTransform rtmSponge;

	private void Awake() {
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show() {
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(AnimClean());
	}

	private IEnumerator AnimClean() {
		float time = 0.0f;
		while (time < DURATION) {
			// 원을 그리며 문지른다.
			float angle = time / DURATION * TURNS * Mathf.PI * 2.0f;
			rtmSponge.anchoredPosition = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * RADIUS;
			yield return null;
			time += Time.deltaTime;
		}

		UserData.Current.Dirty = 1.0f;
		gameObject.SetActive(false);
	}
}
