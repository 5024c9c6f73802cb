// Plain stand-in of Unity IAP (UnityEngine.Purchasing), a billing service: the store answers every
// purchase unpaid (OnPurchaseFailed) unless a test's own call sets Standin.Store.Pays; then the
// purchase carries a Google Play style receipt. Purchases asked for are recorded.
using System.Collections.Generic;
using Standin;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IPurchasingModule { }
	public interface IExtensionProvider { }

	public class StandardPurchasingModule : IPurchasingModule, IExtensionProvider
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		/// <summary>
		/// The module is ignored and no products are kept, so Initialize succeeds and any id can be
		/// bought, while Unity IAP's catalog holds only the products added to the builder.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first) { return new ConfigurationBuilder(); }
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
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
		void InitiatePurchase(string productId);
	}

	class Controller : IStoreController
	{
		internal IStoreListener listener;

		static string Quote(string s) { return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }

		public void InitiatePurchase(string productId)
		{
			Store.Requests.Add(productId);
			var product = new Product { definition = new ProductDefinition { id = productId } };
			bool pays = Store.Pays;
			Host.NextFrame(() =>
			{
				if (!pays) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
				string order = "GPA.0000-" + (++Store.Orders);
				string json = "{\"orderId\":\"" + order + "\",\"packageName\":\"" + Device.PackageName + "\",\"productId\":\"" + productId
					+ "\",\"purchaseTime\":1500000000000,\"purchaseState\":0,\"purchaseToken\":\"token-" + order + "\"}";
				string payload = "{\"json\":" + Quote(json) + ",\"signature\":\"c2lnbmF0dXJl\"}";
				product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + order + "\",\"Payload\":" + Quote(payload) + "}";
				// The value ProcessPurchase returns is ignored, so Pending never holds the
				// purchase for a later ConfirmPendingPurchase as it does in Unity IAP.
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			});
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Host.NextFrame(() => listener.OnInitialized(new Controller { listener = listener }, new StandardPurchasingModule()));
		}
	}
}

namespace Standin
{
	/// <summary>The store's side: the products asked for; it pays only when a test sets Pays.</summary>
	public static class Store
	{
		public static bool Pays;
		public static int Orders;
		public static readonly List<string> Requests = new List<string>();

		internal static void Reset() { Pays = false; Orders = 0; Requests.Clear(); }
	}
}
