/*
 * Fills one guild shop entry from a GuildShop item when ShopItem is assigned. It sets the icon,
 * name, price, rarity background, grade stars and creature-type badge, then how many more the
 * player may buy and whether the entry is locked. All the work runs in the setter, so reassigning
 * redraws the cell, and a null assignment leaves the previous contents. EnableCount and IsLock
 * reflect the last assignment, while EnableGuildGrade reads the player's current guild grade on
 * every access.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class Cell_GuildShopItem : Common_Init
{
	public UILabel ItemNameLabel;
    public CommonPrice ItemPrice;
    [SerializeField] UILabel PriceLabel;
    [SerializeField] UISprite disableDim;
	public UIButton Button;
    public UISprite ItemSprite;
    public UIGrid GradeGrid;
    public UISprite EquipTypeSprite;
    public UISprite BgSprite;
    public UISprite LockSprite;
    public UILabel LockLabel;
    
    public GameObject BottomObj;

    public UILabel RestBuyCountLabel;

	List<UISprite> GradeStars;

    /// <summary>
    /// The allowance for the player's guild grade minus the number already bought of this item;
    /// nothing here clamps it at zero.
    /// </summary>
    int _enableCount = 0;
    public int EnableCount
    {
        get
        {
            return _enableCount;
        }
    }

    public bool EnableGuildGrade
    {
        get
        {
            // True when the player's current guild grade gives this item any purchase allowance.
            return _ShopItem.getGuildGradeCount((int)MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade) > 0;
        }
    }

    GuildShop _ShopItem;
    public GuildShop ShopItem
    {
        get { return _ShopItem; }
        set
        {
            _ShopItem = value;

            if (_ShopItem != null)
            {
                // Creature thumbnails keep unit scale, while item icons are drawn at 1.7 times.
                if (_ShopItem.GuildShopItem.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON)
                {
                    CreatureSummon creatureMat = _ShopItem.GuildShopItem as CreatureSummon;
					SingleInstance<GameManager>.Instance.setThumImage(ItemSprite, creatureMat.TargetCreature, true);
                    ItemSprite.cachedTransform.localScale = Vector3.one;
                }
                else
                {
                    SingleInstance<GameManager>.Instance.setItemImage(ItemSprite, _ShopItem.GuildShopItem, true);
                    ItemSprite.cachedTransform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
                }

                StringBuilder pNameSb = CommonNew.StrBuilder;
                pNameSb.Append(_ShopItem.GuildShopItem.ProductName);

                ItemNameLabel.text = pNameSb.ToString();

                ItemPrice.setPrice(_ShopItem.GuildShopItem.ItemBuyPrice, _ShopItem.GuildShopItem.ItemBuyType,false);

                // For example, rarity 3 loads an atlas named UI_MysticShop_Rarity3_Atlas, and that
                // name is used for both the bundle and the asset.
                string atlasStr = CommonNew.StrBuilder.AppendFormat("UI_MysticShop_Rarity{0}_Atlas", _ShopItem.GuildShopItem.ItemRarity).ToString();
                BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasStr, atlasStr);

                switch (_ShopItem.GuildShopItem.ItemType)
                {
                    case Item.ENUM_ITEM_TYPE.EQUIP:
                        {
                            GradeGrid.cachedGameObject.SetActive(true);
                            // Stars are created once per cell and set to depth 9; later
                            // assignments only toggle and recolour them.
                            if (GradeStars == null)
                            {
                                GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid(GradeGrid);
                                for (int loop = 0; loop < GradeStars.Count; loop++)
                                {
                                    GradeStars[loop].depth = 9;
                                }
                            }
                            for (int loop = 0; loop < GradeStars.Count; loop++)
                            {
                                // Shows the first ItemRarity stars: with rarity 3 and a five-star
                                // grid, indices 0 to 2 show and 3 to 4 hide.
                                GradeStars[loop].cachedGameObject.SetActive((loop < _ShopItem.GuildShopItem.ItemRarity));
                                SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[loop], _ShopItem.GuildShopItem.ItemRarity);
                            }

                            GradeGrid.Reposition();

                            Equip resultEquip = _ShopItem.GuildShopItem as Equip;
                            // The badge uses the first listed creature type and appears only when
                            // IsEqualType accepts the list.
                            if (Creature.IsEqualType(resultEquip.EquipEnableCreatureType))
                            {
                                EquipTypeSprite.cachedGameObject.SetActive(true);
                                EquipTypeSprite.spriteName = Creature.getTypeSpriteNameWithType(resultEquip.EquipEnableCreatureType[0]);
                            }
                            else
                            {
                                EquipTypeSprite.cachedGameObject.SetActive(false);
                            }
                        }
                        break;
                    case Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE:
                        GradeGrid.cachedGameObject.SetActive(false);
                        // A temporary Equip is built from ItemParam only to read its enabled
                        // creature types.
                        Equip resultEquipRecipe = new Equip(_ShopItem.GuildShopItem.ItemParam);
                        if (Creature.IsEqualType(resultEquipRecipe.EquipEnableCreatureType))
                        {
                            EquipTypeSprite.cachedGameObject.SetActive(true);
                            EquipTypeSprite.spriteName = Creature.getTypeSpriteNameWithType(resultEquipRecipe.EquipEnableCreatureType[0]);
                        }
                        else
                        {
                            EquipTypeSprite.cachedGameObject.SetActive(false);
                        }
                        break;
                    default:
                        GradeGrid.cachedGameObject.SetActive(false);
                        EquipTypeSprite.cachedGameObject.SetActive(false);
                        break;
                }

                _enableCount = _ShopItem.getGuildGradeCount((int)MonoSingleInstance<AccountManager>.Instance.Player.GuildData.Grade) - MonoSingleInstance<AccountManager>.Instance.Player.getGuildShopBuyCount(_ShopItem.GuildShopItem.ItemNo);
                string enableString = _ShopItem.IsEnableBuy(MonoSingleInstance<AccountManager>.Instance.Player);
                // IsEnableBuy returns null when buying is allowed; otherwise its message replaces
                // the count text and locks the entry.
                _IsLock = !(enableString == null);

                if (enableString == null)
                {
                    // For example, an allowance of 5 with 2 already bought shows the
                    // ShopEnableBuyCount text followed by ":3".
                    enableString = CommonNew.StrBuilder.AppendFormat("{0}:{1}", SingleInstance<StringManager>.Instance.getString("ShopEnableBuyCount"), _enableCount).ToString();
                }
                RestBuyCountLabel.text = enableString;

                disableDim.cachedGameObject.SetActive(_IsLock);
                LockSprite.cachedGameObject.SetActive(_IsLock);
                Button.isEnabled = !_IsLock;

                cachedTransform.localScale = new Vector3(0.88f, 0.88f, 1);
            }
        }
    }

    bool _IsLock = false;
    public bool IsLock
    {
        get
        {
            return _IsLock;
        }
    }
}
