// Plain stand-in of Unity IAP (UnityEngine.Purchasing): initializes with the configured products on the next frame and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IPurchasingModule { }
	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension {
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider {
		T GetExtension<T>() where T : IStoreExtension;
	}

	public class StandardPurchasingModule : IPurchasingModule {
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder {
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type) {
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public class ProductDefinition {
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, ProductType type) {
			this.id = id;
			// The store-specific id is always the plain id here, because this stub takes no
			// per-store ids.
			storeSpecificId = id;
			this.type = type;
		}
	}

	/// <summary>No store is reached, so there is no price: the price text is empty and the amount 0.</summary>
	public class ProductMetadata {
		public string localizedPriceString { get; internal set; }
		public string localizedTitle { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
		public decimal localizedPrice { get; internal set; }
	}

	public class Product {
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>
		/// Always true in this stub; real Unity IAP sets it false for a product the store does not
		/// offer.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		/// <summary>Nothing is ever paid, so no product has a receipt.</summary>
		public bool hasReceipt { get { return false; } }

		internal Product(ProductDefinition definition) {
			this.definition = definition;
			// The title is the product id in this stub; the real metadata carries the title set in
			// the store.
			metadata = new ProductMetadata { localizedPriceString = string.Empty, localizedTitle = definition.id, isoCurrencyCode = string.Empty };
		}
	}

	public class ProductCollection {
		internal readonly List<Product> all = new List<Product>();

		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	/// <summary>Never raised: no purchase is paid.</summary>
	public class PurchaseEventArgs {
		public Product purchasedProduct { get; private set; }
	}

	public static class UnityPurchasing {
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
			var s = new Store(listener, builder.products);
			Engine.RunOnMainThread(() => listener.OnInitialized(s, s));
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions {
			readonly IStoreListener listener;
			readonly ProductCollection collection = new ProductCollection();

			public Store(IStoreListener listener, List<ProductDefinition> definitions) {
				this.listener = listener;
				foreach (var d in definitions) collection.all.Add(new Product(d));
			}

			public ProductCollection products { get { return collection; } }

			/// <summary>Every purchase is refused: nothing is paid without a store.</summary>
			public void InitiatePurchase(string productId) {
				SdkRecords.Store.Add("purchase refused " + productId);
				Product product = collection.WithID(productId);
				Engine.RunOnMainThread(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
			}

			public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

			/// <summary>Succeeds with nothing to restore (no product has a receipt).</summary>
			public void RestoreTransactions(Action<bool> callback) {
				Engine.RunOnMainThread(() => callback(true));
			}
		}
	}
}
