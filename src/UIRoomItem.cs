using UnityEngine;
using UnityEngine.UI;

using EnhancedUI.EnhancedScroller;

/// <summary>
/// 동굴 방 한 칸 (RoomPanel 의 스크롤 셀). 방에 사는 짝 토끼 (CaveMate) 와 태어난 아기 수 (CaveBabies) 를 보여 주고,
/// 아기 팔기, 데이트 (MatePopup), 인테리어/토끼 고르기 (RoomInteriorPanel, RabbitPopup) 를 연다.
/// </summary>
public class UIRoomItem : EnhancedScrollerCellView {
	/// <summary> 인테리어/토끼 고르기 창을 마지막으로 연 방 </summary>
	public static UIRoomItem Current { get; private set; }

	public int Index { get; private set; }

	/// <summary> 데이트 상대 프로필: 서버 짝 목록 (mate/list) 의 다른 사용자, 목록이 비면 방에 사는 짝 토끼 </summary>
	public ProfileData Profile { get; private set; }

	public Text txtRoom;
	public Image imgRabbit;
	public Text txtName;
	public Text txtBabies;
	public GameObject imgSelected;
	public Transform tmBabies;

	private int babies;

	public override void Init(int room) {
		Index = room;
		babies = UserData.Current.CaveBabies[room];

		txtRoom.text = GoogleDocsLocalization.Instance.Format("room_number", room + 1);
		txtBabies.text = babies.ToString("N0");
		imgSelected.SetActive(Current == this && RoomInteriorPanel.Instance.gameObject.activeSelf);

		int mate = UserData.Current.CaveMate[room];
		imgRabbit.gameObject.SetActive(mate != -1);
		if (mate != -1) {
			MateData.Data data = DataManager.Mate.GetData(mate);
			imgRabbit.sprite = data.image;
			txtName.text = data.name;
			Profile = new ProfileData { Name = data.name, Email = string.Empty, ID = data.index.ToString() };
		} else {
			txtName.text = string.Empty;
			Profile = null;
		}
		RoomPanel.Instance.MateCount = UserData.Current.Cave - RoomPanel.Instance.EmptyRoomCount;
	}

	public override void RefreshCellView() {
		Init(Index);
	}

	/// <summary>
	/// 아기 하나가 태어났다. RoomPanel.AddBaby/AddBabyRoom 은 저장한 뒤 부르고 (보여 주기만),
	/// 데이트 성공 (MatePopup) 은 아직 저장되지 않은 아기라 RoomPanel 에 저장을 맡긴다.
	/// </summary>
	public void AddBaby() {
		if (UserData.Current.CaveBabies[Index] == babies) {
			RoomPanel.Instance.AddBabyRoom(Index);
			// 보이는 방이면 RoomPanel 이 이 함수를 다시 불러 이미 보여 줬다.
			if (UserData.Current.CaveBabies[Index] == babies) {
				return;
			}
		}

		babies = UserData.Current.CaveBabies[Index];
		txtBabies.text = babies.ToString("N0");

		GameObject baby = Instantiate(RoomPanel.Instance.prefabBaby, tmBabies);
		baby.SetActive(true);
		Destroy(baby, 1.0f);
	}

	/// <summary> index: eInteriorPopup (0 인테리어, 1 토끼) </summary>
	public void OnBtnInterior(int index) {
		Select();
		RoomInteriorPanel.Instance.Show(index);
	}

	/// <summary> 짝 토끼 고르기 창 (RabbitPopup) </summary>
	public void OnBtnRabbit() {
		Select();
		RabbitPopup.Instance.Show();
	}

	private void Select() {
		if (Current != null && Current != this) {
			Current.imgSelected.SetActive(false);
		}
		Current = this;
		imgSelected.SetActive(true);
	}

	public void CloseInterior() {
		RoomInteriorPanel.Instance.Hide();
		imgSelected.SetActive(false);
		Init(Index);
	}

	public void OnBtnDate() {
		if (Profile == null) {
			OnBtnInterior((int)eInteriorPopup.Rabbit);
			return;
		}
		MateController.List(new pMateList(), (res) => {
			var users = ((pMateList)res).Users;
			if (users != null && users.Count > 0) {
				UserInfo user = users[Random.Range(0, users.Count)];
				Profile = new ProfileData { Name = user.Name, Email = user.Email, ID = user.UserID, info = user };
			}
			MatePopup.Instance.Show(this);
		});
	}

	/// <summary>
	/// 아기를 모두 판다 (RoomPanel.SellRabbits): 아기 수 x 짝 토끼 income x (1 + 가진 인테리어 value 합), 내림.
	/// </summary>
	public void OnBtnSell() {
		int rabbits = UserData.Current.CaveBabies[Index];
		if (UserData.Current.CaveMate[Index] == -1 || rabbits <= 0) {
			return;
		}

		int coin = RoomPanel.Instance.SellRabbits(Index, rabbits);

		SoundManager.Instance.Play("sell_rabbit");
		UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Format("message_reward_coin", coin));
		Init(Index);
	}
}
