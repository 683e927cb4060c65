/*
 * Declares shop kinds for a marker whose own refresh sets nothing, so only the base delay check
 * changes its sprite.
 */
using UnityEngine;
using Strings;

public class ShopNewicon : NewIcon
{
    public enum ENUM_SHOP_TYPE
    {
        ALL,
        SUMMON_CREATURE,
        SUMMON_EQUIP,
        NONE
    }

    public ENUM_SHOP_TYPE CheckType;

    protected override void UpdateNewIcon()
    {
    }

    public static bool IsNewIcon(Item_Pull.ENUM_SUMMON_TYPE Type)
    {
        bool bFreeSumm = false;

        return bFreeSumm;
    }

}
