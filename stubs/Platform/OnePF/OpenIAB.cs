// Stands in for the OnePF OpenIAB billing plug-in: a store that owns nothing and cancels every purchase, unless a test takes the payment.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_SKIP }
	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public class Options
	{
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "google";
	}

	public class Purchase
	{
		public string Sku { get; set; }
		public int PurchaseState { get; set; }
		public string OriginalJson { get; set; }
		public string Receipt { get; set; }
	}

	public class SkuDetails
	{
		public string Title { get; set; }
	}

	public class Inventory
	{
		public Purchase GetPurchase(string sku) { return null; }
		public List<Purchase> GetAllPurchases() { return new List<Purchase>(); }
		public SkuDetails GetSkuDetails(string sku) { return null; }
	}

	public static class OpenIAB
	{
		public static void enableDebugLogging(bool enabled) { }
		public static void init(Options options) { OpenIABEventManager.Post(OpenIABEventManager.RaiseBillingSupported); }
		public static void mapSku(string sku, string storeName, string storeSku) { }
		public static bool areSubscriptionsSupported() { return false; }
		public static void queryInventory() { OpenIABEventManager.Post(() => OpenIABEventManager.RaiseInventory(new Inventory())); }
		public static void queryInventory(string[] skus) { queryInventory(); }
		public static void purchaseSubscription(string sku, string payload) { purchaseProduct(sku, payload); }

		// Only a test's own code sets this, in its own process: the store then takes the payment for a product and answers with the
		// purchase that it returns. Unset, as in every start of the game, the store cancels every purchase.
		public static Func<string, Purchase> TestPayment;
		static readonly List<Purchase> paid = new List<Purchase>();

		public static void purchaseProduct(string sku, string payload)
		{
			Purchase purchase = TestPayment == null ? null : TestPayment(sku);
			if (purchase == null) { OpenIABEventManager.Post(() => OpenIABEventManager.RaisePurchaseFailed(1, "cancelled")); return; }
			paid.Add(purchase);
			OpenIABEventManager.Post(() => OpenIABEventManager.RaisePurchaseSucceeded(purchase));
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (purchase != null && paid.Remove(purchase)) OpenIABEventManager.Post(() => OpenIABEventManager.RaiseConsumeSucceeded(purchase));
			else OpenIABEventManager.Post(() => OpenIABEventManager.RaiseConsumeFailed("not owned"));
		}
	}

	// Delivers the store's answers on its Update, as the plug-in's messages arrive on a later frame.
	public class OpenIABEventManager : MonoBehaviour
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;
		public static event Action<Purchase> transactionRestoredEvent;

		static readonly Queue<Action> answers = new Queue<Action>();

		// As the plug-in's manager does, it outlives the scenes, so that the store's answers reach the game in any of them.
		void Awake() { DontDestroyOnLoad(gameObject); }

		internal static void Post(Action answer) { answers.Enqueue(answer); }
		internal static void RaiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void RaiseInventory(Inventory inventory) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory); }
		internal static void RaisePurchaseFailed(int code, string message) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, message); }
		internal static void RaisePurchaseSucceeded(Purchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
		internal static void RaiseConsumeSucceeded(Purchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
		internal static void RaiseConsumeFailed(string message) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(message); }

		void Update()
		{
			for (int i = answers.Count; i > 0; i--)
				answers.Dequeue()();
		}
	}
}
