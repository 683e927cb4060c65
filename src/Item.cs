/*
 * Base item type: reads one item's catalog record from ClientDataManager by ItemNo and exposes it
 * through the CommonObj and ProductInterface properties used for display and the shop. Setting
 * ItemNo calls the virtual initDB, so subclasses such as Equip load their extra data at the same
 * moment. Buy type and price are looked up by ItemBuyKey in dictionaries built from the row's
 * item_buy JSON, with "default" used when no key is set. MONEY items take their price from payment
 * data instead. The sell price and the parsing helpers map strings and rarity to values, with
 * fallbacks.
 */
using UnityEngine;
using SimpleJSON;
using System;
using System.Collections.Generic;

public class Item : CommonObj, ProductInterface
{
    #region ENUM
    public enum ENUM_ITEM_BUY_TYPE
    {
        GOLD,
        CASH,
        MONEY,
        STAMINA,
        GARNET,
        BEYOND,
        GIANT_PIECE,
        GUILD_COIN,
        RECYCLE,
        TICKET,

        FREE,
        EVOLUTION_FIRE1 = 100,
        EVOLUTION_FIRE2,
        EVOLUTION_FIRE3,
        EVOLUTION_FOREST1,
        EVOLUTION_FOREST2,
        EVOLUTION_FOREST3,
        EVOLUTION_WATER1,
        EVOLUTION_WATER2,
        EVOLUTION_WATER3,
        EVENT_POINT,
        EVENT_STAMINA,
    }

    public enum ENUM_ITEM_TYPE
    {
        ITEM,
        EQUIP,
        EQUIP_PULL,
        CREATURE_PULL,
        CREATURE_EXTEND,
        EQUIP_EXTEND,
        MATERIAL,
        COMBINE,
        BUFF,
        BUFF_TICKET,
        MATERIAL_RECIPE,
        CREATURE_SUMMON,
        CREATURE_SUMMON_TICKET,
        PREMIUM_MONTHLY_PAYMENT,
        SHOP_CASH,
        SHOP_GOLD,
        SHOP_STAMINA,
        SHOP_MEDAL,
        SHOP_GARNET,
        RANDOM_BOX,
        CREATURE_PIECE,
        EQUIP_PIECE,
        CREATURE_PIECE_BOX,
        SHOP_EVENT_STAMINA,
        SHOP_EVO_STONE_FIRE1,
        SHOP_EVO_STONE_FIRE2,
        SHOP_EVO_STONE_FIRE3,
        SHOP_EVO_STONE_WATER1,
        SHOP_EVO_STONE_WATER2,
        SHOP_EVO_STONE_WATER3,
        SHOP_EVO_STONE_FOREST1,
        SHOP_EVO_STONE_FOREST2,
        SHOP_EVO_STONE_FOREST3,
        SHOP_CREATURE_EXP
    }
    #endregion

    #region CLASS
    /// <summary>
    /// Catalog record built from one database row; Item reads it through InfoData.
    /// </summary>
    public class ItemInfoData
    {
        /// <summary>
        /// DB상의 고유 번호
        /// </summary>
        public int ItemNo;
        public string ItemName;
        public string ItemShortName;
        /// <summary>
        /// 희귀도. 1~
        /// </summary>
        public int ItemRarity;
        public string ItemComment;
        public Dictionary<string, int> ItemBuyPriceDic;
        public Dictionary<string, ENUM_ITEM_BUY_TYPE> ItemBuyTypeDic;
        public ENUM_ITEM_TYPE ItemType;
        public string ItemTypeString;
        public string ItemImage;
        public string ItemAtlas;
        public int ItemParam;
        public int ItemPayKey;
        public bool ItemIsEvent;
        public bool IsResource;

        protected ItemInfoData()
        {
            ItemBuyPriceDic = new Dictionary<string, int>();
            ItemBuyTypeDic = new Dictionary<string, ENUM_ITEM_BUY_TYPE>();
        }

