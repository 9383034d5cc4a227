using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 개발자 메뉴 버튼 하나. 누르면 DevPopup 또는 LoadDocsPopup 의 index 번 항목을 실행한다.
/// </summary>
public class UIDevItem : MonoBehaviour {
	public enum eType { Dev, Docs }

	public Text txtName;

	private int index;
	private eType type;

	public void Init(string name, int index, eType type) {
		this.index = index;
		this.type = type;
		txtName.text = name;
	}

	public void OnBtnClicked() {
		SoundManager.Instance.Play("button");
		if (type == eType.Dev) {
			DevPopup.Instance.OnBtnItem(index);
		} else {
			LoadDocsPopup.Instance.OnBtnItem(index);
		}
	}
}
