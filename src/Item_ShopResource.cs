/*
 * Shop resource item whose display name is the base item's name used as a format string and filled
 * with an amount. initDB first fills it with ItemParam, then with base_count when shop bonus data
 * exists for this ItemNo. Setting BonusCount rebuilds the plain name for cash items (base plus
 * bonus) or the event name for other items (ItemParam plus bonus). IsEnableEvent then chooses
 * which of those names ItemName returns.
 */
using System.Collections.Generic;
using static CommonNew;

public class Item_ShopResource : Item
{
    int _BaseCount;
    int _BonusCount;

    string _OriginName;
    string _EventName;

    public int BaseCount { get { return _BaseCount; } }
    public int BonusCount
    {
        get
        {
            return _BonusCount;
        }
        set
        {
            _BonusCount = value;

            if (ItemType == Item.ENUM_ITEM_TYPE.SHOP_CASH)
            {
                // Example: the format "{0} Gems" with base 100 and bonus 20 gives "120 Gems".
                _OriginName = (StrBuilder.AppendFormat(base.ItemName, BaseCount + _BonusCount)).ToString();
            }
            else
            {
                // Non-cash items build the event amount from ItemParam rather than BaseCount.
                _EventName = (StrBuilder.AppendFormat(base.ItemName, ItemParam + _BonusCount)).ToString();
            }
        }
    }
    public string ItemOriginName { get { return _OriginName; } }
    /// <summary>
    /// For non-cash items, _EventName stays null until BonusCount has been assigned.
    /// </summary>
    public override string ItemName { get { return IsEnableEvent ? _EventName : _OriginName; } }
    public bool IsEnableEvent { get; set; }

    protected override void initDB()
    {
        base.initDB();
        _OriginName = (StrBuilder.AppendFormat(base.ItemName, ItemParam)).ToString();

        Dictionary<string, int> shopBonusData = SingleInstance<ClientDataManager>.Instance.getShopItemBonusData(ItemNo);

        if (shopBonusData != null)
        {
            int baseCount = 0;
            // A missing base_count gives 0, so the name shows 0.
            if(shopBonusData.ContainsKey("base_count"))
                baseCount = shopBonusData["base_count"];
            _BaseCount = baseCount;
            _OriginName = (StrBuilder.AppendFormat(base.ItemName, baseCount)).ToString();
            if (shopBonusData.ContainsKey("bonus_count"))
            {
                // The value is assigned through the property setter so that the bonus name is
                // rebuilt.
                BonusCount = shopBonusData["bonus_count"];
            }
            else
            {
                BonusCount = 0;
            }
        }
    }
}
