/*
 * Store list cell. Init looks up its StoreData entry from the popup's current tab and row index,
 * then sets the label, sprites and price text. It registers OnTimer with TimeManager for item rows
 * and for ad gem rows after the first. OnTimer keeps the button state and countdown text current:
 * a 300-unit cooldown for ad rewards, booster and bar timers for items, and an ownership check for
 * special packs. OnBtnBuy dispatches on the entry's type and currency.
 */
using UnityEngine;
using UnityEngine.UI;

using EnhancedUI.EnhancedScroller;

using SoldeFen;

public class UIStoreItem : EnhancedScrollerCellView {
	public int Index { get; private set; }

	public Image imgItem;
	public Text txtCount;
	public Image imgPrice;
	public Text txtPrice;
	public GameObject imgSale;
	public Button button;

	private StoreData.Data data;

	public override void Init(int index) {
		// Removing first keeps a recycled cell from registering OnTimer twice; it is added again
		// below only where a countdown applies.
		TimeManager.Instance.RemoveTimerHandler(OnTimer);
		Index = index;
		data = DataManager.Store.GetData(StorePopup.Instance.Type, index);
		switch (StorePopup.Instance.Type) {
			case StoreData.eType.Gem:
				// {0:00} pads to two digits, so seq 3 gives the key shop_item_gem_03.
				txtCount.text = GoogleDocsLocalization.Instance.Get(string.Format("shop_item_gem_{0:00}", data.seq));
				break;
			case StoreData.eType.Item:
				txtCount.text = GoogleDocsLocalization.Instance.Get(string.Format("shop_item_item_{0:00}", data.value));
				TimeManager.Instance.AddTimerHandler(OnTimer);
				break;
			case StoreData.eType.Special:
				txtCount.text = GoogleDocsLocalization.Instance.Get(string.Format("shop_item_special_{0:00}", data.seq));
				break;
		}
		// This switch keys on the entry's own type, while the one above keys on the popup's tab.
		switch (data.type) {
			case StoreData.eType.Gem:
				imgPrice.gameObject.SetActive(true);
				imgItem.sprite = StorePopup.Instance.texGems[data.seq];
				imgPrice.sprite = StorePopup.Instance.texCurrency[(int)data.currency];
				txtPrice.text = InAppPurchaseManager.Instance.GetProductPrice(string.Format("rabbitplanet_gem_{0:00}", data.value));
				// The first ad row opens the free charger instead of an ad, so it shows a fixed
				// label and needs no cooldown timer.
				if (data.currency == StoreData.eType.Ads) {
					if (Index == 0) {
						txtPrice.text = GoogleDocsLocalization.Instance.Get("popup_rabbit_new_go");
					} else {
						TimeManager.Instance.AddTimerHandler(OnTimer);
					}
				}
				break;
			case StoreData.eType.Item:
				// Item rows hide the currency icon and show a plain buy label.
				imgPrice.gameObject.SetActive(false);
				imgItem.sprite = StorePopup.Instance.texItems[data.value];
				imgPrice.sprite = StorePopup.Instance.texCurrency[(int)data.currency];
				txtPrice.text = GoogleDocsLocalization.Instance.Get("buy");
				break;
			case StoreData.eType.Special:
				imgPrice.gameObject.SetActive(true);
				imgItem.sprite = StorePopup.Instance.texSpecial[data.seq];
				imgPrice.sprite = StorePopup.Instance.texCurrency[(int)data.currency];
				// ITEMS maps data.value to the product name used in the store id.
				txtPrice.text = InAppPurchaseManager.Instance.GetProductPrice(string.Format("rabbitplanet_item_{0}", InAppPurchaseManager.ITEMS[data.value]));
				break;
		}
		imgSale.SetActive(data.sale > 0);
		button.interactable = true;

		// One immediate call sets the countdown and button state without waiting for the first
		// tick, and may override the interactable flag set just above.
		OnTimer(TimeManager.CurrentTime);
	}

	// IAP
	public void OnBtnBuy() {
		SoundManager.Instance.Play("button");
		switch (data.type) {
			case StoreData.eType.Gem:
				switch (data.currency) {
					case StoreData.eType.Money:
						InAppPurchaseManager.Instance.Buy(string.Format("rabbitplanet_gem_{0:00}", data.count), () => {
							RewardPopup.Instance.Show(StorePopup.Instance.texGems[Index], GoogleDocsLocalization.Instance.Format("bought_gem", data.count), false);
						});
						break;
					case StoreData.eType.Ads:
						if (Index == 0) {
							FreeChargerPopup.Instance.Show();
						} else {
							// Disabled before the ad plays so it cannot be pressed twice; the
							// callback credits the gems, stamps ExploreItemTime[data.value] with
							// the current time and OnTimer then starts the cooldown.
							button.interactable = false;
							AdsManager.Instance.Show(() => {
								UserData.Current.Gem += data.count;
								RewardPopup.Instance.Show(StorePopup.Instance.texGems[(int)DataManager.EInAppID.GEM_5000], GoogleDocsLocalization.Instance.Format("message_reward_gem", data.count), false);
								UserData.Current.ExploreItemTime[data.value] = TimeManager.CurrentTime;
								OnTimer(TimeManager.CurrentTime);
							});
						}
						break;
				}
				break;
			case StoreData.eType.Item:
				UseItemPopup.Instance.Show((UseItemPopup.eType)data.value);
				break;
			case StoreData.eType.Special:
				// Kept as a local so the purchase callback grants this row's pack even if the cell
				// is re-initialised for another row before the purchase completes.
				int type = data.value;
				InAppPurchaseManager.Instance.Buy(string.Format("rabbitplanet_item_{0}", InAppPurchaseManager.ITEMS[type]), () => {
					// Value 3 grants every entry of accessory types 0, 1 and 2 and reloads the
					// whole store list; any other value grants one type and rechecks only this
					// row.
					if (type == 3) {
						for (int i = 0; i < 3; ++i) {
							var list = DataManager.Accessory.GetList((AccessoryData.eType)i);
							for (int j = 0; j < list.Count; ++j) {
								UserData.Current.HaveAccessory[i][j] = true;
							}
						}
						StorePopup.Instance.scroller.ReloadData();
					} else {
						var list = DataManager.Accessory.GetList((AccessoryData.eType)type);
						for (int j = 0; j < list.Count; ++j) {
							UserData.Current.HaveAccessory[type][j] = true;
						}
						CheckCostume();
					}

					// Owned accessories feed the boosters, so boosters and the panels that show
					// them are refreshed after the grant.
					UserData.Current.CalculateBooster();
					FieldPanel.Instance.RefreshBooster();
					MatePanel.Instance.RefreshFever();
					AccessoryRoomPanel.Instance.scroller.ReloadData();
					MessagePopup.Show(GoogleDocsLocalization.Instance.Get("bought"));
					button.interactable = false;
				});
				break;
		}
	}

