using System;
using UnityEngine;

/// <summary>
/// One donation option from a table row: amount range, currency and payout rates.
/// </summary>
public struct GuildDonation
{
    public GuildDonation(DataRow row)
    {
        _No = (int)row["donation_no"];
        _Min = (int)row["donation_min"];
        _Max = (int)row["donation_max"];
        string TypeValue = (string)row["donation_type"];
        // Currency names that are not enum members fall back to GOLD; the name match is
        // case-sensitive.
        _Type = Item.ENUM_ITEM_BUY_TYPE.GOLD;
        if (Enum.IsDefined(typeof(Item.ENUM_ITEM_BUY_TYPE), TypeValue))
        {            
            _Type = (Item.ENUM_ITEM_BUY_TYPE)Enum.Parse(typeof(Item.ENUM_ITEM_BUY_TYPE), TypeValue);
        }
        _PerCoin   = (float)row["donation_per_coin"];                
        _PerPoint = (float)row["donation_per_point"];

    }

    private int _No;
    /// <summary>
    /// 항목 번호
    /// </summary>
    public int No
    {
        get { return _No; }
    }

    private int _Min;
    /// <summary>
    /// 항목 최소값
    /// </summary>
    public int Min
    {
        get { return _Min; }
    }

    private int _Max;
    /// <summary>
    /// 항목 최대값
    /// </summary>
    public int Max
    {
        get { return _Max; }
    }

    private Item.ENUM_ITEM_BUY_TYPE _Type;
    /// <summary>
    /// 항목 화폐 타입
    /// </summary>
    public Item.ENUM_ITEM_BUY_TYPE Type
    {
        get { return _Type; }
    }

    private float _PerCoin;
    /// <summary>
    /// 항목 지급 주화 배율
    /// </summary>
    public float PerCoin
    {
        get { return _PerCoin; }
    }

    private float _PerPoint;
    /// <summary>
    /// 항목 지급 포인트 배율
    /// </summary>
    public float PerPoint
    {
        get { return _PerPoint; }
    }
}
