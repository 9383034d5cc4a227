using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mate in the room's rabbit picker. A tap moves an owned mate into the room of UIRoomItem.Current; the mate that
/// lived there leaves it, and the picked mate leaves its old room.
/// </summary>
public class UIRabbitItem : MonoBehaviour
{
	public Image imgRabbit;
	public Text txtName;
	public Text txtCount;
	public GameObject imgSelected;

	private MateData.Data data;

	public void Init(MateData.Data data)
	{
		this.data = data;

		imgRabbit.sprite = data.image;
		txtName.text = data.name;
	}

	public void Check()
	{
		int count = UserData.Current.Mate[data.index];

		imgRabbit.color = count > 0 ? Color.white : Color.black;
		txtCount.text = count.ToString("N0");
		imgSelected.SetActive(UIRoomItem.Current != null && UserData.Current.MateSlot[data.index] == UIRoomItem.Current.Index);
	}

	public void Deselect()
	{
		imgSelected.SetActive(false);
	}

	public void OnBtnClicked()
	{
		SoundManager.Instance.Play("button");

		if (UserData.Current.Mate[data.index] <= 0)
		{
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_rabbit_not_owned"));
			return;
		}

		int room = UIRoomItem.Current.Index;
		if (UserData.Current.MateSlot[data.index] == room)
			return;

		int prev = UserData.Current.CaveMate[room];
		if (prev != -1)
			UserData.Current.MateSlot[prev] = -1;

		int old = UserData.Current.MateSlot[data.index];
		if (old != -1)
			UserData.Current.CaveMate[old] = -1;

		UserData.Current.CaveMate[room] = data.index;
		UserData.Current.MateSlot[data.index] = room;

		// The other items of this list show the new selection.
		foreach (var item in transform.parent.GetComponentsInChildren<UIRabbitItem>())
			item.Check();

		RoomPanel.Instance.scroller.RefreshActiveCellViews();
	}
}
