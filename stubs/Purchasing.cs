// Stands in for Unity IAP (UnityEngine.Purchasing): a store that knows the products added and leaves purchases unpaid unless a test sets UnityPurchasing.TestPays.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum PurchaseProcessingResult { Complete, Pending }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
	}
	public interface IStoreController { ProductCollection products { get; } void InitiatePurchase(string productId); }
	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IPurchasingModule { }

	public class ProductDefinition { public string id; public ProductType type; }
	public class ProductMetadata { public string localizedTitle, localizedDescription, isoCurrencyCode = "USD", localizedPriceString = "$0.00"; public decimal localizedPrice; }
	public class Product { public ProductDefinition definition; public ProductMetadata metadata; public bool availableToPurchase = true; }
	public class ProductCollection { public Product[] all; }
	public class PurchaseEventArgs { public Product purchasedProduct; public PurchaseEventArgs(Product p) { purchasedProduct = p; } }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		public List<Product> products = new List<Product>();
		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new Product { definition = new ProductDefinition { id = id, type = type }, metadata = new ProductMetadata { localizedTitle = id, localizedDescription = id } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static bool TestPays;
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store s = new Store { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
			// Calls OnInitialized at once, before Initialize returns, whereas Unity IAP reports
			// initialization asynchronously.
			listener.OnInitialized(s, s);
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		public IStoreListener listener;
		public ProductCollection products { get; set; }
		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
		/// <summary>
		/// Reports false at once without contacting any store, unlike Unity IAP.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback) { callback(false); }
		public void InitiatePurchase(string productId)
		{
			Console.WriteLine("Purchase: " + productId);
			Product p = Array.Find(products.all, x => x.definition.id == productId);
			if (p == null) listener.OnPurchaseFailed(new Product { definition = new ProductDefinition { id = productId } }, PurchaseFailureReason.ProductUnavailable);
			else if (UnityPurchasing.TestPays) listener.ProcessPurchase(new PurchaseEventArgs(p));
			else listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
		}
	}
}
