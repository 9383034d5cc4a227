using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 짝 토끼 테이블 (Data/Mate.json). 뽑기(별 1..3)와 합성(같은 별 셋 -> 별 하나 위)으로 얻는다.
/// 행은 참조로 비교된다 (RabbitShopPopup 의 합성 칸).
/// </summary>
[System.Serializable]
public class MateData : DataTable<MateData.Data> {

	[System.Serializable]
	public class Data {
		public int index;
		public string nameKey;		// "mate_name_{index:00}"
		public string descKey;		// "mate_desc_{index:00}"
		public string sprite;		// "mate_{index:00}"
		public string bodySprite;	// "mate_body_{index:00}" (뽑기 연출)
		public Vector2 gachaPos;	// 뽑기 연출 위치
		public int star;			// 1..4
		public int min;				// 처음 얻을 때 정하는 값 범위 (UserData.MatePrice)
		public int max;
		public int income;			// 아기 한 마리 팔 때 코인
		public float cooltime;		// 아기 낳는 주기 (초)

		public string name { get { return DataManager.GetText(nameKey); } }
		public string desc { get { return DataManager.GetText(descKey); } }
		public Sprite image { get { return DataManager.GetSprite(sprite); } }
		public Sprite body { get { return DataManager.GetSprite(bodySprite); } }
	}

	/// <summary>
	/// 그 별의 짝 중 하나의 index. 그 별이 없으면 한 단계 아래 별에서 고른다.
	/// </summary>
	public static int GetRandom(int star) {
		List<Data> list = DataManager.Mate.rows.FindAll(d => d.star == star);
		if (list.Count == 0 && star > 1) return GetRandom(star - 1);
		return list[Random.Range(0, list.Count)].index;
	}
}
