/*
 * Runs in-app payments, and restores of unfinished ones, through a chain of callbacks. A MONEY
 * product goes through a confirm popup, a start API call, a store inventory check or purchase, a
 * completion API call with the receipt, and a store consume before the caller's callback runs.
 * Other buy types only show the confirm popup with the caller's callback. The pay key, completion
 * API, callback and current purchase are kept in single fields that every step reads, so the chain
 * relies on them not changing until it ends. Restore walks the store's pending purchases one at a
 * time, reusing the same completion steps with RestoreComplete as the callback.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Class for in app billing.
/// </summary>
public class InAppBilling : Common_Init
{
	#region Paymant

	/// <summary>
	/// The purchase being completed: found in the inventory, returned by purchaseItem, or taken
	/// from RestoreList. It is set to null only after a successful consume.
	/// </summary>
	OnePF.Purchase Purchasing;
	ProductInterface _PayProduct;
	int _PayKeyNo;
	string _PayKey;
	Action<JSONNode> _PayCallback;
	/// <summary>
	/// The completion endpoint used by CompleteBilling; PurchaseItem sets it, and for restores
	/// RestoreContinue sets it by pay type.
	/// </summary>
	string _PayCompleteApi;
	int _AgeType;

	/// <summary>
	/// The integer values match those returned by ClientDataManager.getPayType; negative results
	/// are skipped before the cast.
	/// </summary>
	private enum ENUM_PAY_TYPE
	{
		SHOP = 0,
		PACKAGE = 1,
	}

	/// <summary>
	/// Only MONEY products store state and route confirmation to ConfirmPurchaseCallback; every
	/// other type hands Callback straight to the confirm popup.
	/// </summary>
	public void PurchaseItem(ProductInterface obj, Action<JSONNode> Callback, int AgeType)
	{
		switch (obj.ProductBuyType)
		{
		case Item.ENUM_ITEM_BUY_TYPE.MONEY:
			{
				_PayProduct = obj;
				_AgeType = AgeType;
				_PayCallback = Callback;
				PopupInstance<Popup_Confirm>.Show().setPopupType(Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.BUY, obj, 1, ConfirmPurchaseCallback);
			}
			break;

		default:
			{
				PopupInstance<Popup_Confirm>.Show().setPopupType(Popup_Confirm.ENUM_POPUPCONFIRM_TYPE.BUY, obj, 1, Callback);
			}
			break;
		}
	}

	/// <summary>
	/// Adds pay_key_no and age_type to the caller's dictionary, where Dictionary.Add throws if
	/// either key is already there. It also resolves the store key before calling StartApi.
	/// </summary>
	public void PurchaseItem(string StartApi, string CompleteApi, Dictionary<string, string> datas, int PayKeyNo, int AgeType, Action<JSONNode> Callback)
	{
		datas.Add("pay_key_no", PayKeyNo.ToString());
		datas.Add("age_type", AgeType.ToString());
		_PayKeyNo = PayKeyNo;
		_PayKey = SingleInstance<ClientDataManager>.Instance.getPaymentKey(PayKeyNo);
		_PayCallback = Callback;
		_PayCompleteApi = CompleteApi;

		SingleInstance<NetworkManager>.Instance.requestApi(StartApi, datas, ResponsePurchaseItem, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	private void ConfirmPurchaseCallback(JSONNode data)
	{
		Dictionary<string, string> datas = new Dictionary<string, string>();
		// Sends the product tag for the BUY action as item_no; this path always uses the shop
		// completion endpoint.
		datas.Add("item_no", _PayProduct.ProductTag(ENUM_PRODUCT_ACTION_TYPE.BUY).ToString());
		datas.Add("item_type", _PayProduct.ProductTypeString);

		PurchaseItem("game_payment/payment_start.php", "game_payment/payment_complete.php", datas, _PayProduct.ProductPayKey, _AgeType, _PayCallback);
	}

	private void ResponsePurchaseItem(JSONNode data)
	{
		JSONNode ErrorNode = data["error"];
		// Any error from the start call stops the flow with the age-cash-denied message.
		if (ErrorNode != null)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CheckAgeCashDenied"));
			return;
		}

		switch (SingleInstance<GameManager>.Instance.GameStore)
		{
		case GameManager.ENUM_STORE_PLATFORM.CULTURELAND_STORE:
			break;

		case GameManager.ENUM_STORE_PLATFORM.ONE_STORE:
			break;

		case GameManager.ENUM_STORE_PLATFORM.GOOGLE_STORE:
		case GameManager.ENUM_STORE_PLATFORM.APP_STORE:
			{
				// The inventory is checked first, so an earlier paid but unconsumed purchase of
				// the same key is completed instead of being bought again.
				PLServiceManager.StoreInstance.queryInventory((bool result, OnePF.Inventory inventory) =>
				{
					bool Search = false;
					if (inventory != null)
					{
						Purchasing = inventory.GetPurchase(_PayKey);
						if (Purchasing != null)
						{
							Search = true;
							CompleteBilling(getPurchaseReceipt(Purchasing));
						}
					}

					if (Search == false)
					{
						PLServiceManager.StoreInstance.purchaseItem(_PayKey, null, (arg1, arg2) =>
						{
							Purchasing = arg2;
							if (arg1)
							{
								CompleteBilling(getPurchaseReceipt(Purchasing));
							}
							else if (Purchasing != null && Purchasing.PurchaseState == 0)
							{
								CompleteBilling(getPurchaseReceipt(Purchasing));
							}
							else
							{
								CompleteBilling(null);
							}
						});
					}
				});
			}
			break;
		}
	}

	private void CompleteBilling(string Receipt)
	{
		bool IsReceipt = false;
		string Receipt_Value = null;
		switch (SingleInstance<GameManager>.Instance.GameStore)
		{
		case GameManager.ENUM_STORE_PLATFORM.CULTURELAND_STORE:
			break;

		case GameManager.ENUM_STORE_PLATFORM.ONE_STORE:
			break;

		case GameManager.ENUM_STORE_PLATFORM.GOOGLE_STORE:
		case GameManager.ENUM_STORE_PLATFORM.APP_STORE:
			// Only these two stores yield a receipt; on the other stores, and for a null or empty
			// receipt, the cancel message is shown.
			IsReceipt = !string.IsNullOrEmpty(Receipt);
			Receipt_Value = Receipt;
			break;
		}

		if (IsReceipt)
		{
			Dictionary<string, string> datas = new Dictionary<string, string>();
			datas.Add("pay_receipt", Receipt_Value);

			SingleInstance<NetworkManager>.Instance.requestApi(_PayCompleteApi, datas, ResponseCompleteBilling, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
		}
		else
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("PaymentCancelMessage"));
		}
	}

	private void ResponseCompleteBilling(JSONNode data)
	{
		JSONNode ErrorNode = data["error"];

		// already_pay is treated as success, so the product is still consumed and the callback
		// still runs.
		bool IsContinue = ErrorNode == null || ErrorNode.Value == "already_pay";
		if (IsContinue)
		{
			MonoSingleInstance<Analytics>.Instance.trackRevenueEvent(_PayKey);

			// The callback runs whether or not the consume succeeds; Purchasing is cleared only on
			// success.
			PLServiceManager.StoreInstance.consumeProduct(Purchasing, (_arg1, _arg2) =>
			{
				if (_arg1)
				{
					Purchasing = null;
				}

				if (_PayCallback != null)
				{
					_PayCallback(data);
				}
			});
		}
		else if (ErrorNode.Value.CompareTo("consume_not_pass") == 0)
		{
			// consume_not_pass hands off to RestoreComplete, which then moves on to the next
			// pending purchase.
			RestoreComplete(data);
		}
		else
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("PaymentErrorMessage"));
		}
	}

	/// <summary>
	/// Restore item if it was purchased though no answer was received.
	/// </summary>
	public bool Restore(Action RestoreCallback)
	{
		// Both paths return false. With the store initialized and subscriptions supported, the
		// callback runs later through RestoreContinue; otherwise it runs now and the prevent popup
		// is hidden.
		PopupInstance<Popup_Prevent>.Show();
		_RestoreCallback = RestoreCallback;
		if (PLServiceManager.StoreInstance.IsInit)
		{
			if (PLServiceManager.StoreInstance.areSubscriptionsSupported())
			{
				PLServiceManager.StoreInstance.queryInventory((bool result, OnePF.Inventory inventory) =>
				{
					if (inventory != null)
					{
						RestoreList = inventory.GetAllPurchases();
						RestoreInventory = inventory;
						RestoreContinue(RestoreCallback);
					}
				});
				return false;
			}
		}

		if (_RestoreCallback != null)
		{
			_RestoreCallback();
		}
		PopupInstance<Popup_Prevent>.Hide();
		return false;
	}

	Action _RestoreCallback;
	List<OnePF.Purchase> RestoreList;

	/// <summary>
	/// Takes the head of RestoreList without removing it; RestoreComplete removes it after the
	/// completion response. With [A, B], A is completed and removed, its message is confirmed, then
	/// B follows. Once the list is empty, the inventory is dropped and the restore callback runs.
	/// </summary>
	private void RestoreContinue(Action RestoreCallback)
	{
		Debug.Log("Restore Call");

		_RestoreCallback = RestoreCallback;
		bool Search = false;

		// Restore
		if (RestoreList != null && RestoreList.Count > 0)
		{
			Debug.Log("Restore Start");

			PopupInstance<Popup_Prevent>.Hide();
			Search = true;
			Purchasing = RestoreList[0];
			_PayKey = Purchasing.Sku;
			_PayKeyNo = SingleInstance<ClientDataManager>.Instance.getPayKeyNo(_PayKey);
			_PayCallback = RestoreComplete;
			// The pay type selects the completion endpoint; a negative type keeps the previous
			// _PayCompleteApi.
			int PayType = SingleInstance<ClientDataManager>.Instance.getPayType(_PayKey);
			if (PayType >= 0)
			{
				switch ((ENUM_PAY_TYPE)PayType)
				{
				case ENUM_PAY_TYPE.SHOP:
					{
						_PayCompleteApi = "game_payment/payment_complete.php";
					}
					break;

				case ENUM_PAY_TYPE.PACKAGE:
					{
						_PayCompleteApi = "game_payment/payment_banner_package_complete.php";
					}
					break;
				}
			}
			CompleteBilling(getPurchaseReceipt(Purchasing));
		}

		if (Search == false)
		{
			RestoreInventory = null;

			if (_RestoreCallback != null)
			{
				_RestoreCallback();
			}
			PopupInstance<Popup_Prevent>.Hide();
		}
	}

	/// <summary>
	/// GOOGLE_STORE sends the purchase's OriginalJson, and every other store sends its Receipt.
	/// </summary>
	string getPurchaseReceipt(OnePF.Purchase purchase)
	{
		switch (SingleInstance<GameManager>.Instance.GameStore)
		{
		case GameManager.ENUM_STORE_PLATFORM.GOOGLE_STORE:
			return purchase.OriginalJson;

		default:
			return purchase.Receipt;
		}
	}

	OnePF.Inventory RestoreInventory;

	/// <summary>
	/// Removes the head purchase. After consume_not_pass it goes straight to the next one;
	/// otherwise it shows the start date and the store title of the removed purchase, and continues
	/// from the popup's cancel action.
	/// </summary>
	public void RestoreComplete(JSONNode data)
	{
		OnePF.Purchase d = null;
		if (RestoreList != null && RestoreList.Count > 0)
		{
			d = RestoreList[0];
			RestoreList.RemoveAt(0);
		}

		JSONNode error_node = data["error"];
		if (error_node != null && error_node.Value.CompareTo("consume_not_pass") == 0)
		{
			RestoreContinue(_RestoreCallback);
			return;
		}

		string Date = data["pay_start_date"].Value;
		string message = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("RestorePaymentGuildMessage"), Date, RestoreInventory.GetSkuDetails(d.Sku).Title).ToString();
		PopupInstance<Popup_Message>.Show().setPopupCancel(message, RestoreCompleteContinue);
	}

	/// <summary>
	/// For SHOP, the last item whose pay key matches is shown in the result popup, since the loop
	/// does not stop at a match; PACKAGE opens mail. Either way it then continues with the next
	/// pending purchase.
	/// </summary>
	private void RestoreCompleteContinue()
	{
		int PayType = SingleInstance<ClientDataManager>.Instance.getPayType(_PayKey);
		if (PayType >= 0)
		{
			ENUM_PAY_TYPE PayTypeEnum = (ENUM_PAY_TYPE)PayType;
			switch (PayTypeEnum)
			{
			case ENUM_PAY_TYPE.SHOP:
				int PayKeyNo = SingleInstance<ClientDataManager>.Instance.getPayKeyNo(_PayKey);
				List<Item.ItemInfoData> ItemList = SingleInstance<ClientDataManager>.Instance.getItemInfoList();
				Item UserItem = null;

				for (int i = 0; i < ItemList.Count; ++i)
				{
					if (ItemList[i].ItemPayKey == PayKeyNo)
					{
						UserItem = SingleInstance<GameManager>.Instance.makeItem(ItemList[i].ItemNo);
					}
				}

				if (UserItem != null)
				{
					PopupInstance<Popup_ShopBuyResult>.Show().UserItem = UserItem;
				}
				break;

			case ENUM_PAY_TYPE.PACKAGE:
				MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow();
				break;
			}
		}

		RestoreContinue(_RestoreCallback);
	}

	#endregion
}
