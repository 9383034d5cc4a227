using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One collection set: its mates (silhouettes until owned) and a gem reward that can be claimed once, when every mate
/// of the set is owned. UserData.Collection[index] records the claim.
/// </summary>
public class UIRabbitCollectionItem : MonoBehaviour
{
	public Text txtName;
	public Image[] imgRabbits;
	public Text txtReward;
	public Button btnReward;
	public GameObject imgComplete;

	private CollectionData.Data data;
	private bool complete;

	public void Init(CollectionData.Data data)
	{
		this.data = data;

		txtName.text = data.name;
		txtReward.text = data.reward.ToString("N0");
		for (int i = 0; i < imgRabbits.Length; i++)
		{
			imgRabbits[i].gameObject.SetActive(i < data.mates.Length);
			if (i < data.mates.Length)
				imgRabbits[i].sprite = DataManager.Mate.GetData(data.mates[i]).image;
		}
	}

	public void Check()
	{
		complete = true;
		for (int i = 0; i < data.mates.Length; i++)
		{
			bool owned = UserData.Current.Mate[data.mates[i]] > 0;
			complete &= owned;
			if (i < imgRabbits.Length)
				imgRabbits[i].color = owned ? Color.white : Color.black;
		}

		bool claimed = UserData.Current.Collection[data.index];
		btnReward.interactable = complete && !claimed;
		imgComplete.SetActive(claimed);
	}

	public void OnBtnReward()
	{
		if (!complete || UserData.Current.Collection[data.index])
			return;

		SoundManager.Instance.Play("button");

		UserData.Current.Collection[data.index] = true;
		UserData.Current.Gem += data.reward;
		RewardPopup.Instance.Show(StorePopup.Instance.texGems[(int)DataManager.EInAppID.GEM_50], GoogleDocsLocalization.Instance.Format("message_reward_gem", data.reward), false);

		Check();
	}
}
