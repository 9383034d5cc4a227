using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 식료품 한 줄. 음식은 코인으로 사서 접시에 올리고 (토끼를 만지면 먹는다), 비누는 코인으로 사서
/// 바로 씻기고 (UserData.Dirty 가 value 만큼 깨끗해진다), 주스는 만들어 둔 병을 마셔 에너지를 채운다.
/// </summary>
public class UIGroceryItem : MonoBehaviour {
	public Image imgItem;
	public Text txtName;
	public Text txtPrice;

	private GroceryData.Data data;

	public void Init(GroceryData.Data data) {
		this.data = data;
		imgItem.sprite = data.image;
		txtName.text = data.name;
		Refresh();
	}

	public void OnBtnClicked() {
		SoundManager.Instance.Play("button");

		switch (data.type) {
			case GroceryData.eType.Food:
				// 접시에 음식이 남아 있으면 다 먹을 때까지 새로 올릴 수 없다.
				if (!FoodPlatePanel.Instance.IsEmpty) {
					MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_item_in_use"));
					return;
				}
				if (!Pay()) {
					return;
				}
				FoodPlatePanel.Instance.Type = data.index;
				FoodPlatePanel.Instance.Show();
				GroceryPanel.Instance.Hide();
				break;
			case GroceryData.eType.Soap:
				if (!Pay()) {
					return;
				}
				UserData.Current.Dirty = Mathf.Min(1.0f, UserData.Current.Dirty + data.value);
				UIBubble.Instance.Play(null);
				GroceryPanel.Instance.Hide();
				break;
			case GroceryData.eType.Juice:
				if (UserData.Current.Juice[data.index] <= 0) {
					MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_carrot"));
					return;
				}
				UIJuiceItem.Drink(data);
				break;
		}
		Refresh();
	}

	private bool Pay() {
		if (UserData.Current.Coin < data.price) {
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"));
			return false;
		}
		UserData.Current.Coin -= data.price;
		return true;
	}

	/// <summary> 주스는 가진 병 수, 나머지는 값. </summary>
	private void Refresh() {
		if (data.type == GroceryData.eType.Juice) {
			txtPrice.text = string.Format("x{0:N0}", UserData.Current.Juice[data.index]);
		} else {
			txtPrice.text = data.price.ToString("N0");
		}
	}
}
