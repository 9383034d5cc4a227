using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 믹서 결과로 나온 주스 병 하나. slot 순서대로 줄지어 놓이며 튀어나오듯 커진다.
/// CarrotFactoryPopup 이 닫힐 때 풀에 돌려준다.
/// </summary>
public class UIJuice : MonoBehaviour {
	private const int COLUMNS = 5;
	private const float GAP_X = 60.0f;
	private const float GAP_Y = 80.0f;

	public Image imgJuice;

	public void Show(int juiceType, int slot) {
		imgJuice.sprite = CarrotFactoryPopup.Instance.texJuice[juiceType];
		transform.localPosition = new Vector3((slot % COLUMNS - (COLUMNS - 1) * 0.5f) * GAP_X, -(slot / COLUMNS) * GAP_Y, 0.0f);
		StartCoroutine(AnimPop());
	}

	private IEnumerator AnimPop() {
		Transform tm = transform;
		float time = 0.0f;
		float duration = 0.2f;
		while (time < duration) {
			tm.localScale = Vector3.one * Mathf.Clamp01(time / duration);
			yield return null;
			time += Time.deltaTime;
		}
		tm.localScale = Vector3.one;
	}
}
