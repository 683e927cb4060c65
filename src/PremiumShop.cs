/*
 * Shop of items grouped by item type; the constructor forwards to Shop.
 */
using UnityEngine;

public class PremiumShop : Shop<Item.ENUM_ITEM_TYPE, Item>
{
    protected PremiumShop() { }
    public PremiumShop(int ShopNo, int RefreshTime) : base(ShopNo, RefreshTime) { }
}
