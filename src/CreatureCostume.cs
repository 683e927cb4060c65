/*
 * Builds one creature costume record from a data row, turning its numeric and string columns into
 * typed fields, a list of stat options parsed from a JSON column, and the display name and atlas
 * names the UI loads. Most properties return values fixed at construction. IsDiscount, BuyPrice,
 * IsNew and IsEnableBuy are worked out again on each read from account, discount and clock state
 * held by shared managers. getCostumeStatus combines the costume type with a creature's rarity or
 * the player's costume state to decide whether the costume can be worn, must be bought, or is
 * denied.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

using SimpleJSON;
using static CommonNew;

public class CreatureCostume
{
    /// <summary>
    /// Sprite name that ImageName returns for every costume; the atlas that holds it is what
    /// changes from costume to costume, through AtlasName.
    /// </summary>
    static string IllustBattleImageName = "illust_battle";

    private string _Name;
    private string _AtlasName;
    private int _CostumeNo;
    private int _CreatureCostumeNo;
    private int _CreatureNo;
    private int _NeedRarity;
    private Item.ENUM_ITEM_BUY_TYPE _BuyPriceType;
    private int _BuyPrice;
    private bool _IsEnable;
    private ENUM_COSTUME_TYPE _CostumeType;
    /// <summary>
    /// Filled once by the constructor and handed out by Option as the same list object, so a caller
    /// that edits it changes this costume's options.
    /// </summary>
    private List<CostumeOption> _Option;
    private string _CutInAtlas;
    private string _IllustAtlas;
    private string _StageThumAtlas;
    private string _ThumAtlas;

    public enum ENUM_COSTUME_STATUS
    {
        DENY,
        BUY,
        ENABLE
    }

    public enum ENUM_COSTUME_TYPE
    {
        DEFAULT,
        GRADE,
        SKIN,
    }

    /// <summary>
    /// One stat bonus read from a two-element JSON array: element 0 is the option type number and
    /// element 1 its value, e.g. [4, 15] gives BLOCK with value 15.
    /// </summary>
    public struct CostumeOption
    {
        public enum ENUM_COSTUME_OPTION
        {
            NONE,
            PVP_ATT,
            CRITICAL,
            PVP_DEF,
            BLOCK,
            COOLDOWN,
            DROP_UP,
            SOUL_CHARGE,
        }

        private ENUM_COSTUME_OPTION _OptionType;
        private int _Value;

        public CostumeOption(JSONNode data)
        {
            // A type number with no matching member, such as 99, leaves the option as NONE instead
            // of an out-of-range enum value; the value is still read.
            _OptionType = ENUM_COSTUME_OPTION.NONE;
            if (Enum.IsDefined(typeof(ENUM_COSTUME_OPTION), data[0].AsInt))
            {
                _OptionType = (ENUM_COSTUME_OPTION)data[0].AsInt;
            }
            _Value = data[1].AsInt;
        }

        public ENUM_COSTUME_OPTION OptionType
        {
            get
            {
                return _OptionType;
            }
        }

        public int Value
        {
            get
            {
                return _Value;
            }
        }
    }

    protected CreatureCostume()
    {
    }

    /// <summary>
    /// Casts each named column straight to int or string. Names and atlas names are derived last
    /// because the switch reads CostumeType, CreatureNo, CreatureCostumeNo and NeedRarity through
    /// properties that need those fields already set.
    /// </summary>
    public CreatureCostume(DataRow row)
    {
        this._CostumeNo = (int)row["costume_no"];
        this._CreatureNo = (int)row["creature_no"];
        this._CreatureCostumeNo = (int)row["creature_costume_no"];
        this._BuyPrice = (int)row["buy_price"];
        this._NeedRarity = (int)row["need_rarity"];
        string buytype = (string)row["buy_type"];
        int costumetype = (int)row["costume_type"];
        // Each element of the option JSON array becomes one CostumeOption, in order; when parsing
        // gives null the list stays empty rather than null.
        _Option = new List<CostumeOption>();    
        JSONNode data =  JSON.Parse((string)row["option"]);
        if(data != null)
        {
            for(int i = 0; i < data.Count; ++i)
            {
                _Option.Add(new CostumeOption(data[i])); 
            }
        }
        // Unknown costume_type numbers fall back to SKIN, e.g. 7 gives SKIN while 1 gives GRADE.
        this._CostumeType = ENUM_COSTUME_TYPE.SKIN;
        if (Enum.IsDefined(typeof(ENUM_COSTUME_TYPE), costumetype))
        {
            this._CostumeType = (ENUM_COSTUME_TYPE)costumetype;
        }
        // buy_type is matched as text against the enum member names, case-sensitively; a string
        // that matches none falls back to CASH.
        this._BuyPriceType = Item.ENUM_ITEM_BUY_TYPE.CASH;
        if (Enum.IsDefined(typeof(Item.ENUM_ITEM_BUY_TYPE), buytype))
        {
            this._BuyPriceType = (Item.ENUM_ITEM_BUY_TYPE)Enum.Parse(typeof(Item.ENUM_ITEM_BUY_TYPE), buytype);
        }

        // GRADE and DEFAULT names use only the creature number, e.g. creature 101 gives
        // IllustBattle_101_Atlas, while SKIN also adds the costume number, e.g. creature 101
        // costume 2 gives IllustBattle_101_2_Skin_Atlas.
        switch (CostumeType)
        {
            case ENUM_COSTUME_TYPE.GRADE:
                _AtlasName = StrBuilder.AppendFormat("IllustBattle_{0}_Atlas", CreatureNo).ToString();
                _Name = SingleInstance<StringManager>.Instance.getCreatureNameString(CreatureNo.ToString());
                // Prefixes the required rarity to the creature name, e.g. NeedRarity 5 gives ★5, a
                // space, then the name.
                _Name = StrBuilder.AppendFormat("★{0} {1}", NeedRarity, _Name).ToString();
                _CutInAtlas = StrBuilder.AppendFormat("CutIn_{0}_Atlas", CreatureNo).ToString();
                _ThumAtlas = StrBuilder.AppendFormat("Creature_Thum_{0}_Atlas", CreatureNo).ToString();
                _StageThumAtlas = StrBuilder.AppendFormat("StageThum_{0}_Atlas", CreatureNo).ToString();
                _IllustAtlas = StrBuilder.AppendFormat("Illust_{0}_Atlas", CreatureNo).ToString();
                break;
            case ENUM_COSTUME_TYPE.SKIN:
                _AtlasName = StrBuilder.AppendFormat("IllustBattle_{0}_{1}_{2}", CreatureNo, CreatureCostumeNo, "Skin_Atlas").ToString();
                // The skin name is looked up under a key such as 101_2_Skin instead of the plain
                // creature number.
                _Name = SingleInstance<StringManager>.Instance.getCreatureNameString(StrBuilder.AppendFormat("{0}_{1}_{2}", CreatureNo, CreatureCostumeNo, "Skin").ToString());
                _CutInAtlas = StrBuilder.AppendFormat("CutIn_{0}_{1}_{2}", CreatureNo, CreatureCostumeNo, "Skin_Atlas").ToString();
                _ThumAtlas = StrBuilder.AppendFormat("Creature_Thum_{0}_{1}_{2}", CreatureNo, CreatureCostumeNo, "Skin_Atlas").ToString();
                _StageThumAtlas = StrBuilder.AppendFormat("StageThum_{0}_{1}_{2}", CreatureNo, CreatureCostumeNo, "Skin_Atlas").ToString();
                _IllustAtlas = StrBuilder.AppendFormat("Illust_{0}_{1}_{2}", CreatureNo, CreatureCostumeNo, "Skin_Atlas").ToString();
                break;
            default:
                _AtlasName = StrBuilder.AppendFormat("IllustBattle_{0}_Atlas", CreatureNo).ToString();
                _Name = SingleInstance<StringManager>.Instance.getCreatureNameString(CreatureNo.ToString());
                _CutInAtlas = StrBuilder.AppendFormat("CutIn_{0}_Atlas", CreatureNo).ToString();
                _ThumAtlas = StrBuilder.AppendFormat("Creature_Thum_{0}_Atlas", CreatureNo).ToString();
                _StageThumAtlas = StrBuilder.AppendFormat("StageThum_{0}_Atlas", CreatureNo).ToString();
                _IllustAtlas = StrBuilder.AppendFormat("Illust_{0}_Atlas", CreatureNo).ToString();
                break;
        }
    }
    /// <summary>
    /// Set from outside; when never set it is DateTime.MinValue, which makes IsNew false for any
    /// later current date.
    /// </summary>
    public DateTime EndNewDate { get; set; }
    /// <summary>
    /// Looked up on every read, so it follows the current discount data; true only when an entry
    /// exists for this CostumeNo and that entry reports IsEnable.
    /// </summary>
    public bool IsDiscount
    {
        get { 
            DiscountCreatureCostume discount = MonoSingleInstance<AccountManager>.Instance.DiscountCreatureCostumeData.getDiscount(CostumeNo);
            if(discount != null && discount.IsEnable)
            {
                return true;
            }
            return false;
        }
    }
    public string CutInAtlas
    {
        get { return _CutInAtlas; }
    }
    public string IllustAtlas
    {
        get { return _IllustAtlas; }
    }
    public string StageThumAtlas
    {
        get { return _StageThumAtlas; }
    }
    public string ThumAtlas
    {
        get { return _ThumAtlas; }
    }

    /// <summary>
    /// DEFAULT always gives ENABLE. GRADE gives ENABLE once the creature's CharRarity reaches
    /// NeedRarity, e.g. rarity 4 against a need of 5 falls through to DENY. SKIN gives BUY while
    /// IsEnableBuy holds and ENABLE otherwise. The creature argument is read only for GRADE.
    /// </summary>
    public ENUM_COSTUME_STATUS getCostumeStatus(Creature creature)
    {
        switch(CostumeType)
        {
            case ENUM_COSTUME_TYPE.DEFAULT:
                return ENUM_COSTUME_STATUS.ENABLE;
            case ENUM_COSTUME_TYPE.GRADE:
                if(creature.CharRarity >= NeedRarity)
                {
                    return ENUM_COSTUME_STATUS.ENABLE;
                }
                break;
            case ENUM_COSTUME_TYPE.SKIN:
                if(IsEnableBuy)
                {
                    return ENUM_COSTUME_STATUS.BUY;
                }
                else
                {
                    return ENUM_COSTUME_STATUS.ENABLE;
                }
        }
        return ENUM_COSTUME_STATUS.DENY;
    }

    public ENUM_COSTUME_TYPE CostumeType
    {
        get { return _CostumeType; }
    }


    public string Name
    {
        get { return _Name; }
    }

    public string AtlasName
    {
        get { return _AtlasName; }
    }

    public string ImageName
    {
        get { return IllustBattleImageName; }
    }

    public int CostumeNo
    {
        get { return _CostumeNo; }
    }

    public int CreatureCostumeNo
    {
        get { return _CreatureCostumeNo; }
    }

    public int CreatureNo
    {
        get { return _CreatureNo; }
    }

    public int NeedRarity
    {
        get { return _NeedRarity; }
    }

    /// <summary>
    /// Returns the discount entry's Price while IsDiscount holds, otherwise the row's buy_price;
    /// the entry is fetched again here because IsDiscount returns only a bool.
    /// </summary>
    public int BuyPrice
    {
        get {
            if (IsDiscount)
            {
                var dc = MonoSingleInstance<AccountManager>.Instance.DiscountCreatureCostumeData.getDiscount(CostumeNo);
                return dc.Price;
            }
            return _BuyPrice; 
        }
    }

    public Item.ENUM_ITEM_BUY_TYPE BuyPriceType
    {
        get { return _BuyPriceType; }
    }

    /// <summary>
    /// The comparison is inclusive, so a costume still counts as new at the exact EndNewDate
    /// instant.
    /// </summary>
    public bool IsNew
    {
        get
        {
            DateTime now = SingleInstance<GameManager>.Instance.NowDate;
            if (EndNewDate >= now)
            {
                return true;
            }
            return false;
        }
    }

    public bool IsEnable
    {
        get { return _IsEnable; }
    }

    public List<CostumeOption> Option
    {
        get
        {
            return _Option;
        }
    }

    /// <summary>
    /// Only skins can be bought: true when the player's IsEnableCostume check for this CostumeNo
    /// returns false, and false for DEFAULT and GRADE costumes.
    /// </summary>
    public bool IsEnableBuy
    {
        get
        {
            if (CostumeType == ENUM_COSTUME_TYPE.SKIN)
            {
                if (!MonoSingleInstance<AccountManager>.Instance.Player.IsEnableCostume(CostumeNo))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Formats the option at _iIndex as display text. An empty option list yields an empty string.
    /// SOUL_CHARGE uses the EquipOption10 text with "  +{0}% " appended, so a value of 10 ends in
    /// "+10% ".
    /// </summary>
    public string GetStringAbility(int _iIndex = 0)
    {
        if(Option.Count == 0)
        {
            return string.Empty;
        }
        CostumeOption opt = Option[_iIndex];
        if(opt.OptionType == CostumeOption.ENUM_COSTUME_OPTION.SOUL_CHARGE)
        {
            string szReturn = SingleInstance<StringManager>.Instance.getString("EquipOption10");
            szReturn = StrBuilder.Append(szReturn).Append("  +{0}% ").ToString();
            return StrBuilder.AppendFormat(szReturn, Option[_iIndex].Value).ToString();
        }
        // Other option types look up a format string keyed by the enum name, e.g. CRITICAL reads
        // CreatureInfoTransmission_CRITICAL, and fill in the option value; the key is built on
        // StrBuilder1 while the result is built on StrBuilder.
        return StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString(StrBuilder1.AppendFormat("CreatureInfoTransmission_{0}", Option[_iIndex].OptionType.ToString()).ToString()), Option[_iIndex].Value).ToString();
    }
}