	/// <summary>
	/// Leaves the button enabled only for a special row whose accessories are not all owned; owning
	/// all but one of type 1 keeps that row enabled. For non-special rows it disables the button.
	/// </summary>
	private void CheckCostume() {
		bool check = false;
		if (data.type == StoreData.eType.Special) {
			int type = data.value;

			if (type == 3) {
				// 모두 구매
				for (int i = 0; i < 3; ++i) {
					int count = DataManager.Accessory.GetList((AccessoryData.eType)i).Count;
					for (int j = 0; j < count; ++j) {
						if (UserData.Current.HaveAccessory[i][j] == false) {
							check = true;
							// Setting i to 3 also ends the outer loop once a missing accessory is
							// found.
							i = 3;
							break;
						}
					}
				}
			} else {
				int count = DataManager.Accessory.GetList((AccessoryData.eType)type).Count;
				for (int i = 0; i < count; ++i) {
					if (UserData.Current.HaveAccessory[type][i] == false) {
						check = true;
						break;
					}
				}
			}
		}
		button.interactable = check;
	}

	/// <summary>
	/// Called on each TimeManager tick and directly from Init and the ad callback; time is compared
	/// against stored times in the same units.
	/// </summary>
	private void OnTimer(long time) {
		if (data != null) {
			if (data.currency == StoreData.eType.Ads && data.type == StoreData.eType.Gem) {
				// The ad becomes available 300 units after the last watch: last watch at 1000 and
				// time 1200 shows 100 remaining, at 1300 it is enabled.
				if (UserData.Current.ExploreItemTime[data.value] + 300 <= time) {
					txtPrice.text = GoogleDocsLocalization.Instance.Get("watch_ad");
					button.interactable = true;
				} else {
					txtPrice.text = TimeManager.ToString((UserData.Current.ExploreItemTime[data.value] + 300) - time, TimeManager.TimeFormat.MS);
					button.interactable = false;
				}
			} else if (data.type == StoreData.eType.Item) {
				switch ((UseItemPopup.eType)data.value) {
					case UseItemPopup.eType.RabbitDouble:
						// The double booster can be bought again only when its remaining time has
						// reached zero; until then the remaining time is shown.
						button.interactable = UserData.Current.RabbitBoosterTime <= 0f;
						if (button.interactable) {
							txtPrice.text = GoogleDocsLocalization.Instance.Get("buy");
						} else {
							txtPrice.text = TimeManager.ToString(UserData.Current.RabbitBoosterTime, TimeManager.TimeFormat.MS);
						}
						break;
					case UseItemPopup.eType.RabbitTouch:
						// Touch and fever items are enabled only once their panel bars have
						// emptied.
						button.interactable = FieldPanel.Instance.barTouchTime.value <= 0f;
						break;
					case UseItemPopup.eType.MateFever:
						button.interactable = MatePanel.Instance.barTouchTime.value <= 0f;
						break;
					case UseItemPopup.eType.RemoveWolf:
						// A RemoveWolfTime of -1 keeps the button disabled with the
						// shop_item_wolf_value_1 label; otherwise it is enabled once that time
						// lies in the past, and the remaining time is shown until then.
						button.interactable = UserData.Current.RemoveWolfTime != -1 && UserData.Current.RemoveWolfTime - TimeManager.CurrentTime < 0;
						if (button.interactable) {
							txtPrice.text = GoogleDocsLocalization.Instance.Get("buy");
						} else {
							if (UserData.Current.RemoveWolfTime == -1) {
								txtPrice.text = GoogleDocsLocalization.Instance.Get("shop_item_wolf_value_1");
							} else {
								txtPrice.text = TimeManager.ToString(UserData.Current.RemoveWolfTime - TimeManager.CurrentTime, TimeManager.TimeFormat.HMS);
							}
						}
						break;
				}
			} else if (data.type == StoreData.eType.Special) {
				CheckCostume();
			}
		} else {
			// Without store data the button is simply enabled.
			button.interactable = true;
		}
	}
}
