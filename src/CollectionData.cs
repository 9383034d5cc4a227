/// <summary>
/// 짝 토끼 모음 테이블 (Data/Collection.json). mates 를 모두 가지면 reward 보석을 한 번 받는다 (UserData.Collection[index]).
/// </summary>
[System.Serializable]
public class CollectionData : DataTable<CollectionData.Data> {

	[System.Serializable]
	public class Data {
		public int index;
		public string nameKey;	// "collection_name_{index:00}"
		public int[] mates;		// MateData index
		public int reward;		// 보석

		public string name { get { return DataManager.GetText(nameKey); } }
	}
}
