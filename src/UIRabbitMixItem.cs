using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One owned mate in the mix list; a tap puts it into a mix slot or takes it out again.
/// </summary>
public class UIRabbitMixItem : MonoBehaviour
{
	public Image imgRabbit;
	public Text txtCount;
	public GameObject imgSelected;

	// RabbitShopPopup prices mixes of 1..3 star mates only: the top star can't be mixed further.
	private const int MAX_MIX_STAR = 3;

	private MateData.Data data;
	private bool selected;

	public void Init(MateData.Data data)
	{
		this.data = data;

		imgRabbit.sprite = data.image;
	}

	/// <summary>
	/// Called whenever the slots are emptied, so the item starts unselected.
	/// </summary>
	public void Check()
	{
		int count = UserData.Current.Mate[data.index];

		selected = false;
		imgSelected.SetActive(false);
		imgRabbit.color = count > 0 ? Color.white : Color.black;
		txtCount.text = count.ToString("N0");
	}

	public void OnBtnClick()
	{
		if (!selected && (UserData.Current.Mate[data.index] <= 0 || data.star > MAX_MIX_STAR))
			return;

		SoundManager.Instance.Play("button");

		// MixSelect answers false both when the mate is taken out and when it is refused.
		selected = RabbitShopPopup.Instance.MixSelect(data);
		imgSelected.SetActive(selected);
	}
}
