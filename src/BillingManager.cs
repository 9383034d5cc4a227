/*
 * Handles in-app purchases when Platform is TStore. Start fills a table that maps item names to
 * store product ids and asks OneStoreIAP for purchase history. Purchase sends a payment request
 * for an item name, and a verified receipt returned through PurchaseComplete is mapped back to
 * item names that are passed to onPurchased subscribers. Price formats a known price or falls back
 * to a fixed text.
 */
using UnityEngine;
using System.Collections.Generic;

public class BillingManager : MonoBehaviour {

	bool init = false;
	AndroidJavaObject AndroidPlugin;

	public delegate void OnPurchased(string item);
	public event OnPurchased onPurchased;

	/// <summary>
	/// items maps each item name to its store product id; FindItem searches this table in the
	/// opposite direction.
	/// </summary>
	Dictionary<string, int> price = new Dictionary<string, int>();
	Dictionary<string, string> items = new Dictionary<string, string>();

    // 비키니 체크하는 인덱스
    int bikiniCheck;
    string[] bikiniId = new string[31];
    
    public static BillingManager Instance {
		get;
		private set;
	}

	void Awake() {
		Instance = this;
	}

	void Start() {
		if (AppData.Platform == AppData.ePlatform.TStore) {
			items.Add("rabbit_planet_gem_25", "0910077936");
			items.Add("rabbit_planet_gem_50", "0910077937");
			items.Add("rabbit_planet_gem_150", "0910077938");
			items.Add("rabbit_planet_gem_360", "0910077939");
			items.Add("rabbit_planet_gem_1500", "0910077940");
			items.Add("rabbit_planet_gem_5000", "0910077941");

			CallCommandRequest();
		}
	}

	/// <summary>
	/// On TStore the item must be one of the names added in Start, or the dictionary lookup throws;
	/// the localized text for the item name is passed along with the product id.
	/// </summary>
	public void Purchase(string item) {
		if (AppData.Platform == AppData.ePlatform.TStore) {
            CallPaymentRequest(items[item], GoogleDocsLocalization.Instance.Get(item));
        }
	}

	/// <summary>
	/// A known price is formatted after a backslash with group separators, so 1500 gives \1,500
	/// under a comma-separating culture; any item without an entry gets \1,000.
	/// </summary>
	public string Price(string item) {
		string ret = string.Empty;

		if (ret.Length == 0) {
			if (price.ContainsKey(item)) {
				ret = string.Format(@"\{0:N0}", price[item]);
			} else {
				ret = @"\1,000";
			}
		}
		return ret;
	}

    // T Store Billing
    private void CallPaymentRequest(string item, string name)
    {
        // The third argument joins UserDataManager.GetUniqueID() and the current TimeManager time
        // with an underscore; the unique id alone goes in the last argument.
        OneStoreIAP.Instance.RequestPaymenet(item, name, string.Format("{0}_{1}", UserDataManager.GetUniqueID(), TimeManager.CurrentTime.ToString()), UserDataManager.GetUniqueID());
    }

    // T Store Billing - Check List
    private void CallCommandRequest()
    {
        OneStoreIAP.Instance.RequestPurchaseHistory();
    }


    /// <summary>
    /// Parses the purchase-history reply as JSON. It expects result to hold a product list whose
    /// entries each carry status.code and id, and it maps the id to an item name for entries with
    /// the matching code.
    /// </summary>
    public void CommandComplete(string strParam)
    {
        Dictionary<string, object> param = MiniJson.Deserialize(strParam) as Dictionary<string, object>;

        if (param.ContainsKey("result"))
        {
            Dictionary<string, object> result = param["result"] as Dictionary<string, object>;

            List<object> productList = result["product"] as List<object>;

            foreach (object productObject in productList)
            {
                Dictionary<string, object> product = productObject as Dictionary<string, object>;
                Dictionary<string, object> status = product["status"] as Dictionary<string, object>;

                if (status["code"].ToString().Equals("PH00"))
                {
                    string productId = product["id"] as string;
                    string purchaseItem = FindItem(productId);
                }
            }
        }
    }

    /// <summary>
    /// Only a receipt with status 0 is processed. Each product id is mapped back to an item name,
    /// and an id missing from items gives an empty name that raises no event.
    /// </summary>
    public void PurchaseComplete(IapVerifyReceipt.VerifyReceipt receipt)
    {
        if (receipt.status == 0)
        {
            foreach (IapVerifyReceipt.Product product in receipt.product)
            {
                string productId = product.product_id;
                string purchaseItem = FindItem(productId);

                if (onPurchased != null && purchaseItem.Length > 0)
                {
                    onPurchased(purchaseItem);
                }
            }
        }
    }

    /// <summary>
    /// Linear scan that returns the first name whose product id matches, or an empty string when
    /// none does.
    /// </summary>
    private string FindItem(string productId)
    {
        foreach (string key in items.Keys)
        {
            if (items[key].Equals(productId))
            {
                return key;
            }
        }
        return string.Empty;
    }

}
