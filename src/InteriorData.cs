using UnityEngine;

/// <summary>
/// 방 인테리어 테이블 (Data/Interior.json). 방마다 UserData.HaveInterior[room][index], 0 번은 처음부터 있다.
/// </summary>
[System.Serializable]
public class InteriorData : DataTable<InteriorData.Data> {

	[System.Serializable]
	public class Data {
		public int index;
		public string nameKey;	// "interior_name_{index:00}"
		public string sprite;	// "interior_{index:00}"
		public int price;		// 코인
		public float value;		// 아기 판매 배율 + (RoomPanel.Booster)

		public string name { get { return DataManager.GetText(nameKey); } }
		public Sprite image { get { return DataManager.GetSprite(sprite); } }
	}
}
