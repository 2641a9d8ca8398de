// Stand-in for Unity IAP (UnityEngine.Purchasing). A billing stand-in that never takes payment:
// every purchase is declined and restoring finds nothing. Nothing here calls ProcessPurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		NonConsumable
	}

	/// <summary>
	/// This enum has no values in this stub, while Unity IAP lists the reasons for a failed
	/// initialization.
	/// </summary>
	public enum InitializationFailureReason
	{
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}

		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		public ProductMetadata(string localizedPriceString, string localizedDescription)
		{
			this.localizedPriceString = localizedPriceString;
			this.localizedDescription = localizedDescription;
		}

		public string localizedPriceString { get; private set; }
		public string localizedDescription { get; private set; }
	}

	public class Product
	{
		public Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase = true)
		{
			this.definition = definition;
			this.metadata = metadata;
			this.availableToPurchase = availableToPurchase;
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
	}

	public class ProductCollection
	{
		List<Product> _products;

		public ProductCollection(List<Product> products)
		{
			_products = products;
		}

		public Product WithID(string id)
		{
			return _products.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class StandardPurchasingModule
	{
		static StandardPurchasingModule _instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return _instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule first)
		{
			// The module argument is ignored in this stub; the builder only collects the product
			// definitions.
			return new ConfigurationBuilder();
		}

		public void AddProduct(string id, ProductType type)
		{
			definitions.Add(new ProductDefinition(id, id, type));
		}
	}

	public static class UnityPurchasing
	{
		// Answers at once with a store offering the builder's products.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Every product gets the same fixed price and description and is available to
			// purchase, whereas Unity IAP fills metadata from the store.
			List<Product> products = new List<Product>();
			foreach (ProductDefinition definition in builder.definitions)
				products.Add(new Product(definition, new ProductMetadata("$0.99", "Removes the ads")));
			listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
		}

		class StoreController : IStoreController
		{
			IStoreListener _listener;

			public StoreController(IStoreListener listener, ProductCollection products)
			{
				_listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			// The payment is always declined.
			public void InitiatePurchase(Product product)
			{
				Debug.Log("Store: purchase of " + product.definition.id + " declined");
				_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}

		class ExtensionProvider : IExtensionProvider
		{
			public T GetExtension<T>()
			{
				// Only IAppleExtensions, or a type it implements, is supplied; any other requested
				// extension gives default(T), unlike Unity IAP, which also offers other store
				// extensions.
				object extension = new AppleExtensions();
				return extension is T ? (T)extension : default(T);
			}
		}

		// Restoring finds no purchases.
		class AppleExtensions : IAppleExtensions
		{
			public void RestoreTransactions(Action<bool> callback)
			{
				callback(false);
			}
		}
	}
}
