/*
 * Offers the 999-gem in-app product. Show fills in the store price, and OK starts the purchase;
 * the reward popup, the HUD update and closing happen only in the purchase callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using SoldeFen;

public class EventPopup : BasePopup
{
	private const string ID_GEM_999 = "rabbitplanet_gem_999";

	public Text txtPrice;

	public static EventPopup Instance
	{
		get;
		private set;
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public void Show()
	{
		// The price text is set before the popup opens.
		txtPrice.text = InAppPurchaseManager.Instance.GetProductPrice(ID_GEM_999);
		base.Show();
	}

	public override void OnBtnOK()
	{
		InAppPurchaseManager.Instance.Buy(ID_GEM_999, delegate
		{
			RewardPopup.Instance.Show(StorePopup.Instance.texGems[(int)DataManager.EInAppID.GEM_999], GoogleDocsLocalization.Instance.Format("bought_gem", 999), false);
			// The tutorial flag marks the 999-gem offer as taken, alongside hiding its HUD button.
			UserData.Current.Tutorials[UserData.TUTORIAL_GEM999] = true;
			HUDPanel.Instance.btnGem999.SetActive(false);
			// The popup closes only once the purchase callback runs.
			base.OnBtnOK();
		});
	}
}
