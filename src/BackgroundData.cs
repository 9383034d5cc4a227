using UnityEngine;

/// <summary>
/// 배경 테이블 (Data/Background.json). eType 값은 UserData.Accessory / HaveAccessory 의 그룹 번호 (UserInfo.ACCESSORY_SKY/HILL).
/// </summary>
[System.Serializable]
public class BackgroundData : DataTable<BackgroundData.eType, BackgroundData.Data> {

	public enum eType {
		Sky = UserInfo.ACCESSORY_SKY,
		Hill = UserInfo.ACCESSORY_HILL,
	}

	[System.Serializable]
	public class Data {
		public eType type;
		public string nameKey;	// "background_{type}_{index:00}" (소문자 종류)
		public int price;		// 보석
		public float value;		// Sky: 에너지 회복 시간 단축 (초, 정수로 씀), Hill: 보석 당근 배율 +

		public string name { get { return DataManager.GetText(nameKey); } }
	}

	protected override eType TypeOf(Data row) {
		return row.type;
	}
}
