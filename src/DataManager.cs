using UnityEngine;

/// <summary>
/// 기획 데이터 관리자. 테이블마다 Resources/Data/{Table}.json ({"rows":[...]}) 하나.
/// 테이블은 처음 쓰일 때 동기로 읽는다: Loading 씬에서 만들어지는 UserData 가 생성자에서 Level 을 바로 쓴다.
/// 이름/설명은 로컬라이즈 키로 들고 있고, 스프라이트는 이름으로 들고 있다가 읽을 때 찾는다.
/// </summary>
public class DataManager {

	public const string PATH = "Data/";

	/// <summary> InAppPurchaseManager.GEMS 순서 (StorePopup.texGems 인덱스로도 쓰임) </summary>
	public enum EInAppID {
		GEM_25 = 0,
		GEM_50,
		GEM_150,
		GEM_360,
		GEM_1500,
		GEM_5000,
		GEM_999,
	}

	static DataManager instance;
	public static DataManager Instance {
		get {
			if (instance == null) instance = new DataManager();
			return instance;
		}
	}

	#region 테이블
	static LevelData level;
	static AccessoryData accessory;
	static BackgroundData background;
	static CarrotData carrot;
	static CollectionData collection;
	static GroceryData grocery;
	static InteriorData interior;
	static MateData mate;
	static PlanetData planet;
	static QuestData quest;
	static RabbitData rabbit;
	static StoreData store;
	static TutorialData tutorial;
	static UpgradeData upgrade;

	public static LevelData Level { get { return level ?? (level = Load<LevelData>("Level")); } }
	public static AccessoryData Accessory { get { return accessory ?? (accessory = Load<AccessoryData>("Accessory")); } }
	public static BackgroundData Background { get { return background ?? (background = Load<BackgroundData>("Background")); } }
	public static CarrotData Carrot { get { return carrot ?? (carrot = Load<CarrotData>("Carrot")); } }
	public static CollectionData Collection { get { return collection ?? (collection = Load<CollectionData>("Collection")); } }
	public static GroceryData Grocery { get { return grocery ?? (grocery = Load<GroceryData>("Grocery")); } }
	public static InteriorData Interior { get { return interior ?? (interior = Load<InteriorData>("Interior")); } }
	public static MateData Mate { get { return mate ?? (mate = Load<MateData>("Mate")); } }
	public static PlanetData Planet { get { return planet ?? (planet = Load<PlanetData>("Planet")); } }
	public static QuestData Quest { get { return quest ?? (quest = Load<QuestData>("Quest")); } }
	public static RabbitData Rabbit { get { return rabbit ?? (rabbit = Load<RabbitData>("Rabbit")); } }
	public static StoreData Store { get { return store ?? (store = Load<StoreData>("Store")); } }
	public static TutorialData Tutorial { get { return tutorial ?? (tutorial = Load<TutorialData>("Tutorial")); } }
	public static UpgradeData Upgrade { get { return upgrade ?? (upgrade = Load<UpgradeData>("Upgrade")); } }
	#endregion

	/// <summary>
	/// 읽어 둔 테이블을 모두 버린다. 다음에 쓰일 때 파일에서 다시 읽는다.
	/// </summary>
	public void Reload() {
		level = null;
		accessory = null;
		background = null;
		carrot = null;
		collection = null;
		grocery = null;
		interior = null;
		mate = null;
		planet = null;
		quest = null;
		rabbit = null;
		store = null;
		tutorial = null;
		upgrade = null;
	}

	static T Load<T>(string table) {
		TextAsset asset = Resources.Load<TextAsset>(PATH + table);
		if (asset == null) {
			Debug.LogError("DataManager: missing Resources/" + PATH + table);
			return default(T);
		}
		return JsonUtility.FromJson<T>(asset.text);
	}

	#region 행에서 쓰는 도우미
	/// <summary> Resources/Sprites/{name} (SpriteManager 와 같은 경로) </summary>
	public static Sprite GetSprite(string name) {
		return ResourceCache.Load<Sprite>(string.Format("{0}/{1}", SpriteManager.PATH, name));
	}

	/// <summary>
	/// from 레벨에서 to 레벨까지 올리는 값의 합. 레벨 l -> l+1 값은 price * rate^(l-1).
	/// UserData.MAX_LEVEL 을 넘어가야 하면 +Infinity (호출부가 double.IsPositiveInfinity 로 버튼을 숨긴다).
	/// </summary>
	public static double LevelPrice(double price, double rate, int from, int to) {
		if (from >= UserData.MAX_LEVEL || to > UserData.MAX_LEVEL) return double.PositiveInfinity;
		double sum = 0;
		for (int l = from; l < to; l++) sum += System.Math.Floor(price * System.Math.Pow(rate, l - 1));
		return sum;
	}

	/// <summary> 로컬라이즈 키 -> 현재 언어 문구 </summary>
	public static string GetText(string key) {
		return string.IsNullOrEmpty(key) ? string.Empty : GoogleDocsLocalization.Instance.Get(key);
	}
	#endregion
}
