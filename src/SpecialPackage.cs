/*
 * Builds a banner package from JSON: title, end date, monthly flag, optional level-package objects
 * keyed by their JSON keys, and one buy-count key per KeyList entry. A monthly pack can be bought
 * only once the player's premium monthly period has ended. Any other entry can be bought while its
 * count stays under EnableBuyCount. The status string shows the price while buying is open and a
 * completion text otherwise.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

// Buy counts are kept per "BannerNo-Index" key.
public class SpecialPackage : BannerPackage
{
	public SpecialPackage(JSONNode data) : base(data)
	{
		title = data["title"].Value;
		endDate = SingleInstance<GameManager>.Instance.ConvertToDateTime(data["end_date"].Value);
		isMonthlyPack = data["is_monthly"].AsBool;

		levelPackageObjsDic = new Dictionary<string, CommonObj>();
		JSONNode LevelPackage = data["level_package"];
		if (LevelPackage != null)
		{
			for (int i = 0; i < LevelPackage.Count; i++)
			{
				// Dictionary.Add throws if two level-package entries share a key.
				levelPackageObjsDic.Add(LevelPackage[i].Key, SingleInstance<GameManager>.Instance.MakeObj(LevelPackage[i]));
			}
		}

		BuyKeyList = new List<string>();
		for (int i = 0; i < KeyList.Count; i++)
		{
			// Keys join the banner number and the entry index; for example, BannerNo 7 with three
			// KeyList entries gives "7-0", "7-1" and "7-2".
			BuyKeyList.Add(CommonNew.StrBuilder.AppendFormat("{0}-{1}", BannerNo, i).ToString());
		}
	}

	public string title { get; private set; }
	public DateTime endDate { get; private set; }
	public bool isMonthlyPack { get; private set; }
	public bool isSelected { get; set; }
	public Dictionary<string, CommonObj> levelPackageObjsDic { get; private set; }
	public List<string> BuyKeyList { get; private set; }

	public bool isLevelPackage
	{
		// Any level-package object makes this a level package.
		get { return levelPackageObjsDic.Count > 0; }
	}

	public bool IsEnableBuy(int Index)
	{
		if (isMonthlyPack)
			return SingleInstance<GameManager>.Instance.NowDate >= MonoSingleInstance<AccountManager>.Instance.Player.PremiumMonthlyPaymentEndDate;

		// Index must fall within BuyKeyList; for example, EnableBuyCount 1 allows a buy only while
		// that key's count is 0.
		return MonoSingleInstance<AccountManager>.Instance.Player.getBannerPackageBuyCount(BuyKeyList[Index]) < EnableBuyCount;
	}

	public string getStatusString(int Index)
	{
		if (IsEnableBuy(Index))
			return PayPriceString(Index);

		return SingleInstance<StringManager>.Instance.getString("SpecialShopTip_BuyComplete");
	}
}
