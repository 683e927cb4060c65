/*
 * Holds the sort and filter settings for a creature list: an order direction and category, plus
 * five lists of selected filter values that ignore repeated adds. sortType folds the direction and
 * category into a single UserBag sort value. resetFilterData empties every filter list, and Clone
 * produces a copy whose lists can be changed without affecting the original. The constructor
 * starts with battle point, high to low, and no filters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class CreatureSortFilter
{
    public enum ENUM_ORDER_DESC
    {
        DESC,
        ASC
    }

    /// <summary>
    /// Add is declared with new, not override, so the duplicate check runs only when the call goes
    /// through a CustomList reference; adds made through a List&lt;T&gt; reference, AddRange or
    /// Insert are not checked.
    /// </summary>
    public class CustomList<T> : List<T>
    {
        public CustomList() : base() { }
        /// <summary>
        /// Contains scans the list, so each Add costs time in proportion to the list length.
        /// </summary>
        public new void Add(T item)
        {
            if (!base.Contains(item))
            {
                base.Add(item);
            }
        }
    }

    public enum ENUM_ORDER_CAT
    {
        GAIN,
        LEVEL, 
        RARITY,
        LOCK,
        DISABLE,
        BATTLE_POINT,
        ATK,
        DEF,
        HP,
        BOOK
    }

    /// <summary>
    /// Together with orderCat, selects the sortType value: DESC maps to the *_HIGH sort types and
    /// ASC to the *_LOW ones.
    /// </summary>
    public ENUM_ORDER_DESC orderDesc;
    public ENUM_ORDER_CAT orderCat;
    /// <summary>
    /// Each of these lists is null only until the constructor calls resetFilterData; after that it
    /// exists and is cleared rather than replaced.
    /// </summary>
    public CustomList<int> RarityList = null;
    public CustomList<Creature.ENUM_CREATURE_ATTRIBUTE> AttributeList = null;
    public CustomList<ENUM_CREATURE_SIMPLE_TYPE> ClassList = null;
    public CustomList<Creature.Transmission.ENUM_TRANSMISSION_TYPE> TransList = null;
    public CustomList<int> ActList = null;

    public CreatureSortFilter()
    {
        orderDesc = ENUM_ORDER_DESC.DESC; 
        orderCat = ENUM_ORDER_CAT.BATTLE_POINT;
        resetFilterData();
    }
    /// <summary>
    /// Every ENUM_ORDER_CAT member has a case in both branches, e.g. ASC with LEVEL gives
    /// LEVEL_LOW; the BATTLE_POINT_HIGH start value survives only when orderCat holds a number
    /// outside the enum.
    /// </summary>
    public UserBag.ENUM_CREATURE_SORT_TYPE sortType
    {
        get
        {
            UserBag.ENUM_CREATURE_SORT_TYPE ret = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;
            if (orderDesc == ENUM_ORDER_DESC.DESC)
            {
                switch(this.orderCat)
                {
                    case ENUM_ORDER_CAT.BATTLE_POINT:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;
                        break;
                    case ENUM_ORDER_CAT.LEVEL:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.LEVEL_HIGH;
                        break;
                    case ENUM_ORDER_CAT.RARITY:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_HIGH;
                        break;
                    case ENUM_ORDER_CAT.GAIN:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.GAIN_HIGH;
                        break;
                    case ENUM_ORDER_CAT.ATK:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.ATK_HIGH;
                        break;
                    case ENUM_ORDER_CAT.DEF:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.DEF_HIGH;
                        break;
                    case ENUM_ORDER_CAT.HP:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.HP_HIGH;
                        break;
                    case ENUM_ORDER_CAT.BOOK:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.BOOK_HIGH;
                        break;
                    case ENUM_ORDER_CAT.LOCK:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.LOCK_HIGH;
                        break;
                    // DISABLE maps to PREVENT_HIGH here, and the ASC branch maps it to
                    // PREVENT_LOW.
                    case ENUM_ORDER_CAT.DISABLE:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.PREVENT_HIGH;
                        break;
                }

            }
            else
            {
                switch(this.orderCat)
                {
                    case ENUM_ORDER_CAT.BATTLE_POINT:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_LOW;
                        break;
                    case ENUM_ORDER_CAT.LEVEL:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.LEVEL_LOW;
                        break;
                    case ENUM_ORDER_CAT.RARITY:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_LOW;
                        break;
                    case ENUM_ORDER_CAT.GAIN:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.GAIN_LOW;
                        break;
                    case ENUM_ORDER_CAT.ATK:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.ATK_LOW;
                        break;
                    case ENUM_ORDER_CAT.DEF:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.DEF_LOW;
                        break;
                    case ENUM_ORDER_CAT.HP:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.HP_LOW;
                        break;
                    case ENUM_ORDER_CAT.BOOK:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.BOOK_LOW;
                        break;
                    case ENUM_ORDER_CAT.LOCK:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.LOCK_LOW;
                        break;
                    case ENUM_ORDER_CAT.DISABLE:
                        ret = UserBag.ENUM_CREATURE_SORT_TYPE.PREVENT_LOW;
                        break;
                }
            }
            return ret;
        }
    }

    /// <summary>
    /// Existing lists are cleared in place instead of replaced, so other code holding a reference
    /// to one of them sees it empty too. Creating them when null lets the constructor reuse this
    /// method.
    /// </summary>
    public void resetFilterData()
    {
        if(RarityList == null)
        {
            RarityList = new CustomList<int>();
        }
        else
        {
            RarityList.Clear();
        }

        if (AttributeList == null)
        {
            AttributeList = new CustomList<Creature.ENUM_CREATURE_ATTRIBUTE>();
        }
        else
        {
            AttributeList.Clear();
        }

        if (ClassList == null)
        {
            ClassList = new CustomList<ENUM_CREATURE_SIMPLE_TYPE>();
        }
        else
        {
            ClassList.Clear();
        }

        if (TransList == null)
        {
            TransList = new CustomList<Creature.Transmission.ENUM_TRANSMISSION_TYPE>();
        }
        else
        {
            TransList.Clear();
        }

        if (ActList == null)
        {
            ActList = new CustomList<int>();
        }
        else
        {
            ActList.Clear();
        }
    }

    /// <summary>
    /// MemberwiseClone copies orderDesc and orderCat but leaves the clone sharing the five list
    /// references, so each list is replaced with a new CustomList and refilled element by element.
    /// </summary>
    public CreatureSortFilter Clone()
    {
        CreatureSortFilter ret = MemberwiseClone() as CreatureSortFilter;
        ret.RarityList = new CustomList<int>();
        ret.AttributeList = new CustomList<Creature.ENUM_CREATURE_ATTRIBUTE>();
        ret.ClassList = new CustomList<ENUM_CREATURE_SIMPLE_TYPE>();
        ret.TransList = new CustomList<Creature.Transmission.ENUM_TRANSMISSION_TYPE>();
        ret.ActList = new CustomList<int>();
        // Copying through CustomList.Add keeps the element order and skips any repeated value.
        for(int i = 0; i < RarityList.Count; ++i)
        {
            ret.RarityList.Add(RarityList[i]);
        }
        for (int i = 0; i < AttributeList.Count; ++i)
        {
            ret.AttributeList.Add(AttributeList[i]);
        }
        for (int i = 0; i < ClassList.Count; ++i)
        {
            ret.ClassList.Add(ClassList[i]);
        }
        for (int i = 0; i < TransList.Count; ++i)
        {
            ret.TransList.Add(TransList[i]);
        }
        for (int i = 0; i < ActList.Count; ++i)
        {
            ret.ActList.Add(ActList[i]);
        }
        return ret;
    }
}
