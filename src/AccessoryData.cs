using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 토끼 꾸미기 테이블 (Data/Accessory.json). eType 값은 UserData.Accessory / HaveAccessory 의 그룹 번호,
/// 그룹 안의 순서가 HaveAccessory[type][i] 의 i 이다. 하늘/언덕(10/11) 행은 BackgroundData 에 있다.
/// </summary>
[System.Serializable]
public class AccessoryData : DataTable<AccessoryData.eType, AccessoryData.Data> {

	/// <summary>
	/// UserInfo.ACCESSORY_* (BaseProtocol.cs) 순서를 따른다: 서버로 보내고 VisitPanel 이 다시 읽는 값이라
	/// 저장 그룹과 맞아야 한다. InAppPurchaseManager.ITEMS {"hat","glasses","tie","costume"} 는
	/// (eType)i 로 그룹을 고르므로 상품 "hat" 이 그룹 0 (Glasses), "glasses" 가 그룹 1 (Hat) 을 연다 (상품 이름만 어긋남).
	/// </summary>
	public enum eType {
		Glasses = UserInfo.ACCESSORY_GLASSES,
		Hat = UserInfo.ACCESSORY_HAT,
		Neck = UserInfo.ACCESSORY_NECK,
		Rabbit = UserInfo.ACCESSORY_RABBIT,
		Sky = UserInfo.ACCESSORY_SKY,
		Ground = UserInfo.ACCESSORY_HILL,
	}

	[System.Serializable]
	public class Data {
		public eType type;
		public int index;		// 그룹 안의 순서
		public string nameKey;	// "accessory_{type}_{index:00}" (소문자 종류)
		public string sprite;	// "accessory_{type}_{index:00}"
		public int price;		// 보석
		public float bonus;		// Hat: 피버 최대치 +, Glasses: 피버 배율 +, Neck: 출산 배율 +, Rabbit: 경험치 배율 +

		public string name { get { return DataManager.GetText(nameKey); } }
		public Sprite image { get { return DataManager.GetSprite(sprite); } }
	}

	protected override eType TypeOf(Data row) {
		return row.type;
	}

	/// <summary> 없는 번호 (-1: 아무것도 안 입음) 는 null (RabbitFace.SetAccessory 가 건너뛴다). </summary>
	public override Data GetData(eType type, int index) {
		List<Data> list = GetList(type);
		return index >= 0 && index < list.Count ? list[index] : null;
	}
}
