// Stand-in for the Unity IAP package: a billing store that answers unpaid unless a test's own call pays.
// Test switch: StandardPurchasingModule.Instance().PayNextPurchase = true makes the next InitiatePurchase pay
// (one purchase only): the product gets a receipt and the listener's ProcessPurchase runs. Otherwise it fails
// with PurchaseFailureReason.PaymentDeclined.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { NoProductsAvailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public class ProductDefinition
	{
		public string id { get; }
		internal ProductDefinition(string id) { this.id = id; }
	}

	public class ProductMetadata
	{
		/// <summary>The store here has no price list: empty.</summary>
		public string localizedPriceString { get; } = "";
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		/// <summary>
		/// Always true here; in Unity IAP it reflects whether the store offers the product.
		/// </summary>
		public bool availableToPurchase { get; } = true;
		public string receipt { get; internal set; }
		internal Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class ProductCollection
	{
		private readonly List<Product> _products;
		internal ProductCollection(IEnumerable<Product> products) { _products = products.ToList(); }
		public Product WithID(string id) => _products.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public class StandardPurchasingModule
	{
		private static StandardPurchasingModule _instance;
		public static StandardPurchasingModule Instance() => _instance ??= new StandardPurchasingModule();

		/// <summary>Test switch: the next purchase is paid, then it falls back to false.</summary>
		public bool PayNextPurchase { get; set; }
	}

	public class ConfigurationBuilder
	{
		internal readonly StandardPurchasingModule Module;
		internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();
		private ConfigurationBuilder(StandardPurchasingModule module) { Module = module; }
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder(module);

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			Products.RemoveAll(p => p.id == id);
			Products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.Products.Count == 0) {
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var store = new Store(listener, builder);
			// Calls back before Initialize returns; Unity IAP answers later, once the store has
			// replied.
			listener.OnInitialized(store, store);
		}

		private class Store : IStoreController, IExtensionProvider
		{
			private readonly IStoreListener _listener;
			private readonly StandardPurchasingModule _module;
			public ProductCollection products { get; }

			public Store(IStoreListener listener, ConfigurationBuilder builder)
			{
				_listener = listener;
				_module = builder.Module;
				products = new ProductCollection(builder.Products.Select(d => new Product(d)));
			}

			public T GetExtension<T>() where T : IStoreExtension => default;

			public void InitiatePurchase(Product product)
			{
				bool paid = _module.PayNextPurchase;
				_module.PayNextPurchase = false;
				System.Console.WriteLine($"[store] purchase {product.definition.id}: {(paid ? "paid" : "not paid")}");
				if (!paid) {
					_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				string transactionId = "GPA." + Guid.NewGuid().ToString("N");
				product.receipt = new JObject {
					["Store"] = "GooglePlay",
					["TransactionID"] = transactionId,
					["Payload"] = new JObject {
						["orderId"] = transactionId,
						["packageName"] = Application.identifier,
						["productId"] = product.definition.id,
					}.ToString(Newtonsoft.Json.Formatting.None),
				}.ToString(Newtonsoft.Json.Formatting.None);
				_listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}
	}
}
