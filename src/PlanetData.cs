using UnityEngine;

/// <summary>
/// 행성/로켓 테이블 (Data/Planet.json). 0 은 집 행성, 1..7 은 처음 로켓 7대, 로켓은 레벨 100 에서 index + 7 로 진화한다.
/// 별 지도 (SpacePopup) 가 여섯 행성씩 한 칸에 그리므로 행 수는 6 의 배수다.
/// 행은 참조로 비교된다 (RocketListPanel 의 IndexOf), 그래서 테이블이 같은 객체를 계속 돌려준다.
/// </summary>
[System.Serializable]
public class PlanetData : DataTable<PlanetData.Data> {

	/// <summary> 로켓 업그레이드 값이 레벨마다 늘어나는 비율 </summary>
	public const double PRICE_RATE = 1.09;
	public const double CAPACITY_RATE = 0.2;	// 레벨당 기본 정원의 20% 증가
	public const float TIME_MIN_RATE = 0.5f;	// 최대 레벨에서 비행 시간은 기본의 절반

	[System.Serializable]
	public class Data {
		public int index;
		public string nameKey;		// "planet_name_{index:00}"
		public string sprite;		// "planet_{index:00}"
		public string rocketSprite;	// "rocket_{index:00}"
		public double conquer;		// 정복에 필요한 토끼 수
		public int conquerReward;	// 정복 보상 별
		public double reward;		// 도착한 토끼 한 마리당 코인
		public int Star;			// 로켓 열기/진화에 드는 별
		public double capacity;		// 레벨 1 정원
		public double price;		// 레벨 1 -> 2 업그레이드 코인
		public int time;			// 레벨 1 비행 시간 (초)

		public string name { get { return DataManager.GetText(nameKey); } }
		public Sprite image { get { return DataManager.GetSprite(sprite); } }
		public Sprite rocket { get { return DataManager.GetSprite(rocketSprite); } }

		/// <summary> 로켓 레벨, 저장값 UserData.RocketLevel[index] 그대로 </summary>
		public int Level {
			get { return UserData.Current.RocketLevel[index]; }
			set { UserData.Current.RocketLevel[index] = value; }
		}

		public double Capacity { get { return CapacityAt(Level); } }
		public double NextCapacity { get { return CapacityAt(Mathf.Min(Level + 1, UserData.MAX_LEVEL)); } }

		/// <summary> 한 레벨 / 10 레벨 / 최대 레벨까지 올리는 값. 그만큼 레벨이 남지 않았으면 +Infinity </summary>
		public double UpgradePrice { get { return DataManager.LevelPrice(price, PRICE_RATE, Level, Level + 1); } }
		public double UpgradePrice10 { get { return DataManager.LevelPrice(price, PRICE_RATE, Level, Level + 10); } }
		public double UpgradePriceMax { get { return DataManager.LevelPrice(price, PRICE_RATE, Level, UserData.MAX_LEVEL); } }

		/// <summary> 그 레벨의 비행 시간 (초) </summary>
		public int Time(int level) {
			level = Mathf.Clamp(level, 1, UserData.MAX_LEVEL);
			return Mathf.CeilToInt(time * (1f - TIME_MIN_RATE * (level - 1) / (UserData.MAX_LEVEL - 1)));
		}

		double CapacityAt(int level) {
			return System.Math.Floor(capacity * (1 + CAPACITY_RATE * (level - 1)));
		}
	}
}
