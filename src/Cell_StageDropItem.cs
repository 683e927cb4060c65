/*
 * A drop-item cell that, when given a material item, also shows how many of that item the player
 * holds.
 */
using UnityEngine;

public class Cell_StageDropItem : Cell_ItemDefaultInfo
{
    public override CommonObj UserObj
    {
        get
        {
            return base.UserObj;
        }
        set
        {
            // The base setter runs first, so the base display is filled in before the count label
            // is changed.
            base.UserObj = value;
            if (UserObj != null && UserObj.Type == CommonObj.ENUM_COMMON_TYPE.ITEM)
            {
                Item NowItem = UserObj as Item;
                if (NowItem.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL)
                {
                    ItemCountLabel.cachedGameObject.SetActive(true);

                    int HaveCount = 0;
                    // Looks up the bag's material list by item number. If the player has none, the
                    // label reads 0.
                    Item FindObj = MonoSingleInstance<AccountManager>.Instance.Player.Bag.MaterialList.Find((Item target) => target.ItemNo == NowItem.ItemNo);
                    if (FindObj != null) HaveCount = FindObj.ItemAmount;

                    ItemCountLabel.text = HaveCount.ToString();
                }
            }
        }
    }
}
