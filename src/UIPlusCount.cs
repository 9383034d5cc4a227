/*
 * Init places the label at a world point with local z flattened to zero, hides its text, then a
 * coroutine waits the delay, lifts and fades it over DURATION, and hands it to FarmPanel's
 * poolPoint.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 뽑은 당근의 점수 "+N". delay 뒤에 떠오르며 사라지고 풀에 돌아간다.
/// </summary>
public class UIPlusCount : MonoBehaviour {
	private const float DURATION = 0.7f;
	private const float RISE = 80.0f;

	public Text txtPoint;

	public void Init(int point, Vector3 pos, float delay) {
		txtPoint.text = string.Format("+{0:N0}", point);

		transform.position = pos;
		Vector3 local = transform.localPosition;
		local.z = 0.0f;
		transform.localPosition = local;

		// Zero alpha keeps a delayed label invisible until its animation starts.
		Color color = txtPoint.color;
		color.a = 0.0f;
		txtPoint.color = color;

		StartCoroutine(AnimShow(local, delay));
	}

	private IEnumerator AnimShow(Vector3 pos, float delay) {
		if (delay > 0.0f) {
			yield return new WaitForSeconds(delay);
		}

		Color color = txtPoint.color;
		float startY = pos.y;
		float time = 0.0f;
		while (time < DURATION) {
			yield return null;
			time += Time.deltaTime;
			// Example: at 0.35 seconds, t is 0.5, so alpha is 0.5 and the label is 40 units up.
			float t = Mathf.Clamp01(time / DURATION);
			color.a = 1.0f - t;
			txtPoint.color = color;
			pos.y = startY + RISE * t;
			transform.localPosition = pos;
		}
		FarmPanel.Instance.poolPoint.FastDestroy(gameObject);
	}
}
