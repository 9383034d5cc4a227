using UnityEngine;
using UnityEngine.UI;

using EnhancedUI.EnhancedScroller;

/// <summary>
/// RoomPanel 목록 끝의 빈 방 칸: 코인으로 새 방을 산다 (RoomPanel.NewRoom). 값은 방 하나마다 ROOM_PRICE 씩 오른다.
/// </summary>
public class UIEmptyRoomItem : EnhancedScrollerCellView {
	private const int ROOM_PRICE = 1000;

	public static UIEmptyRoomItem Instance { get; private set; }

	public Text txtPrice;

	private int Price {
		get { return ROOM_PRICE * UserData.Current.Cave; }
	}

	private void Awake() {
		Instance = this;
	}

	private void Update() {
		txtPrice.text = Price.ToString("N0");
	}

	public void OnBtnBuy() {
		SoundManager.Instance.Play("button");

		// 방마다 인테리어 그룹이 있으므로 MAX_LEVEL 개까지만.
		if (UserData.Current.Cave >= UserData.MAX_LEVEL) {
			return;
		}
		if (UserData.Current.Coin < Price) {
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"));
			return;
		}

		UserData.Current.Coin -= Price;
		RoomPanel.Instance.NewRoom();
	}
}
