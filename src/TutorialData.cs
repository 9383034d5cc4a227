using UnityEngine;

/// <summary>
/// 첫 튜토리얼 단계 테이블 (Data/Tutorial.json). TutorialPopup 이 단계 0..Count-1 을 차례로 보여 주고
/// 마지막 단계에서 UserData.Tutorial = Count 로 끝낸다.
/// </summary>
[System.Serializable]
public class TutorialData : DataTable<TutorialData.Data> {

	[System.Serializable]
	public class Data {
		public string textKey;		// "tutorial_text_{step:00}"
		public string waitTextKey;	// "tutorial_wait_{step:00}" (wait 단계만)
		public bool wait;			// 덮개 없이 플레이어 행동을 기다림 (WakeUp 까지)
		public bool noCover;		// 배경이 터치를 막지 않음
		public Vector2 textPos;
		public Vector2 handPos;
		public Vector3 handAngle;
		public Vector2 holePos;
		public Vector2 holeSize;

		public string text { get { return DataManager.GetText(textKey); } }
		public string waitText { get { return DataManager.GetText(waitTextKey); } }
	}
}
