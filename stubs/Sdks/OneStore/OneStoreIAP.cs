// Plain stand-in of the One Store (T store) IAP v16 Unity glue: requests are recorded and never paid; no receipt is ever delivered.
using System.Collections.Generic;

public class OneStoreIAP {
	public static OneStoreIAP Instance { get; } = new OneStoreIAP();

	public void RequestPaymenet(string productCode, string productName, string tid, string bpInfo) {
		SdkRecords.Store.Add("OneStore purchase refused " + productCode);
	}

	public void RequestPurchaseHistory() { }
}

public class IapVerifyReceipt {
	public class VerifyReceipt {
		public int status;
		public List<Product> product = new List<Product>();
	}

	public class Product {
		public string product_id;
	}
}
