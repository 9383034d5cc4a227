using UnityEngine;

/// <summary>
/// 도구 업그레이드 테이블 (Data/Upgrade.json). 종류마다 레벨 0 부터의 행, 레벨은 UserData.UpgradeLevel[(int)type].
/// 화면이 다음 레벨(level + 1)을 미리 보여 주므로 마지막 행은 미리보기용이다.
/// </summary>
[System.Serializable]
public class UpgradeData : DataTable<UpgradeData.eType, UpgradeData.Data> {

	/// <summary> UserData.UPGRADE_* 순서 </summary>
	public enum eType {
		Juicer = UserData.UPGRADE_JUICER,
		Turtle = UserData.UPGRADE_TURTLE,
		Mole = UserData.UPGRADE_MOLE,
		Punch = UserData.UPGRADE_PUNCH,
	}

	[System.Serializable]
	public class Data {
		public eType type;
		public string nameKey;	// "upgrade_{type}_{level:00}" (소문자 종류)
		public string sprite;	// "upgrade_{type}_{level:00}"
		public int price;		// 이 레벨로 올리는 코인
		public float value;		// Juicer: 1+1 확률 0..1, Turtle: 피버 초, Mole: 자동 수확 초, Punch: 늑대 HP 피해

		public string name { get { return DataManager.GetText(nameKey); } }
		public Sprite image { get { return DataManager.GetSprite(sprite); } }
	}

	protected override eType TypeOf(Data row) {
		return row.type;
	}
}
