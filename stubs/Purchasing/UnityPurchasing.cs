// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid unless a test approved the purchase.
//
// Test hooks (code only; no setting, pref, environment or start flag reaches them):
//   UnityPurchasing.ApprovePurchase(string productId)  - the next purchase of that id is paid (once per call)
//   UnityPurchasing.ResetStandIn()                     - forgets approvals and issued receipts
// Every store answer comes at once, inside the call that asked for it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum PurchaseFailureReason
	{
		ProductUnavailable,
		PaymentDeclined
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }

		/// <summary>
		/// The type argument is dropped, unlike Unity IAP's ProductDefinition, which keeps it in
		/// its type property.
		/// </summary>
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; internal set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			availableToPurchase = true;
		}
	}

	public class ProductCollection
	{
		readonly Product[] products;

		internal ProductCollection(Product[] products)
		{
			this.products = products;
		}

		public Product[] all
		{
			get { return products; }
		}

		public Product WithID(string id)
		{
			return products.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		/// <summary>
		/// The modules are ignored; the builder starts empty either way.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (!products.Any(p => p.id == id))
			{
				products.Add(new ProductDefinition(id, type));
			}
			return this;
		}
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public static class UnityPurchasing
	{
		static readonly Dictionary<string, int> approvals = new Dictionary<string, int>();

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			StoreController controller = new StoreController(listener, builder.products.Select(d => new Product(d)).ToArray());
			listener.OnInitialized(controller, new ExtensionProvider());
		}

		/// <summary>Test hook: the next purchase of this product is paid.</summary>
		public static void ApprovePurchase(string productId)
		{
			int count;
			approvals.TryGetValue(productId, out count);
			approvals[productId] = count + 1;
		}

		/// <summary>Test hook: forgets approvals and every receipt issued.</summary>
		public static void ResetStandIn()
		{
			approvals.Clear();
			Security.IssuedReceipts.Clear();
		}

		internal static bool TakeApproval(string productId)
		{
			int count;
			if (!approvals.TryGetValue(productId, out count) || count == 0)
			{
				return false;
			}
			approvals[productId] = count - 1;
			return true;
		}
	}

	class StoreController : IStoreController
	{
		readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		internal StoreController(IStoreListener listener, Product[] products)
		{
			this.listener = listener;
			this.products = new ProductCollection(products);
		}

		public void InitiatePurchase(Product product)
		{
			if (product == null || !product.availableToPurchase || products.WithID(product.definition.id) != product)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			if (!UnityPurchasing.TakeApproval(product.definition.id))
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			product.receipt = Security.IssuedReceipts.Issue(Application.identifier);
			// The returned PurchaseProcessingResult is ignored, whereas Unity IAP finishes the
			// transaction only on Complete and keeps a Pending one to deliver again.
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}

	class ExtensionProvider : IExtensionProvider
	{
		readonly AppleExtensions apple = new AppleExtensions();

		public T GetExtension<T>() where T : IStoreExtension
		{
			return apple is T ? (T)(object)apple : default(T);
		}
	}

	class AppleExtensions : IAppleExtensions
	{
		/// <summary>Nothing was bought before: answers at once, successfully, restoring nothing.</summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			callback(true);
		}
	}
}
