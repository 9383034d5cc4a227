using UnityEngine;

/// <summary>
/// 언덕 배경 하나 (HillPanel 의 자식). 하나를 보이면 먼저 보이던 언덕은 숨는다.
/// </summary>
public class UIHill : MonoBehaviour {
	private static UIHill current;

	public void Show() {
		if (current != null && current != this) {
			current.Hide();
		}
		current = this;
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
