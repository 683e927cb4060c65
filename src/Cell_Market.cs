/*
 * Fills one market cell from a ShopItemInterface. Assigning UserItem sets the image, name, price,
 * an optional purchase-limit label and a background atlas chosen by rarity. It then shows either
 * rarity stars or a creature-type icon, depending on the item type. The star sprites are made on
 * the first equip item and reused later, so one cell can be refilled for different items.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell_Market : Common_Init
{
    public UILabel ItemNameLabel;
    public CommonPrice ItemPrice;
    public UIButton Button;
    public UILabel EnableCountLabel;
    public UISprite ItemSprite;
    public UIGrid GradeGrid;
    public UISprite EquipTypeSprite;
    public UISprite BgSprite;

    /// <summary>
    /// Created on the first EQUIP assignment and kept for the cell's lifetime; depth 9 is set only
    /// at that creation.
    /// </summary>
    List<UISprite> GradeStars;

    ShopItemInterface _UserItem;
    public ShopItemInterface UserItem
    {
        get
        {
            return _UserItem;
        }
        set
        {
            // Assigning null only stores it; the labels and sprites keep whatever the previous
            // item set.
            _UserItem = value;

            if (UserItem != null)
            {
                SingleInstance<GameManager>.Instance.setItemImage(ItemSprite, UserItem.UserItem);

                ItemNameLabel.text = UserItem.UserItem.ItemName;
                ItemPrice.setPrice(UserItem.UserItem, 1);
                EnableCountLabel.cachedGameObject.SetActive(UserItem.ProductIsLimit);

                // Shows remaining over limit; with limit 5 and 2 already bought, the label ends in
                // "3/5".
                if (UserItem.ProductIsLimit)
                    EnableCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0} : {1}/{2}",
                                                                   SingleInstance<StringManager>.Instance.getString("ShopEnableBuyCount"),
                                                                   (UserItem.ProductLimitAmount - UserItem.ProductNowAmount), UserItem.ProductLimitAmount).ToString();

                // The same name serves as both bundle name and asset name; rarity 3 gives
                // "UI_Shop_Rarity3_Atlas".
                string str = CommonNew.StrBuilder.AppendFormat("UI_Shop_Rarity{0}_Atlas", UserItem.UserItem.ItemRarity).ToString();
                BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(
                        str, str, true);

                switch (UserItem.UserItem.ItemType)
                {
                    case Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE:
                        GradeGrid.cachedGameObject.SetActive(false);
                        // A recipe carries its target equipment in ItemParam, so a temporary Equip
                        // is built just to read which creature types may use it. When
                        // Creature.IsEqualType accepts that list, the first entry's type icon is
                        // shown.
                        Equip e = new Equip(UserItem.UserItem.ItemParam);
                        if (Creature.IsEqualType(e.EquipEnableCreatureType))
                        {
                            EquipTypeSprite.cachedGameObject.SetActive(true);
                            EquipTypeSprite.spriteName = Creature.getTypeSpriteNameWithType(e.EquipEnableCreatureType[0]);
                        }
                        else
                        {
                            EquipTypeSprite.cachedGameObject.SetActive(false);
                        }

                        break;

                    case Item.ENUM_ITEM_TYPE.EQUIP:
                        GradeGrid.cachedGameObject.SetActive(true);
                        if (GradeStars == null)
                        {
                            GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid(GradeGrid);

                            for (int j = 0; j < GradeStars.Count; j++)
                            {
                                GradeStars[j].depth = 9;
                            }
                        }

                        for (int j = 0; j < GradeStars.Count; j++)
                        {
                            // Star j stays visible only while rarity exceeds j: rarity 3 shows
                            // stars 0, 1 and 2 and hides the rest. Reposition then re-lays the
                            // grid.
                            GradeStars[j].cachedGameObject.SetActive(UserItem.UserItem.ItemRarity > j);
                            SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[j], UserItem.UserItem.ItemRarity);
                        }

                        GradeGrid.Reposition();

                        // Here the item itself is cast to Equip, unlike the recipe case, which
                        // builds one from its parameter.
                        Equip ee = UserItem.UserItem as Equip;
                        if (Creature.IsEqualType(ee.EquipEnableCreatureType))
                        {
                            EquipTypeSprite.cachedGameObject.SetActive(true);
                            EquipTypeSprite.spriteName = Creature.getTypeSpriteNameWithType(ee.EquipEnableCreatureType[0]);
                        }
                        else
                        {
                            EquipTypeSprite.cachedGameObject.SetActive(false);
                        }

                        break;

                    // Other item types show neither stars nor a type icon.
                    default:
                        GradeGrid.cachedGameObject.SetActive(false);
                        EquipTypeSprite.cachedGameObject.SetActive(false);
                        break;
                }
            }
        }
    }
}
