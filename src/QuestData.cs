/// <summary>
/// 퀘스트 테이블 (Data/Quest.json). 단계는 UserData.Quest[index], 카운터는 UserData.QuestCount 의
/// 일일: index + 1001 (index 0..8, 매일 초기화, index 7 은 플레이 초 / 60 = 분), 누적: seq + 2000.
/// 누적 퀘스트의 index 는 20 부터 (일일 0..8 과 친구 보상 100 과 겹치지 않게).
/// </summary>
[System.Serializable]
public class QuestData : DataTable<QuestData.eType, QuestData.Data> {

	public enum eType {
		Daily = 0,
		Total = 1,
	}

	[System.Serializable]
	public class Data {
		public int index;
		public int seq;
		public eType type;
		public int level;		// 열리는 플레이어 레벨
		public string desc;		// 로컬라이즈 키 "quest_desc_{index:00}"
		public int[] goals;		// 단계별 목표
		public int[] rewards;	// 단계별 보석 (goals 와 나란히)

		public Data(int index) {
			this.index = index;
		}
	}

	protected override eType TypeOf(Data row) {
		return row.type;
	}

	public int GetCount(eType type) {
		return Count(type);
	}
}
