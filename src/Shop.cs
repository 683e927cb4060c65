/*
 * Generic shop that keeps shop items in lists grouped by key, along with a shop number, a limit
 * flag and a refresh deadline. A shop built with a positive refresh time is flagged as having a
 * limited list. ClearLimitItem strips every item that has a purchase limit. ShopItem wraps one
 * item, passes most product queries through to it, and tracks bought amounts against the allowed
 * amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop<T, R> : ShopInterface where R : Item
{
    /// <summary>
    /// A key's list is created on the first setShopData for that key. Keys that were never added
    /// have no entry.
    /// </summary>
    private Dictionary<T, List<ShopItem<R>>> ShopListDic;

    protected Shop()
    {
        ShopListDic = new Dictionary<T, List<ShopItem<R>>>();
    }
    protected Shop(int ShopNo, int RefreshTime) : this()
    {
        // A refresh time of 0 or less leaves IsLimitList false.
        _IsLimitList = RefreshTime > 0;
        _ShopNo = ShopNo;
    }

    /// <summary>
    /// The setter stores an absolute deadline, but the getter returns the time left before it
    /// (deadline minus NowTime). Reading back a value just set therefore gives a different number,
    /// and it turns negative once the deadline passes.
    /// </summary>
    public double RefreshTime
    {
        get { return _RefreshTime - GameManager.Instance.NowTime; }
        set { _RefreshTime = value; }
    }

    private int _ShopNo;
    public int ShopNo
    {
        get { return _ShopNo; }
    }
    private bool _IsLimitList;
    public bool IsLimitList
    {
        get { return _IsLimitList; }
    }
    public virtual void setShopData(T key, ShopItem<R> value)
    {
        if (!ShopListDic.ContainsKey(key))
        {
            ShopListDic.Add(key, new List<ShopItem<R>>());
        }
        ShopListDic[key].Add(value);
    }
    /// <summary>
    /// Returns the live list, so changes to it change the shop. For a key with no items it returns
    /// null, not an empty list.
    /// </summary>
    public List<ShopItem<R>> getShopData(T key)
    {
        if (ShopListDic.ContainsKey(key))
        {
            return ShopListDic[key];
        }
        return null;
    }

    double _RefreshTime;
    
    /// <summary>
    /// Removes items in place. The index advances only when nothing is removed, so the item that
    /// shifts into slot i is still checked. Only the lists are changed, not the dictionary, so the
    /// enumerator stays valid. Lists that become empty remain in the dictionary.
    /// </summary>
    public void ClearLimitItem()
    {
        Dictionary<T, List<ShopItem<R>>>.Enumerator EnumList = ShopListDic.GetEnumerator();
        while (EnumList.MoveNext())
        {
            int i = 0;
            while (i < EnumList.Current.Value.Count)
            {
                if (EnumList.Current.Value[i].ProductIsLimit == true)
                {
                    EnumList.Current.Value.RemoveAt(i);
                    continue;
                }
                i++;
            }
        }
    }
}

/// <summary>
/// Wraps one item for sale. A LimitAmount of 0 means unlimited, and NowAmount counts how many have
/// been bought so far.
/// </summary>
public class ShopItem<T> : ShopItemInterface, ProductInterface where T : Item
{
    private T _TargetItem;
    protected ShopItem() { }
    public ShopItem(T item, int NowAmount = 0, int LimitAmount = 0)
    {
        _LimitAmount = LimitAmount;
        _NowAmount = NowAmount;
        _TargetItem = item;
    }
    public Item UserItem
    {
        get
        {
            return _TargetItem;
        }
    }
    public float ProductBuyPrice
    {
        get
        {
            return _TargetItem.ItemBuyPrice;
        }
    }
    public string ProductBuyPriceString
    {
        get
        {
            return _TargetItem.ItemBuyPriceString;
        }
    }
    public Item.ENUM_ITEM_BUY_TYPE ProductBuyType
    {
        get
        {
            return _TargetItem.ItemBuyType;
        }
    }
    public string ProductName
    {
        get
        {
            return _TargetItem.ObjectName;
        }
    }
    public T TargetItem
    {
        get { return _TargetItem; }
    }

    private int _NowAmount;
    public int ProductNowAmount
    {
        get
        {
            return _NowAmount;
        }
        set
        {
            _NowAmount = value;
        }
    }

    public bool ProductIsLimit
    {
        get
        {
            return ProductLimitAmount > 0;
        }
    }
    /// <summary>
    /// Example: with limit 3, a NowAmount of 2 is buyable and 3 is not. With limit 0 the item is
    /// always buyable, whatever NowAmount is.
    /// </summary>
    public bool ProductIsBuy
    {
        get
        {
            return ProductIsLimit == false || ProductLimitAmount > ProductNowAmount;
        }
    }
    private int _LimitAmount;
    public int ProductLimitAmount
    {
        get
        {
            return _LimitAmount;
        }
    }
    public bool ProductIsBuyFree
    {
        get
        {
            return false;
        }
    }
    public string ProductTypeString
    {
        get
        {
            return _TargetItem.ItemTypeString;
        }
    }
    public int ProductTag(ENUM_PRODUCT_ACTION_TYPE Type)
    {
        return _TargetItem.ProductTag(Type);
    }
    public string ProductSellMessage
    {
        get
        {
            return _TargetItem.ProductSellMessage;
        }
    }
    public int ProductSellPrice
    {
        get
        {
            return _TargetItem.ProductSellPrice;
        }
    }
    public bool IsProductLock(bool IsMessage = true)
    {
        return _TargetItem.IsProductLock(IsMessage);
    }
    /// <summary>
    /// This comes from the wrapped item, not from the Shop that holds the entry.
    /// </summary>
    public int ShopNo
    {
        get
        {
            return _TargetItem.ShopNo;
        }
    }
    public int ProductPayKey
    {
        get
        {
            return _TargetItem.ProductPayKey;
        }
    }
}
