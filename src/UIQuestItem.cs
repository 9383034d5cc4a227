using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 퀘스트 한 줄: 이번 단계 (UserData.Quest[index]) 의 목표, 진행, 보상 보석. 목표를 채우면 보상 버튼이 나오고,
/// 받으면 다음 단계로 넘어간다. 카운터는 일일 QuestCount[index + 1001] (index 7 은 초 / 60 = 분),
/// 누적 QuestCount[seq + 2000], 친구 보상 (index 100) 은 친구 수.
/// </summary>
public class UIQuestItem : MonoBehaviour {
	private const int QUEST_FRIEND = 100;
	private const int QUEST_PLAY_TIME = 7;

	public Text txtDesc;
	public Text txtCount;
	public Slider barCount;
	public Text txtReward;
	public Button btnReward;
	public GameObject imgComplete;

	private QuestData.Data data;

	private int Count {
		get {
			if (data.index == QUEST_FRIEND) {
				return FriendListPopup.Instance.Count;
			}
			if (data.type == QuestData.eType.Daily) {
				int count = UserData.Current.QuestCount[data.index + 1001];
				return data.index == QUEST_PLAY_TIME ? count / 60 : count;
			}
			return UserData.Current.QuestCount[data.seq + 2000];
		}
	}

	public void Init(QuestData.Data data) {
		this.data = data;
		gameObject.SetActive(true);
		Check();
	}

	public void Check() {
		int level = UserData.Current.Quest[data.index];
		bool complete = level >= data.goals.Length;
		// 다 끝난 퀘스트는 마지막 단계를 보여 준다.
		int step = complete ? data.goals.Length - 1 : level;
		int goal = data.goals[step];
		int count = Count;

		txtDesc.text = GoogleDocsLocalization.Instance.Format(data.desc, goal);
		txtCount.text = string.Format("{0:N0}/{1:N0}", Mathf.Min(count, goal), goal);
		barCount.maxValue = goal;
		barCount.value = Mathf.Min(count, goal);
		txtReward.text = data.rewards[step].ToString("N0");

		btnReward.gameObject.SetActive(!complete && count >= goal);
		imgComplete.SetActive(complete);
	}

	public void OnBtnReward() {
		int level = UserData.Current.Quest[data.index];
		if (level >= data.goals.Length || Count < data.goals[level]) {
			return;
		}

		int reward = data.rewards[level];
		UserData.Current.Quest[data.index] = level + 1;
		UserData.Current.Gem += reward;

		SoundManager.Instance.Play("button");
		RewardPopup.Instance.Show(StorePopup.Instance.texGems[(int)DataManager.EInAppID.GEM_25], GoogleDocsLocalization.Instance.Format("message_reward_gem", reward), false);

		Check();
		HUDPanel.Instance.CheckQuest();
	}
}