        /// <summary>
        /// item_buy is a JSON object whose keys are buy keys and whose values are [buy type name,
        /// price]. Both dictionaries use the same keys, and a repeated key makes Dictionary.Add
        /// throw.
        /// </summary>
        public ItemInfoData(DataRow row) : this()
        {
            ItemNo = (int)row["item_no"];
            string ItemNameKey = (string)row["item_name_key"];
            ItemName = SingleInstance<StringManager>.Instance.getItemString(ItemNameKey);
            ItemShortName = SingleInstance<StringManager>.Instance.getItemShortString(ItemNameKey);
            // A short name equal to the key is set to null, so ItemShortName falls back to
            // ItemName.
            if (ItemShortName.CompareTo(ItemNameKey) == 0)
            {
                ItemShortName = null;
            }
            ItemRarity = (int)row["item_rarity"];
            ItemComment = string.Empty;
            JSONNode Node = JSON.Parse((string)row["item_buy"]);

            for (int i = 0; i < Node.Count; ++i)
            {
                ItemBuyTypeDic.Add(Node[i].Key, getItemBuyType(Node[i][0].Value));
                ItemBuyPriceDic.Add(Node[i].Key, Node[i][1].AsInt);
            }

            string strItemType = (string)row["item_type"];
            ItemType = getItemType(strItemType);
            ItemTypeString = strItemType;
            ItemImage = (string)row["item_img"];
            // For example, image "sword01" gives "Item_sword01_Atlas".
            ItemAtlas = CommonNew.StrBuilder.AppendFormat("Item_{0}_Atlas", ItemImage).ToString();
            ItemParam = (int)row["item_param"];
            ItemPayKey = (int)row["item_pay_key"];
            // These flags are stored as ints, and only 1 counts as true.
            ItemIsEvent = ((int)row["item_is_event"] == 1) ? true : false;
            IsResource = ((int)row["is_resource"] == 1) ? true : false;

            if (ItemType == ENUM_ITEM_TYPE.MATERIAL)
            {
                ItemComment = ItemComment.Replace(',', '\n');
            }
        }
    }
    #endregion

    #region OVERRIDE

    public Item()
    {
        _Type = ENUM_COMMON_TYPE.ITEM;
    }

    #endregion

    #region VARIABLE

    ItemInfoData InfoData = null;

    private int _ItemNo;

    #region GET | SET
    /// <summary>
    /// Each assignment reloads the data through the virtual initDB, so it must happen before any
    /// property backed by InfoData is read.
    /// </summary>
    public int ItemNo
    {
        get { return _ItemNo; }
        set
        {
            _ItemNo = value;
            initDB();
        }
    }

    public string ItemBuyKey { get; set; }

    public override int ObjectRarity
    {
        get { return ItemRarity; }
    }

    public override string ObjectName
    {
        get { return ItemName; }
    }

    public override string ObjectShortName
    {
        get { return ItemShortName; }
    }

    public override int ObjectAmount
    {
        get { return ItemAmount; }
    }

    public override string ObjectAtlas
    {
        get { return ItemAtlas; }
    }

    public override string ObjectImage
    {
        get { return ItemImage; }
    }

    public float ProductBuyPrice
    {
        get { return ItemBuyPrice; }
    }
    public string ProductBuyPriceString
    {
        get { return ItemBuyPriceString; }
    }
    public ENUM_ITEM_BUY_TYPE ProductBuyType
    {
        get { return ItemBuyType; }
    }
    /// <summary>
    /// Items report no purchase limit: the current and limit amounts are 0 and ProductIsLimit is
    /// false.
    /// </summary>
    public int ProductNowAmount
    {
        get { return 0; }
    }
    public bool ProductIsLimit 
    {
        get { return false; }
    }
    public int ProductLimitAmount
    {
        get { return 0; }
    }
    public string ProductName
    {
        get { return ItemName; }
    }

    public virtual bool ProductIsBuyFree
    {
        get { return false; }
    }

    public string ProductTypeString
    {
        get { return ItemTypeString; }
    }

    /// <summary>
    /// A plain Item identifies its product by ItemNo for every action; Equip overrides this.
    /// </summary>
    public virtual int ProductTag(ENUM_PRODUCT_ACTION_TYPE Type)
    {
        return ItemNo;
    }

    public string ProductSellMessage
    {
        get { return SingleInstance<StringManager>.Instance.getString("ConfirmSell"); }
    }

