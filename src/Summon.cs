/*
 * Summon banner built from a JSON record. It passes the banner and link fields to BannerParent,
 * then reads the summon number, price and buy type, rarity bounds, free-summon interval, featured
 * creatures and optional daily limits. Free summons are checked against the player's per-summon
 * time table and the game clock. A static helper passes a summon list to the banner download as
 * BannerParent entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class Summon : BannerParent, SummonRarityInterface
{
	public enum ENUM_SUMMON_COUNT {
		SINGLE,
		MULTIPLE,
	}
	public enum ENUM_SUMMON_TYPE
	{
		CREATURE,
		WEAPON,
		ARMOR,
		ACC,
	}
	static private string SummonTypeCreature = "CREATURE";
	static private string SummonTypeEquip = "EQUIP";

	protected Summon(){}
	/// <summary>
	/// The base constructor runs first with b_url, l_url and l_type. Enum.Parse on s_type throws
	/// for text that is not a name in ENUM_SUMMON_TYPE.
	/// </summary>
	public Summon(JSONNode data) : base(data["b_url"].Value, data["l_url"].Value, (ClickedUrl.ViewOnline)data["l_type"].AsInt)
	{
		FolderName = "BannerSummon";
		SummonNo = data["s_n"].AsInt;
        Price = data["s_price"].AsInt;
        JSONNode CharData = data["s_char"];
        Priority = data["priority"].AsInt;
        SummonType = (ENUM_SUMMON_TYPE)System.Enum.Parse(typeof(ENUM_SUMMON_TYPE), data["s_type"].Value);
		BuyType = Item.getItemBuyType(data["s_price_type"].Value);
		FreeTime = data["f_time"].AsInt;
		FixedRarity = data["fixed_rarity"].AsInt;
		StartBenefitFixedRarity = data["benefit_rarity"].AsInt;
		MinRarity = data["min_rarity"].AsInt;
		MaxRarity = data["max_rarity"].AsInt;
		IsTutorial = data["is_tuto"].AsBool;
		// Each number in s_char becomes a new Creature. The list is created by a field
		// initializer, so it already exists when this loop runs.
		if(CharData != null)
		{
			for(int i =0; i<CharData.Count; i++)
			{
				Creature creature = new Creature(CharData[i].AsInt);
				SpecialCreatureList.Add(creature);
			}
		}
		
		// Both limits default to 0 and stay 0 for any part missing from daily_limit.
		DailyLimitCountSingle = 0;
		DailyLimitCountMultiple = 0;
		JSONNode DailyData = data["daily_limit"];
		if(DailyData != null)
		{
			JSONNode SingleData = DailyData["single"];
			if(SingleData != null)
			{
				DailyLimitCountSingle = SingleData.AsInt;
			}
			JSONNode MultipleData = DailyData["multiple"];
			if(MultipleData != null)
			{
				DailyLimitCountMultiple = MultipleData.AsInt;
			}
		}
	}
	public int DailyLimitCountSingle{get; private set;}
	public int DailyLimitCountMultiple{get; private set;}
	/// <summary>
	/// Converts a summon count into the count charged: 11 costs 10, and every other count costs
	/// itself.
	/// </summary>
	static public int getSummonPriceCount(int Count)
    {
        if(Count == 11)
            return 10;
        return Count;
    }
    public ENUM_SUMMON_TYPE SummonType { get; private set;}
    public int SummonNo {get; private set;}
    public int Price{get; private set;}
    /// <summary>
    /// A positive f_time marks the summon as having a free option.
    /// </summary>
    public bool IsFree
    {
        get
        {
            return FreeTime > 0;
        }
    }
    double _UserSummonTime;
    /// <summary>
    /// Refreshes the cached deadline from the player's table when it has an entry, and otherwise
    /// keeps the last cached value, which starts at 0. Returns the deadline minus NowTime, so a
    /// result of 0 or less means the free wait is over.
    /// </summary>
    public double UserSummonTime
    {
        get
        {
            if (MonoSingleInstance<AccountManager>.Instance.Player.SummonFreeTime.ContainsKey(SummonNo))
                _UserSummonTime = MonoSingleInstance<AccountManager>.Instance.Player.SummonFreeTime[SummonNo];
            return _UserSummonTime - GameManager.Instance.NowTime;
        }
    }
    /// <summary>
    /// Example: with FreeTime 60 and a stored deadline that has already passed, UserSummonTime is 0
    /// or less, so the summon is free. With no entry ever stored, the deadline is 0, so any
    /// positive NowTime also counts as passed.
    /// </summary>
    public bool IsFreeSummon
    {
        get
        {
            return (UserSummonTime <= 0) && IsFree;
        }
    }
	public int FreeTime{get; private set;}
	/// <summary>
	/// Copies the summons into a List&lt;BannerParent&gt;, because a List&lt;Summon&gt; cannot be
	/// passed as that type. Callback is handed on to the download.
	/// </summary>
	static public void RequestBanner(List<Summon> SummmonList, Action Callback)
	{
        List<BannerParent> _list = new List<BannerParent>();
		for(int i =0; i<SummmonList.Count; i++)
		{
			_list.Add(SummmonList[i]);
		}
        GameManager.Instance.DownloadBannerImage(_list, "BannerSummon", Callback);
	}

    /// <summary>
    /// CREATURE maps to the creature string, and WEAPON, ARMOR and ACC all map to the equip string.
    /// </summary>
    public string SummonString
	{
		get
		{
			switch(SummonType)
			{
			case ENUM_SUMMON_TYPE.CREATURE:
				return SummonTypeCreature;
			}
			return SummonTypeEquip;
		}
	}
	public int FixedRarity{get; private set;}
	public int StartBenefitFixedRarity{get; private set;}
	public int Priority{get; private set;}
	public Item.ENUM_ITEM_BUY_TYPE BuyType{get; private set;}
	private static List<string> _RequestImageUrl = new List<string>();
	private static List<string> RequestImageUrl
	{
		get
		{
			return _RequestImageUrl;
		}
	}
	
	private List<Creature> _SpecialCreatureList = new List<Creature>();
	public List<Creature> SpecialCreatureList
	{
		get
		{
			return _SpecialCreatureList;
		}
	}
	public int MinRarity{get; private set;}
	public int MaxRarity{get; private set;}
	public bool IsTutorial{get; private set;}
}
