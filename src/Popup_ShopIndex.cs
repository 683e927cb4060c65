/*
 * Base for shop popups that exposes the selected cell and shop number through
 * Popup_ShopIndexInterface. requestLimitItemData asks the server for limited-item data for ShopNo
 * and passes the response to responseLimitItemData, which derived classes override.
 * UpdateLimitItem is the check they can use: it shows the time-limit message and returns false
 * when the response has an error key.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public interface Popup_ShopIndexInterface
{
	Popup_ShopIndex_Cell GetSelectedCell();
    int ShopNo { get; }
}

public abstract class Popup_ShopIndex<T, R> : PopupInstance<T>, Popup_ShopIndexInterface where T: Popup_ShopIndex<T, R> where R : Item
{
	protected ShopInterface ShopData;

	public abstract Popup_ShopIndex_Cell GetSelectedCell();

    /// <summary>
    /// -1 when no shop data is set, and requestLimitItemData then sends "-1" as shop_no.
    /// </summary>
    public int ShopNo { get {
        if (ShopData != null)
            return ShopData.ShopNo;
        else
            return -1;
    } }

	protected void requestLimitItemData()
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("shop_no", ShopNo.ToString());

		SingleInstance<NetworkManager>.Instance.requestApi("game_shop/shop_limit_item_view.php", param,
		                                                        delegate (JSONNode _node) 
		                                                        {
																	responseLimitItemData(_node);
																},
		                                                        Popup_Loading.LoadingType.Basic);
	}

	protected virtual void responseLimitItemData(JSONNode data)
	{
	}

	protected bool UpdateLimitItem(JSONNode data)
	{
		// Any "error" entry counts as failure, whatever its value.
		if(data["error"] != null)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("ShopTimeLimitMessage"), null);
			return false;
		}
		
		return true;
	}
}
