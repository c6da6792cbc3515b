// Stands in for Unity IAP (UnityEngine.Purchasing): the store holds the added products and every purchase answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public string id { get; }
		public ProductType type { get; }
		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public bool availableToPurchase { get; } = true;
		public Product(string id, ProductType type) { definition = new ProductDefinition(id, type); }
	}

	public class ProductCollection
	{
		readonly List<Product> all;
		internal ProductCollection(List<Product> all) { this.all = all; }
		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		public PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();
		public void Add(string storeId, string storeName) { ids[storeName] = storeId; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		/// <summary>
		/// The store ids are ignored; each product keeps only its own id.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.RemoveAll(p => p.definition.id == id);
			products.Add(new Product(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// OnInitialized runs before Initialize returns, and OnInitializeFailed is never called
		/// even with no products, unlike Unity IAP, which answers later and fails when no product
		/// is available.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Console.WriteLine("[iap] store initialized with " + builder.products.Count + " products");
			var store = new Store(listener, builder.products.ToList());
			listener.OnInitialized(store, store);
		}
	}

	// The store: no payment ever goes through here.
	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		public ProductCollection products { get; }

		public Store(IStoreListener listener, List<Product> all) { this.listener = listener; products = new ProductCollection(all); }

		/// <summary>
		/// No purchase dialog and no ProcessPurchase: every purchase fails at once as declined,
		/// unlike a real store.
		/// </summary>
		public void InitiatePurchase(Product product)
		{
			Console.WriteLine("[iap] purchase " + product.definition.id + ": unpaid");
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default; }

		/// <summary>
		/// False here means a failed restore in Unity IAP, not an empty one.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			Console.WriteLine("[iap] restore: nothing to restore");
			callback?.Invoke(false);
		}
	}
}
