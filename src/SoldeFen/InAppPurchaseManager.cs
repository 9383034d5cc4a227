/*
 * Handles in-app purchases through Unity IAP. Awake registers four non-consumable accessory
 * products and seven consumable gem packs, with IDs built from the format strings, and starts
 * initialization with this object as listener. Price lookup and Buy only work once OnInitialized
 * has stored the controller. Accessory receipts, found at initialization or by Restore, unlock
 * accessories in the player data and refresh the panels. ProcessPurchase adds gems parsed from the
 * product ID and runs the one callback stored by the last Buy.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace SoldeFen {
public class InAppPurchaseManager : MonoBehaviour, IStoreListener {
	/// <summary>
	/// Example: 150 becomes "rabbitplanet_gem_150", and ProcessPurchase reads 150 back from that
	/// suffix.
	/// </summary>
	public const string FORMAT_GEM = "rabbitplanet_gem_{0:00}";
	public const string FORMAT_ITEM = "rabbitplanet_item_{0}";
	public const string IAP_GEM = "rabbitplanet_gem_";
	public const string IAP_ITEM = "rabbitplanet_item_";

	public static int[] GEMS = new int[]{ 25, 50, 150, 360, 1500, 5000, 999 };
	/// <summary>
	/// An item's index doubles as its accessory type; index 3 unlocks types 0 to 2 instead.
	/// </summary>
	public static string[] ITEMS = new string[]{ "hat", "glasses", "tie", "costume" };

	public static InAppPurchaseManager Instance{ get; private set; }

	IStoreController controller;
	IExtensionProvider extensions;

	/// <summary>
	/// Holds only one callback, so each Buy replaces the one before it.
	/// </summary>
	System.Action OnPurchase;

	void Awake()
	{
		Instance = this;

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		for(int i=0;i<ITEMS.Length;i++)builder.AddProduct (string.Format(FORMAT_ITEM,ITEMS[i]),ProductType.NonConsumable);
		for (int i=0; i<GEMS.Length; i++)builder.AddProduct (string.Format(FORMAT_GEM,GEMS[i]),ProductType.Consumable);
		UnityPurchasing.Initialize(this, builder);
	}

	public bool IsInitialized()
	{
		return controller != null && extensions != null;
	}

	public string GetProductPrice(string id)
	{
		// Returns an empty string before initialization and for an unknown ID.
		if (!IsInitialized())return string.Empty;
		Product product = controller.products.WithID(id);
		if (product == null)return string.Empty;
		else return product.metadata.localizedPriceString;
	}

	public void Restore()
	{
		if (!IsInitialized()) {
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_network_unreachable"));
			return;
		}

		// Restore goes through the Apple extension only.
		extensions.GetExtension <IAppleExtensions>().RestoreTransactions((result) => {
			if(result)
			{
				for(int i=0;i<ITEMS.Length;i++)
				{
					if(controller.products.WithID(string.Format(FORMAT_ITEM,ITEMS[i])).hasReceipt)
					{
						// The inner while leaves i at 3, so the outer loop ends right after this
						// branch.
						if(i==3)
						{
							i=0;
							while(i<3)
							{
								var datas=DataManager.Accessory.GetList((AccessoryData.eType)i);
								for( int k=0;k<datas.Count;k++)
								{
									UserData.Current.HaveAccessory[i][k]=true;
								}
								++i;
							}
						}
						else
						{
							var datas=DataManager.Accessory.GetList((AccessoryData.eType)i);
							for( int k=0;k<datas.Count;k++)
							{
								UserData.Current.HaveAccessory[i][k]=true;
							}

						}
					}
				}
				UserData.Current.CalculateBooster();
				FieldPanel.Instance.RefreshBooster();
				MatePanel.Instance.RefreshFever();
				AccessoryRoomPanel.Instance.scroller.ReloadData(0);
				MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_restored"));
			}
			else
			{
				
			}
		});
	}

	public void Buy(string productId,System.Action onPurchase = null)
	{
		// The callback is kept even when no purchase starts, so a later completed purchase can run
		// it.
		this.OnPurchase = onPurchase;
		if (IsInitialized()) {
			Product product = controller.products.WithID(productId);
			if (product != null && product.availableToPurchase) {
				Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
				controller.InitiatePurchase (productId);
			} else {
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		} else {
			Debug.Log ("BuyProductID FAIL. Not initialized.");
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
	{
		Debug.Log ("Unity IAP : Initialized");
		this.controller = controller;
		this.extensions = extensions;
		if (IsInitialized()) {
			for(int i=0;i<ITEMS.Length;i++)
			{
				// Runs the same receipt scan as Restore, so owned accessories come back at every
				// launch.
				if(controller.products.WithID(string.Format(FORMAT_ITEM,ITEMS[i])).hasReceipt)
				{
					if(i==3)
					{
						i=0;
						while(i<3)
						{
							var datas=DataManager.Accessory.GetList((AccessoryData.eType)i);
							for( int k=0;k<datas.Count;k++)
							{
								UserData.Current.HaveAccessory[i][k]=true;
							}
							++i;
						}
					}
					else
					{
						var datas=DataManager.Accessory.GetList((AccessoryData.eType)i);
						for( int k=0;k<datas.Count;k++)
						{
							UserData.Current.HaveAccessory[i][k]=true;
						}
						
					}
				}
			}
			UserData.Current.CalculateBooster();
			FieldPanel.Instance.RefreshBooster();
			MatePanel.Instance.RefreshFever();
			AccessoryRoomPanel.Instance.scroller.ReloadData(0);
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogFormat ("Unity IAP : Initialize Failed {0}",error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Product product = e.purchasedProduct;
		// IDs are matched by substring; an ID matching neither prefix is left Pending, which keeps
		// the store transaction open.
		if (product.definition.id.Contains (IAP_ITEM)) {
			//item
			if(OnPurchase !=null)
			{
				// An item purchase grants nothing here; any unlock comes from the callback.
				OnPurchase();
				OnPurchase = null;
			}

			Fabric.Answers.Answers.LogPurchase (
				product.metadata.localizedPrice,
				product.metadata.isoCurrencyCode,
				true,
				product.metadata.localizedTitle,
				product.definition.type.ToString(),
				product.definition.storeSpecificId,
				null
			);

			return PurchaseProcessingResult.Complete;
		} else if (product.definition.id.Contains (IAP_GEM)) {
			//gem
			string value = product.definition.id.Replace(IAP_GEM,string.Empty);
			int gem = int.Parse(value);
			UserData.Current.Gem += gem;
				
			// Gems are added before the callback runs, so the callback sees the new total.
			if(OnPurchase !=null)
			{
				OnPurchase();
				OnPurchase = null;
			}

			Fabric.Answers.Answers.LogPurchase (
				product.metadata.localizedPrice,
				product.metadata.isoCurrencyCode,
				true,
				product.metadata.localizedTitle,
				product.definition.type.ToString(),
				product.definition.storeSpecificId,
				null
			);

			return PurchaseProcessingResult.Complete;
		} else {

		}

		return PurchaseProcessingResult.Pending;
	}

	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
        
	}
}
}
