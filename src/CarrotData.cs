/// <summary>
/// 당근 종류 테이블 (Data/Carrot.json), 12 가지 (CarrotFactoryPopup 의 carrots[12], 등급 경계 CARROT_GRADE).
/// image 는 스프라이트 이름 그대로다: 호출부가 ResourceCache.Load&lt;Sprite&gt;(AppData.ATLAS_MAIN, image) 로 읽는다.
/// </summary>
[System.Serializable]
public class CarrotData : DataTable<CarrotData.Data> {

	[System.Serializable]
	public class Data {
		public int index;		// UserData.Carrots 칸
		public string nameKey;	// "carrot_name_{index:00}"
		public string image;	// "carrot_{index:00}"
		public float y;			// 아이콘 y 보정
		public float time;		// 자라는 시간 (초)
		public int point;		// 뽑을 때 점수
		public float rate;		// 나올 가중치

		public string name { get { return DataManager.GetText(nameKey); } }
	}
}
