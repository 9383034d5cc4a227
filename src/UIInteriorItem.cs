using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 인테리어 한 칸 (RoomInteriorPanel). UIRoomItem.Current 방에 이 인테리어가 있는지 (HaveInterior[room][index]) 보여 주고,
/// 없으면 코인으로 산다. 가진 인테리어의 value 합이 그 방의 아기 판매 배율에 더해진다.
/// </summary>
public class UIInteriorItem : MonoBehaviour {
	public Image imgInterior;
	public Text txtName;
	public Text txtPrice;
	public GameObject imgOwned;

	private InteriorData.Data data;

	public void Init(InteriorData.Data data) {
		this.data = data;
		imgInterior.sprite = data.image;
		txtName.text = data.name;
		txtPrice.text = data.price.ToString("N0");
	}

	public void Check() {
		int room = UIRoomItem.Current.Index;
		bool owned = UserData.Current.HaveInterior[room][data.index];
		imgOwned.SetActive(owned);
		txtPrice.gameObject.SetActive(!owned);
		RoomInteriorPanel.Instance.txtBooster.text = RoomPanel.Instance.Booster(room).ToString("P0");
	}

	public void OnBtnBuy() {
		int room = UIRoomItem.Current.Index;
		if (UserData.Current.HaveInterior[room][data.index]) {
			return;
		}
		if (UserData.Current.Coin < data.price) {
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"));
			return;
		}

		UserData.Current.Coin -= data.price;
		UserData.Current.HaveInterior[room][data.index] = true;
		SoundManager.Instance.Play("button");
		Check();
	}
}
