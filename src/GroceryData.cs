using UnityEngine;

/// <summary>
/// 식료품 테이블 (Data/Grocery.json). GroceryPanel.Show(int) 의 탭 번호 순서.
/// 주스는 당근 등급 C, B, A, S, SS 다섯 가지 (CarrotFactoryPopup.CARROT_GRADE).
/// </summary>
[System.Serializable]
public class GroceryData : DataTable<GroceryData.eType, GroceryData.Data> {

	public enum eType {
		Food = 0,
		Soap = 1,
		Juice = 2,
	}

	[System.Serializable]
	public class Data {
		public eType type;
		public int index;		// 종류 안의 순서 (음식: FoodPlatePanel.Type, 주스: UserData.Juice 칸)
		public string nameKey;	// "grocery_{type}_{index:00}" (소문자 종류)
		public string sprite;	// "grocery_{type}_{index:00}"
		public int price;		// 코인 (주스는 한 병 만드는 값)
		public float value;		// 음식: 배부름(경험치) 양, 비누: 깨끗해지는 양 0..1, 주스: 회복 에너지

		public string name { get { return DataManager.GetText(nameKey); } }
		public Sprite image { get { return DataManager.GetSprite(sprite); } }
	}

	protected override eType TypeOf(Data row) {
		return row.type;
	}
}
