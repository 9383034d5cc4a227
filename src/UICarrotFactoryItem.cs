using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 믹서에 떨어지는 당근 한 개. 위에서 떨어진 뒤 스스로 풀에 돌아간다.
/// </summary>
public class UICarrotFactoryItem : MonoBehaviour {
	private const float DURATION = 0.5f;
	private const float HEIGHT = 300.0f;

	public Image imgCarrot;

	public void Show(int grade) {
		imgCarrot.sprite = ResourceCache.Load<Sprite>(AppData.ATLAS_MAIN, DataManager.Carrot.GetData(grade).image);
		StartCoroutine(AnimFall(new Vector3(Random.Range(-100.0f, 100.0f), HEIGHT, 0.0f)));
	}

	private IEnumerator AnimFall(Vector3 pos) {
		Transform tm = transform;
		float time = 0.0f;
		float startY = pos.y;
		while (time < DURATION) {
			tm.localPosition = pos;
			yield return null;
			time += Time.deltaTime;
			// 점점 빨라지게 (t^2) 믹서 입구(0)까지 떨어진다.
			float t = Mathf.Clamp01(time / DURATION);
			pos.y = Mathf.Lerp(startY, 0.0f, t * t);
		}
		CarrotFactoryPopup.Instance.poolCarrots.FastDestroy(this);
	}
}
