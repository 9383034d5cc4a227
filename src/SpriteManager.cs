using UnityEngine;

/// <summary>
/// 스프라이트 관리자: 이름으로 찾는 스프라이트(planet_00, rabbit_03_01 ...)와
/// 인스펙터에서 채우는 배경 미리보기/별 반짝임 프레임
/// </summary>
public class SpriteManager : MonoBehaviour {

	public const string PATH = "Sprites";

	public Sprite[] SkyPreview;	// 하늘 배경 미리보기
	public Sprite[] HillPreview;	// 언덕 배경 미리보기
	public Sprite[] Star;			// 별 반짝임 4프레임

	public static SpriteManager Instance {
		get;
		private set;
	}

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Resources/Sprites/{name} 을 읽어 캐시에 둔다. 없는 이름은 null.
	/// </summary>
	public Sprite this[string name] {
		get {
			return DataManager.GetSprite(name);
		}
	}
}
