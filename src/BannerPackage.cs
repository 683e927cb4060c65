/*
 * A purchasable package banner for the current account. It keeps the payment keys from pay_key in
 * their JSON order, plus the buy count.
 */
using System.Collections.Generic;
using SimpleJSON;

public class BannerPackage : Banner
{
	public BannerPackage(JSONNode data) : base(data, MonoSingleInstance<AccountManager>.Instance.UserNo)
	{
		KeyList = new List<int>();
		JSONNode PayKeys = data["pay_key"];
		for (int i = 0; i < PayKeys.Count; i++)
		{
			KeyList.Add(PayKeys[i].AsInt);
		}
		EnableBuyCount = data["buy_count"].AsInt;
	}

	public List<int> KeyList { get; private set; }
	public int EnableBuyCount { get; private set; }

	public string PayPriceString(int Index)
	{
		// Index picks a key from KeyList, that key maps to a payment key, and the payment key maps
		// to its price text.
		return SingleInstance<ClientDataManager>.Instance.getPaymentPriceString(SingleInstance<ClientDataManager>.Instance.getPaymentKey(KeyList[Index]));
	}
}
