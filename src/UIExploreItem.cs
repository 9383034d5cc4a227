using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One explore item: after an ad it raises the explore rate of the farthest planet reached, then cools down for
/// COOLTIME seconds (UserData.ExploreItemTime keeps when it was last used).
/// </summary>
public class UIExploreItem : MonoBehaviour
{
	private const long COOLTIME = 60 * 60;
	private const float RATE = 0.01f;

	public Image imgItem;
	public Text txtName;
	public Text txtTime;
	public Button button;

	private int index;

	public void Init(int index)
	{
		this.index = index;

		Sprite[] sprites = ExploreItemPopup.Instance.texItems;
		if (index < sprites.Length)
			imgItem.sprite = sprites[index];
		txtName.text = GoogleDocsLocalization.Instance.Get(string.Format("explore_item_{0:00}", index));
	}

	private long Remain
	{
		get { return UserData.Current.ExploreItemTime[index] + COOLTIME - TimeManager.CurrentTime; }
	}

	private void Update()
	{
		long remain = Remain;

		button.interactable = remain <= 0;
		txtTime.text = remain > 0 ? TimeManager.ToString(remain, TimeManager.TimeFormat.HMS) : GoogleDocsLocalization.Instance.Get("watch_ad");
	}

	public void OnBtnUse()
	{
		if (Remain > 0)
			return;

		SoundManager.Instance.Play("button");

		AdsManager.Instance.Show(() => {
			UserData.Current.ExploreItemTime[index] = TimeManager.CurrentTime;

			// Item n adds n+1 percent, up to fully explored.
			int planet = UserData.Current.PlanetCount - 1;
			float rate = Mathf.Min(1f, UserData.Current.PlanetExploreRate[planet] + RATE * (index + 1));
			UserData.Current.PlanetExploreRate[planet] = rate;
			UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Format("message_explore", DataManager.Planet.GetData(planet).name, rate.ToString("P0")));
		});
	}
}
