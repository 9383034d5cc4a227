using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 당근을 뽑은 자리에 떠오르는 콤보 숫자 (FarmPanel.texNumbers 의 숫자 그림). 떠올랐다 사라진 뒤 풀에 돌아간다.
/// imgNumbers 는 일의 자리부터 (0 = 일, 1 = 십 ...).
/// </summary>
public class UICombo : MonoBehaviour {
	private const float DURATION = 0.5f;
	private const float RISE = 60.0f;

	public Image[] imgNumbers;

	public void Show(Vector3 worldPos, int combo) {
		for (int i = 0; i < imgNumbers.Length; i++) {
			// 앞자리 0 은 숨기되 일의 자리는 항상 보인다.
			imgNumbers[i].gameObject.SetActive(i == 0 || combo > 0);
			imgNumbers[i].sprite = FarmPanel.Instance.texNumbers[combo % 10];
			combo /= 10;
		}

		transform.position = worldPos;
		Vector3 pos = transform.localPosition;
		pos.z = 0.0f;
		transform.localPosition = pos;

		StartCoroutine(AnimShow(pos));
	}

	private IEnumerator AnimShow(Vector3 pos) {
		float time = 0.0f;
		float startY = pos.y;
		while (time < DURATION) {
			yield return null;
			time += Time.deltaTime;
			pos.y = startY + RISE * Mathf.Clamp01(time / DURATION);
			transform.localPosition = pos;
		}
		FarmPanel.Instance.poolCombo.FastDestroy(gameObject);
	}
}
