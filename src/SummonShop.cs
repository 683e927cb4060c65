/*
 * Shop of pull items grouped by summon type; the constructor forwards to Shop.
 */
using UnityEngine;

public class SummonShop : Shop<Item_Pull.ENUM_SUMMON_TYPE, Item_Pull>
{
    protected SummonShop() { }
    public SummonShop(int ShopNo, int RefreshTime) : base(ShopNo, RefreshTime) { }
}
