using UnityEngine;

/// <summary>
/// 토끼 테이블 (Data/Rabbit.json). 0..16 은 목록의 17칸 (UserData.RABBIT_COUNT), 17..33 은 그 진화형 (evolveTo).
/// 레벨은 UserData.RabbitLevel[index] 에 저장된다.
/// </summary>
[System.Serializable]
public class RabbitData : DataTable<RabbitData.Data> {

	/// <summary> 레벨업 값이 레벨마다 늘어나는 비율 </summary>
	public const double PRICE_RATE = 1.08;

	[System.Serializable]
	public class Data {
		public int index;
		public string nameKey;		// "rabbit_name_{index:00}"
		public string descKey;		// "rabbit_desc_{index:00}"
		public string sprite;		// "rabbit_{index:00}"
		public int evolveTo;		// 진화형 index, 없으면 -1
		public int evolvePrice;		// 진화 보석
		public double searchPrice;	// 찾기 한 번 (10%) 코인
		public float cooltime;		// 출산 주기 (초)
		public double income;		// 레벨 1 에서 한 번에 태어나는 토끼 수
		public double price;		// 레벨 1 -> 2 코인

		public string name { get { return DataManager.GetText(nameKey); } }
		public string desc { get { return DataManager.GetText(descKey); } }
		public Sprite image { get { return DataManager.GetSprite(sprite); } }

		/// <summary> 저장값 UserData.RabbitLevel[index] 그대로 </summary>
		public int Level {
			get { return UserData.Current.RabbitLevel[index]; }
			set { UserData.Current.RabbitLevel[index] = value; }
		}

		/// <summary> 한 레벨 / 10 레벨 / 최대 레벨까지 올리는 값. 그만큼 레벨이 남지 않았으면 +Infinity </summary>
		public double Price { get { return DataManager.LevelPrice(price, PRICE_RATE, Level, Level + 1); } }
		public double Price10 { get { return DataManager.LevelPrice(price, PRICE_RATE, Level, Level + 10); } }
		public double PriceMax { get { return DataManager.LevelPrice(price, PRICE_RATE, Level, UserData.MAX_LEVEL); } }

		/// <summary> 주기마다 태어나는 토끼 수 (레벨에 비례) </summary>
		public double Income { get { return income * Level; } }
		/// <summary> 초당 태어나는 토끼 수 </summary>
		public double Productivity { get { return Income / cooltime; } }
	}
}
