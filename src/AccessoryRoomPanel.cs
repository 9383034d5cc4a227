/*
 * Runs the wardrobe screen. A tab sets Type, the scroller asks this panel for that type's cell
 * count and views, and each cell's click calls Select on the shared Instance. Select buys an
 * unowned item with gems, then equips it, dresses the rabbit face, tells the server and redraws
 * visible cells. Cells read Instance.Type in Init, so Type must change before ReloadData.
 */
using UnityEngine;
using UnityEngine.UI;

using EnhancedUI.EnhancedScroller;

/// <summary>
/// 토끼 꾸미기 옷장. 탭 (tmMenu) 으로 꾸미기 그룹을 고르고, 스크롤 목록에서 가진 것은 입히고 없는 것은 보석으로 산다.
/// 입히면 UserData.Accessory 에 저장하고 서버에 알린다 (UserController.AccessoryChange).
/// </summary>
public class AccessoryRoomPanel : MonoBehaviour, IEnhancedScrollerDelegate {
	public static AccessoryRoomPanel Instance { get; private set; }

	public Transform tmMenu;
	public EnhancedScroller scroller;
	public GameObject imgHandGlass;
	public Item cell;

	public AccessoryData.eType Type { get; private set; }

	private void Awake() {
		Instance = this;
		Type = AccessoryData.eType.Glasses;
		imgHandGlass.SetActive(false);
		// The scroller then pulls cell counts and views from this panel.
		scroller.Delegate = this;
	}

	/// <summary> type: AccessoryData.eType (0 안경, 1 모자, 2 목, 3 토끼) </summary>
	public void OnBtnTab(int type) {
		SoundManager.Instance.Play("button");
		Type = (AccessoryData.eType)type;
		// Rebuilds every cell for the new Type and scrolls back to the start.
		scroller.ReloadData(0);
	}

	private void Select(AccessoryData.Data data) {
		int group = (int)data.type;
		imgHandGlass.SetActive(false);

		// Only unowned items are charged: with 50 gems and a price of 80, the message shows and
		// nothing is equipped.
		if (!UserData.Current.HaveAccessory[group][data.index]) {
			if (UserData.Current.Gem < data.price) {
				MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_gem"));
				return;
			}
			UserData.Current.Gem -= data.price;
			UserData.Current.HaveAccessory[group][data.index] = true;

			// Owning a new item can change boosters, so they are recalculated before both panels
			// redraw.
			UserData.Current.CalculateBooster();
			FieldPanel.Instance.RefreshBooster();
			MatePanel.Instance.RefreshFever();
		}

		UserData.Current.Accessory[group] = data.index;
		RabbitFace.Current.SetAccessory(data);
		UserController.AccessoryChange(new pAccessoryChange(group, data.index), null);
		SoundManager.Instance.Play("button");

		// The previously equipped cell must lose its mark and the bought one its price.
		scroller.RefreshActiveCellViews();
	}

	#region EnhancedScroller Handlers
	public int GetNumberOfCells(EnhancedScroller scroller) {
		return DataManager.Accessory.Count(Type);
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
		return 120f;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
		// Reuses a pooled copy of the cell prefab, so Init must rebind all of it.
		var item = scroller.GetCellView(cell) as Item;
		item.Init(dataIndex);
		return item;
	}
	#endregion

	/// <summary>
	/// 옷장 목록의 꾸미기 한 칸: 그림, 값 (가진 것은 숨김), 입고 있는 표시.
	/// </summary>
	public class Item : EnhancedScrollerCellView {
		public Image imgItem;
		public Text txtPrice;
		public GameObject imgEquipped;

		private AccessoryData.Data data;

		/// <summary>
		/// index is the position within the current Type's list.
		/// </summary>
		public override void Init(int index) {
			data = DataManager.Accessory.GetData(Instance.Type, index);
			imgItem.sprite = data.image;
			RefreshCellView();
		}

		public override void RefreshCellView() {
			int group = (int)data.type;
			txtPrice.gameObject.SetActive(!UserData.Current.HaveAccessory[group][data.index]);
			txtPrice.text = data.price.ToString("N0");
			imgEquipped.SetActive(UserData.Current.Accessory[group] == data.index);
		}

		public void OnBtnClicked() {
			Instance.Select(data);
		}
	}
}
