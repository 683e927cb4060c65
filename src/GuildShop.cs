/*
 * Describes one guild-shop product built from a data row: the item to sell, the tab it appears on,
 * a beyond-level limit, and a per-grade count map whose lowest key becomes the minimum guild
 * grade. IsEnableBuy checks a user against these limits and returns a localized error text, or
 * null when the purchase is allowed.
 */
using System.Collections.Generic;
using UnityEngine;


public class GuildShop
{
    public enum ENUM_GUILD_SHOP_TAB { ITEM, EQUIP, CHARACTER }
    static private string GuildBuyKey = "GuildShop";

    protected GuildShop()
    {
        _GuildGradeCountDic = new Dictionary<int, int>();
    }
    public GuildShop(DataRow row):this()
    {
        // item_grade_count is a JSON object from grade number to count, e.g. {"3":5,"1":2} stores
        // 3 -> 5 and 1 -> 2 and gives a minimum grade of 1; an empty object leaves the minimum at
        // 0.
        SimpleJSON.JSONNode itemCount = SimpleJSON.JSON.Parse((string)row["item_grade_count"]);
        for (int i = 0; i < itemCount.Count; i++)
        {
            int Grade = int.Parse(itemCount[i].Key);
            if(GuildGradeCountDic.ContainsKey(Grade) == false)
            {
                GuildGradeCountDic.Add(Grade, 0);
            }
            // _MinimumGrade takes the first grade key, then the lowest of the keys.
            this._MinimumGrade = (i == 0) ? Grade : Mathf.Min(this._MinimumGrade, Grade);
            GuildGradeCountDic[Grade] = itemCount[i].AsInt;
        }
        this._LimitBeyondLevel = (int)row["beyond_level"];
        // The tab number maps by position: 0 ITEM, 1 EQUIP, 2 CHARACTER.
        this._GuildShopTab = (ENUM_GUILD_SHOP_TAB)(int)row["item_tab"];        
        this._GuildShopItem = SingleInstance<GameManager>.Instance.makeItem((int)row["item_no"]);
        // The buy key is set only when makeItem returned an item; otherwise GuildShopItem stays
        // null.
        if (this._GuildShopItem != null)
        {
            this._GuildShopItem.ItemBuyKey = GuildBuyKey;
        }
    }

    private int _LimitBeyondLevel;
    public int LimitBeyondLevel
    {
        get { return _LimitBeyondLevel; }
    }

    private ENUM_GUILD_SHOP_TAB _GuildShopTab;
    public ENUM_GUILD_SHOP_TAB GuildShopTab
    {
        get { return _GuildShopTab; }
    }
    private Dictionary<int, int> _GuildGradeCountDic;
    private Dictionary<int,int> GuildGradeCountDic
    {
        get { return _GuildGradeCountDic; }
    }
    public int getGuildGradeCount(int Grade)
    {
        if (GuildGradeCountDic.ContainsKey(Grade))
        {
            return GuildGradeCountDic[Grade];
        }
        else
        {
            return 0;
        }
    }
    private Item _GuildShopItem;
    /// <summary>
    /// 상품 아이템
    /// </summary>
    public Item GuildShopItem
    {
        get { return _GuildShopItem; }
    }

    private int _MinimumGrade;
    /// <summary>
    /// 상품 등급
    /// </summary>
    public int MinimumGrade
    {
        get { return _MinimumGrade; }
    }

    public string IsEnableBuy(User user)
    {        
        string Reason = null;
        bool isEnableGrade  = false;
        bool isEnableBeyond = false;
        if (user != null)
        {
            if (user.GuildData != null)
            {
                // Compares the guild grade's enum number with MinimumGrade: a SILVER guild (3)
                // passes a minimum of 2 and fails a minimum of 4.
                if ((int)user.GuildData.Grade >= this.MinimumGrade)
                {
                    isEnableGrade = true;
                }
            }
            // Any non-null user passes the beyond-level check, so the beyond-level message appears
            // only when user is null.
            isEnableBeyond = true;
        }        
        // The grade name is empty when there is no user or no guild data.
        string GradeName = (user != null && user.GuildData != null) ? SingleInstance<StringManager>.Instance.getString("GuildGradeName" + (int)user.GuildData.Grade) : string.Empty;
        var Str = CommonNew.StrBuilder;
        if (isEnableGrade == false)
        {           
            Str.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildShopGradeError"), GradeName);
        }
        if (isEnableBeyond == false)
        {
            // When both messages apply, a line break separates them.
            if (isEnableGrade == false)
            {
                Str.AppendLine();
            }
            Str.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildShopBeyondError"), this.LimitBeyondLevel);
        }
        // Reason stays null unless some message was appended.
        if (Str.Length > 0)
        {
            Reason = Str.ToString();
        }
        return Reason;
    }
}
