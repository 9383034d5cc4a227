using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 레벨업 창에서 이번 레벨에 열린 것 하나 (LevelUpPopup.AddLevelUpData 로 등록).
/// </summary>
public class UILevelUpItem : MonoBehaviour {
	public class Data {
		public string name;		// 보여 줄 이름, 한 레벨 안에서 겹치지 않는 키
		public Sprite image;
	}

	public Image imgIcon;
	public Text txtName;

	public void Init(Data data) {
		imgIcon.sprite = data.image;
		txtName.text = data.name;
	}
}