    /// <summary>
    /// Reads client data on every call. Materials look up their price by rarity in a JSON array, so
    /// rarity 2 reads element 1 and a rarity above the array length gives 0. Other items pay
    /// RaritySellPrice times rarity, for example 3 times the setting at rarity 3.
    /// </summary>
    public int ProductSellPrice
    {
        get
        {
            int Price = 0;

            switch (ItemType)
            {
                case ENUM_ITEM_TYPE.MATERIAL:
                    {
                        // MaterialSellPriceDatas 참조 하여 불러오자.
                        JSONNode node = JSONNode.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MaterialSellPriceDatas"));
                        if (ItemRarity <= node.Count)
                        {
                            Price = node[ItemRarity - 1].AsInt;
                        }
                    }
                    break;

                default:
                    {
                        // 기존 판매 금액 그대로,
                        int RaritySellPrice = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("RaritySellPrice"));
                        Price = RaritySellPrice * ItemRarity;
                    }
                    break;
            }
            

            return Price;
        }
    }
    #endregion
    #endregion
    
    #region GET | SET

    public int ShopNo { get; set; }
    /// <summary>
    /// Buy key used when ItemBuyKey is null or empty. It must exist in item_buy, or the dictionary
    /// lookups throw KeyNotFoundException.
    /// </summary>
    private static string BuyDefaultKey = "default";

    public int ProductPayKey
    {
        get
        {
            return InfoData.ItemPayKey;
        } 
    }

    public virtual string ItemName { get { return InfoData.ItemName; } }
    public string ItemShortName { get { return string.IsNullOrEmpty(InfoData.ItemShortName) ? ItemName : InfoData.ItemShortName; } }

    /// <summary>
    /// MONEY items get their price through the payment key mapped from ItemPayKey. All other buy
    /// types read the row's price under ItemBuyKey, or under the default key when none is set.
    /// </summary>
    public float ItemBuyPrice
    {
        get
        {
            switch (ItemBuyType)
            {
                case ENUM_ITEM_BUY_TYPE.MONEY:
                    {
                        return SingleInstance<ClientDataManager>.Instance.getPaymentPrice(SingleInstance<ClientDataManager>.Instance.getPaymentKey(ProductPayKey));
                    } 
                default:
                    {
                        if (string.IsNullOrEmpty(ItemBuyKey))
                        {
                            return InfoData.ItemBuyPriceDic[BuyDefaultKey];
                        }

                        return InfoData.ItemBuyPriceDic[ItemBuyKey];
                    }
            }
        }
    }

    /// <summary>
    /// MONEY uses the payment data's own price string; other buy types format the float price with
    /// ToString.
    /// </summary>
    public string ItemBuyPriceString
    {
        get
        {
            switch (ItemBuyType)
            {
                case ENUM_ITEM_BUY_TYPE.MONEY:
                    {
                        return SingleInstance<ClientDataManager>.Instance.getPaymentPriceString(SingleInstance<ClientDataManager>.Instance.getPaymentKey(ProductPayKey));
                    }
                default:
                    {
                        return ItemBuyPrice.ToString();
                    }
            }

        }
    }
    public int ItemAmount { get; set; }
    public virtual string ItemComment { get { return InfoData.ItemComment; } }

    public ENUM_ITEM_TYPE ItemType { get { return InfoData.ItemType; } }
    public virtual string ItemImage { get { return InfoData.ItemImage; } }
    public virtual string ItemAtlas { get { return InfoData.ItemAtlas; } }
    public int ItemParam { get { return InfoData.ItemParam; } }
    public virtual int ItemRarity { get { return InfoData.ItemRarity; } }
    /// <summary>
    /// Uses the same key choice as ItemBuyPrice, so the type and the price come from the same
    /// item_buy entry.
    /// </summary>
    public ENUM_ITEM_BUY_TYPE ItemBuyType 
    {
        get 
        {
            if (string.IsNullOrEmpty(ItemBuyKey))
            {
                return InfoData.ItemBuyTypeDic[BuyDefaultKey];
            }

            return InfoData.ItemBuyTypeDic[ItemBuyKey];
        }
    }

    /// <summary>
    /// Unknown names fall back to GOLD; a name only matches when it is exactly an enum name.
    /// </summary>
    public static ENUM_ITEM_BUY_TYPE getItemBuyType(string data)
    {
        ENUM_ITEM_BUY_TYPE itemBuyType = ENUM_ITEM_BUY_TYPE.GOLD;
        if (Enum.IsDefined(typeof(ENUM_ITEM_BUY_TYPE), data) == true)
        {
            itemBuyType = (ENUM_ITEM_BUY_TYPE)Enum.Parse(typeof(ENUM_ITEM_BUY_TYPE), data);
        }
        return itemBuyType;
    }

    /// <summary>
    /// Unknown names fall back to ITEM, the first enum value.
    /// </summary>
    public static ENUM_ITEM_TYPE getItemType(string data)
    {
        ENUM_ITEM_TYPE itemType = new ENUM_ITEM_TYPE();
        if (Enum.IsDefined(typeof(ENUM_ITEM_TYPE), data) == true)
        {
            itemType = (ENUM_ITEM_TYPE)Enum.Parse(typeof(ENUM_ITEM_TYPE), data);
        }
        else
        {
            itemType = ENUM_ITEM_TYPE.ITEM;
        }
        return itemType;
    }

    public virtual string ItemTypeString { get { return InfoData.ItemTypeString; } }
    public bool ItemIsEvent { get { return InfoData.ItemIsEvent; } }
    public bool IsResource { get { return InfoData.IsResource; } }
    #endregion

    /// <summary>
    /// Loads the catalog record for the current ItemNo. Equip's override calls this before it reads
    /// ItemParam.
    /// </summary>
    protected virtual void initDB()
    {
        InfoData = SingleInstance<ClientDataManager>.Instance.getItemInfoData(ItemNo);
    }
}
