/*
 * Wraps OpenIAB billing. init makes sure an event manager object exists, configures the library
 * and subscribes to its events. Each request method stores one callback for its kind and then
 * calls OpenIAB, and the matching event handler invokes that callback. Success passes the result,
 * and failure passes false with null. Restored transactions are reported through the purchase
 * callback. IsInit follows the billing-supported events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OnePF;

namespace Selberix
{
	public class PLStore
	{
		private const string googlePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		//Google play
		private const string ios_storeSKU = "test_item_01";
		private const string android_storeSKU = "test_item_01";


		/// <summary>
		/// One slot per request kind, so a newer request of the same kind replaces the callback of
		/// one still pending.
		/// </summary>
		private Action<bool, string> initCallback;
		private Action<bool, Inventory> queryInventoryCallback;
		private Action<bool, Purchase> purchaseCallback;
		private Action<bool, Purchase> consumeCallback;

		public string testProductSKU = "testSKU";

		public PLStore () {
		}

		public bool IsInit
		{
			get;private set;
		}

		public void init(Action<bool, string> callback)
		{
			this.initCallback = callback;

			//init Event
			GameObject go;
			// The manager object is created only when none is in the scene, so repeated init calls
			// don't add more.
			if (GameObject.FindObjectOfType<OpenIABEventManager>() == null)
			{
				go = new GameObject ("OpenIABEventManager");
				go.AddComponent<OpenIABEventManager> ();
			}

			OpenIAB.enableDebugLogging(true);

	        Options opt = new Options();
	        // Store discovery may take up to 10 s. Inventory is not checked at init, and purchase
	        // verification is skipped.
	        opt.discoveryTimeoutMs = 10000;
	        opt.checkInventory = false;
	        opt.verifyMode = OptionsVerifyMode.VERIFY_SKIP;
	        opt.storeKeys = new Dictionary<string, string>(){{ OpenIAB_Android.STORE_GOOGLE, googlePublicKey }};

		    opt.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		    Debug.Log("open iab init");
		    OpenIAB.init(opt);
			Debug.Log("open iab init 11111");

			// These are static events, so each init call adds one more subscription per event.
			this.addEvent();

		}


		public void AddMapSku(List<string> ProductList)
		{
			string store = null;
			store = OpenIAB_Android.STORE_GOOGLE;
			for (int i=0; i<ProductList.Count; i++) {

				// Each product id is mapped to itself for the Google store.
				OpenIAB.mapSku(ProductList[i], store, ProductList[i]);
			}

		}



		private void addEvent()
		{
			//billing support
			OpenIABEventManager.billingSupportedEvent += this.BillingSupportedEvent;
			OpenIABEventManager.billingNotSupportedEvent += this.BillingNotSupportedEvent;

			//query inventory
			OpenIABEventManager.queryInventorySucceededEvent += this.QueryInventorySucceededEvent;
			OpenIABEventManager.queryInventoryFailedEvent +=  this.QueryInventoryFailedEvent;

			//purchase
			OpenIABEventManager.purchaseSucceededEvent += this.PurchaseSucceededEvent;
			OpenIABEventManager.purchaseFailedEvent += this.PurchaseFailedEvent;

			//consume purchase
			OpenIABEventManager.consumePurchaseSucceededEvent += this.ConsumePurchaseSucceededEvent;
			OpenIABEventManager.consumePurchaseFailedEvent += this.ConsumePurchaseFailedEvent;

			OpenIABEventManager.transactionRestoredEvent += this.PurchaseRestoreEvent;


		}

		public void removeEvent()
		{
		}

		public void purchaseSubscription(string sku, string payload, Action<bool, Purchase> callback)
		{
			this.purchaseCallback = callback;

			OpenIAB.purchaseSubscription(sku, payload);
		}

		public void purchaseItem(string sku, string payload, Action<bool, Purchase> callback)
		{
			this.purchaseCallback = callback;

			OpenIAB.purchaseProduct(sku, payload);
		}

		public void queryInventory(Action<bool, Inventory> callback)
		{
			this.queryInventoryCallback = callback;

			OpenIAB.queryInventory();
		}

		public void queryInventory(string[] skus, Action<bool, Inventory> callback)
		{
			this.queryInventoryCallback = callback;

			OpenIAB.queryInventory(skus);
		}

		public void consumeProduct(Purchase purchase, Action<bool, Purchase> callback)
		{
			this.consumeCallback = callback;

			OpenIAB.consumeProduct(purchase);
		}


		public bool areSubscriptionsSupported()
		{
			return OpenIAB.areSubscriptionsSupported();
		}




		#region ---------- callback

		private void BillingSupportedEvent () {
			Debug.Log("billingSupportedEvent");

			// Success and failure both set IsInit before the callback runs, so the callback can
			// read the final value.
			this.IsInit = true;

			if(initCallback != null) {
				initCallback(true, string.Empty);
			}
		}

		private void BillingNotSupportedEvent (string error) {
			Debug.Log("billingNotSupportedEvent: " + error);

			this.IsInit = false;

			if(initCallback != null) {
				initCallback(false, error);
			}
		}

		private void QueryInventorySucceededEvent (Inventory inventory) {
			Debug.Log("queryInventorySucceededEvent: " + inventory);

			if(this.queryInventoryCallback != null) {
				this.queryInventoryCallback(true, inventory);
			}

		}

		private void QueryInventoryFailedEvent (string error) {
			Debug.Log("queryInventoryFailedEvent: " + error);

			if(this.queryInventoryCallback != null) {
				// The error text is only logged. The caller receives false and null.
				this.queryInventoryCallback(false, null);
			}

		}

		private void PurchaseSucceededEvent (Purchase purchase) {
			Debug.Log("purchaseSucceededEvent: " + purchase);

			if(purchaseCallback != null) {
				purchaseCallback(true, purchase);
			}
		}

		private void PurchaseFailedEvent (int errorCode, string errorMessage) {
			Debug.Log("purchaseFailedEvent: " + errorMessage);

			// The error code and message are only logged.
			if(purchaseCallback != null) {
				purchaseCallback(false, null);
			}

		}

		private void PurchaseRestoreEvent (Purchase purchase) {
			Debug.Log("PurchaseRestoreEvent: " + purchase);
			if(purchaseCallback != null) {
				// A restored transaction reuses the purchase callback as a success, so the caller
				// cannot tell it apart from a new purchase.
				purchaseCallback(true, purchase);
			}
		}
		private void ConsumePurchaseSucceededEvent (Purchase purchase) {
			Debug.Log("consumePurchaseSucceededEvent: " + purchase);

			if(consumeCallback != null) {
				consumeCallback(true, purchase);
			}

		}

		private void ConsumePurchaseFailedEvent (string error) {
			Debug.Log("consumePurchaseFailedEvent: " + error);

			if(consumeCallback != null) {
				consumeCallback(false, null);
			}

		}

		#endregion

	}
}
