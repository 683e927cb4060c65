/*
 * Models an equipment item on top of Item: it loads extra equipment data in initDB, rebuilds its
 * option lists from server JSON, and derives grade, upgrade cost and clear price from rarity,
 * group and client data. Each Option is cloned from an InfoData template and given this Equip as
 * Parent and a value index. UpdateOptionData then turns that index into Value and display text,
 * scaling numeric values by the parent's Upgrade. ItemNo must be set before anything reads
 * InfoData, because the base setter is what triggers initDB. Integer state is stored as EncData
 * and read back through EncryptManager, and several client-data values are cached in statics after
 * their first read.
 */
using UnityEngine;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Text;

public class Equip : Item
{
    #region ENUM
    public enum ENUM_EQUIP_DETAIL_TYPE
    {
        SWORD,
        LANCE,
        BOW,
        HAMMER,
        STAFF,
        PLATE,
        LEATHER,
        LOB,
        ACC,
        ACC_ATT,
        ACC_DEF
    }
    
    public enum ENUM_EQUIP_TYPE
    {
        WEAPON,
        ARMOR,
        ACC,
        END
    }

    public enum ENUM_EQUIP_GRADE
    {
        NONE,
        GRADE_S,
        GRADE_A,
        GRADE_B
    }
    #endregion

    #region CLASS
    /// <summary>
    /// Per-equipment template data, fetched by ItemParam in initDB; its option lists hold the
    /// Option templates that setOptions and setTutorialEquip clone by index.
    /// </summary>
    public class EquipInfoData
    {
        public ENUM_EQUIP_TYPE EquipType = new ENUM_EQUIP_TYPE();
        public ENUM_EQUIP_DETAIL_TYPE EquipDetailType = new ENUM_EQUIP_DETAIL_TYPE();
        public int EquipGroup;
        public int EquipRandOptionCount;
        public List<Option> EquipMainOptionList = new List<Option>();
        public List<Option> EquipRandOptionList = new List<Option>();
        public List<Option> EquipTempRandOptionList = new List<Option>();
        public List<ENUM_CREATURE_TYPE> EquipEnableCreatureType = new List<ENUM_CREATURE_TYPE>();
        public ENUM_CREATURE_SIMPLE_TYPE EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.NONE;
        public bool IsCreatureTypeOne;
    }
    
    /// <summary>
    /// One stat line on a piece of equipment: a type, a percent flag and an ordered list of
    /// candidate values, one of which OptionIndexValue picks. Templates built from JSON are cloned
    /// for each Equip.
    /// </summary>
    public class Option : ICloneable
    {
        protected Option() { _ValueList = new List<EncData>(); Value = 0; }

        /// <summary>
        /// Expects a three-element array; any other count leaves the value list empty and the type
        /// at its default. An unknown type name also keeps the default type, and the name is still
        /// looked up from it. With the index at -1, UpdateOptionData builds range text, which does
        /// not read Parent.
        /// </summary>
        public Option(JSONNode OptionJson) : this()
        {
            // [옵션 타입명], [옵션 계산 타입], [ 옵션 벨류 list]
            // ex> ["ATTACK","%",[0,2,3,6]],
            if ( OptionJson.Count == 3)
            {
                if (Enum.IsDefined(typeof(ENUM_EQUIP_OPTION), OptionJson[0].Value) == true)
                {
                    _OptionType = (ENUM_EQUIP_OPTION)Enum.Parse(typeof(ENUM_EQUIP_OPTION), OptionJson[0].Value);
                }
                
                _OptionName = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder1.AppendFormat("EquipOption{0}", (int)OptionType).ToString());
                _IsPercent = OptionJson[1].Value.CompareTo("%") == 0;
                for (int i = 0; i < OptionJson[2].Count; i++)
                {
                    _ValueList.Add(EncryptManager.ConvertEncInt(OptionJson[2][i].AsInt));
                }
            }

            OptionIndexValue = -1;
            UpdateOptionData();
        }

        #region Variable
        private EncData _OptionIndexValue;
        private Equip _Parent;
        private ENUM_EQUIP_OPTION _OptionType = new ENUM_EQUIP_OPTION();
        private List<EncData> _ValueList;
        private string _OptionName;
        private bool _IsPercent;
        private EncData _Value;
        protected string _OptionValueComment;
        #endregion

        #region GET
        public Equip Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        public ENUM_EQUIP_OPTION OptionType { get { return _OptionType; } }
        public int Value
        {
            get
            {
                return EncryptManager.RevertEncInt(ref _Value);
            }
            set
            {
                _Value = EncryptManager.ConvertEncInt(value); 
            }
        }
        public string OptionName { get { return _OptionName; } }
        /// <summary>
        /// CRI, BLOCK and COOLDOWN always count as percent here, both for the % sign and for
        /// skipping upgrade scaling, whatever the JSON said; IsAddPercent keeps the raw "%" flag.
        /// </summary>
        public bool IsPercent 
        { 
            get 
            {
                if (OptionType == ENUM_EQUIP_OPTION.CRI
                    || OptionType == ENUM_EQUIP_OPTION.BLOCK
                    || OptionType == ENUM_EQUIP_OPTION.COOLDOWN)
                {
                    return true;
                }
                return _IsPercent; 
            }
        }
        public bool IsAddPercent { get { return _IsPercent; } }
        public string OptionValueComment { get { return _OptionValueComment; } }
        private List<EncData> ValueList { get { return _ValueList; } }
        public int OptionIndexValue 
        {
            get
            {
                return EncryptManager.RevertEncInt(ref _OptionIndexValue);
            }
            set
            {
                _OptionIndexValue = EncryptManager.ConvertEncInt(value); 
            }
        }

        /// <summary>
        /// MinValue and MaxValue are the first and last list entries, so the JSON order decides
        /// which end is which; an empty list gives 0.
        /// </summary>
        public int MinValue
        {
            get
            {
                if (ValueList.Count > 0)
                {
                    return getOptionValue(0);
                }

                return 0;
            }
        }
        public int MaxValue
        {
            get
            {
                if (ValueList.Count > 0)
                {
                    return getOptionValue(ValueList.Count - 1);
                }

                return 0;
            }
        }
        #endregion

        /// <summary>
        /// RevertEncInt takes its argument by ref and may change it, so the entry is copied out,
        /// reverted and written back, since a List element can't be passed by ref directly.
        /// </summary>
        private int getOptionValue(int index)
        {
            EncData encData = ValueList[index];
            int Result = EncryptManager.RevertEncInt(ref encData);
            ValueList[index] = encData;

            return Result;
        }

        
        /// <summary>
        /// Shared by every Option. float.MinValue marks it as unread, and it is parsed from the
        /// EquipUpgradePower client data the first time UpdateOptionData needs it.
        /// </summary>
        static private float UpgradePerPower = float.MinValue;
        /// <summary>
        /// OptionIndexValue 는 Equip에서 설정 한다.
        /// OptionIndexValue가 -1이면 UI에서 사용하기 위한 Min~Max 텍스트를 작성 한다.
        /// </summary>
        public void UpdateOptionData()
        { 
            if ( OptionIndexValue >= 0)
            {
                // Clamps the index into the value list, so 4 values with index 7 give index 3. The
                // list must not be empty in this branch, because index 0 is then read.
                int index = Mathf.Max(0, Mathf.Min( OptionIndexValue, ValueList.Count - 1));
                Value = getOptionValue(index);
                if ( IsPercent == false ) // 숫자인 경우 강화수치 반영
                {
                    if (UpgradePerPower == float.MinValue)
                    {
                        UpgradePerPower = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradePower"));
                    }
                    // Reads Parent.Upgrade, so Parent must be set first. Example: value 100, power
                    // 0.1 and Upgrade 3 give 100 * 1.3 = 130, rounded to an int.
                    Value = (Value * (1f + UpgradePerPower * Parent.Upgrade)).RoundToInt();
                }

                StringBuilder strBuilder = CommonNew.StrBuilder1;
                strBuilder.AppendFormat("{0}", Value);
                if ( IsPercent == true )
                {
                    strBuilder.Append("%");
                }

                _OptionValueComment = strBuilder.ToString();
            }
            else
            {
                StringBuilder strBuilder = CommonNew.StrBuilder1;

                // Builds "Min ~ Max" with a percent sign after each end when IsPercent is set, so
                // the values [0,2,3,6] as percent give "0% ~ 6%".
                for (int i = 0; i < 2; ++i)
                {
                    int Value = 0;
                    switch (i)
                    {
                        case 0: Value = MinValue;
                                break;
                        case 1: strBuilder.AppendFormat(" ~ ");
                                Value = MaxValue;
                                break;
                    }
                    strBuilder.AppendFormat("{0}", Value);

                    if (IsPercent == true)
                    {
                        strBuilder.Append("%");
                    }
                }

                _OptionValueComment = strBuilder.ToString();
            }
        }

        /// <summary>
        /// Grades by where the clamped index sits in the value list: the last entry is S, the one
        /// before it A, anything lower B. With [0,2,3,6], index 3 is S, 2 is A, and 0 or 1 is B; a
        /// one-value list is always S.
        /// </summary>
        public ENUM_EQUIP_GRADE OptionGrade
        {
            get
            {
                int index = Mathf.Max(0, Mathf.Min(OptionIndexValue, ValueList.Count - 1));
	            if (ValueList.Count - 1 == index)
	            {
		            return ENUM_EQUIP_GRADE.GRADE_S;
	            }
	            if(ValueList.Count - 2 == index)
	            {
		            return ENUM_EQUIP_GRADE.GRADE_A;
	            }
	            return ENUM_EQUIP_GRADE.GRADE_B;
            }
        }

        #region ICloneable
        /// <summary>
        /// Shallow copy: the clone shares _ValueList with the source. Fields later reassigned on
        /// the copy, such as Parent, OptionIndexValue and Value, leave the source unchanged.
        /// </summary>
        public object Clone()
        {
            Equip.Option Copy = null;
            Copy = this.MemberwiseClone() as Equip.Option;

            return Copy;
        }
        #endregion
    }
    #endregion

    #region VARIABLE

    /// <summary>
    /// setOptions adds main options first, then random ones. EquipGrade and the Upgrade setter
    /// treat OptionList[0] as the main option.
    /// </summary>
    protected List<Equip.Option> _OptionList;
    /// <summary>
    /// Temporary random options from element 10 of the equipment JSON, kept apart from OptionList.
    /// </summary>
    protected List<Equip.Option> _TempOptionList;
    /// <summary>
    /// Stays null until ItemNo is set and initDB runs, so every property that reads it throws
    /// before then.
    /// </summary>
    EquipInfoData InfoData = null;
    private Creature _Equipped = null;
    private EncData _Upgrade;
    private EncData _WhereEquiped;
    /// <summary>
    /// Static cache for MaxUpgrade; a Data of 0 means it has not been loaded yet.
    /// </summary>
    private static EncData _MaxUpgrade;
    private static int _MaxOptionValue;
    private bool _IsInfoEquip = false;
    private EncData _EquipTag;
    #endregion

    public Equip() : base()
    {
        _OptionList = new List<Option>();
        _TempOptionList = new List<Option>();

        Equipped = null;
        ItemAmount = 1;
        EquipExp = 0;
        Upgrade = 0;
    }

    /// <summary>
    /// Setting ItemNo triggers initDB, which loads both the item data and the equipment data.
    /// </summary>
    public Equip(int no)
        : this()
    {
        ItemNo = no;
    }

    #region GET | SET
    public List<Equip.Option> OptionList { get { return _OptionList; } }
    public List<Equip.Option> TempOptionList { get { return _TempOptionList; } }
    public List<ENUM_CREATURE_TYPE> EquipEnableCreatureType {get { return InfoData.EquipEnableCreatureType; }}
    public ENUM_CREATURE_SIMPLE_TYPE EquipEnableCreatureSimpleType { get { return InfoData.EquipEnableCreatureSimpleType; } }
    public bool IsCreatureTypeOne { get { return InfoData.IsCreatureTypeOne; } }
    public int EquipExp { get; set; }
    public int EquipResetCount { get; set; }
    #endregion

    #region override
    public override CommonObj.ENUM_BOX_TYPE BoxType { get { return CommonObj.ENUM_BOX_TYPE.GOOD; } }

    /// <summary>
    /// Returns the grade of OptionList[0] only for weapons and armor that are not info views and
    /// whose template has a main option; everything else gives NONE. OptionList[0] is the first
    /// entry setOptions added, which is the main option when the server sent one.
    /// </summary>
    public ENUM_EQUIP_GRADE EquipGrade // 무기/방어구만 처리
    {
        get
        {
            if ( IsInfoEquip == false )
            {
                if ( EquipType == Equip.ENUM_EQUIP_TYPE.WEAPON
                    || EquipType == Equip.ENUM_EQUIP_TYPE.ARMOR)
                {
                    if (IsMainOption == true
                        && OptionList.Count > 0)
                    { 
                        return OptionList[0].OptionGrade;
                    }
                }
            }

            return ENUM_EQUIP_GRADE.NONE;
        }        
    }
    #endregion

    ~Equip()
    {
        Equipped = null;
    }

    #region VARIABLE
    public Creature Equipped 
    {
        get { return _Equipped; }
        set { _Equipped = new WeakReference(value).Target as Creature; }
    }

    public int EquipLevel
    {
        get;
        set;
    }

    /// <summary>
    /// Example: rarity 3 with an even group gives 2*2+1+0 = 5; an odd group gives 6.
    /// </summary>
    private int EquipUpgradeRarity
    {
        get { return (2 * (ItemRarity - 1)) + 1 + (InfoData.EquipGroup % 2); }
    }

    /// <summary>
    /// Static caches shared by all Equips; int.MinValue means the value has not been read yet.
    /// </summary>
    private static int _UpgradeValue1 = int.MinValue;
    private static int _UpgradeValue2 = int.MinValue;

    public int EquipUpgradeExpValue
    {
        get 
        {
            int UpgradeRarity = EquipUpgradeRarity;

            if (_UpgradeValue1 == int.MinValue)
            {
                _UpgradeValue1 = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradeValue1"));
            }

            if (_UpgradeValue2 == int.MinValue)
            {
                _UpgradeValue2 = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradeValue2"));
            }

            // Computes v1 * r^3 + v2 * r, rounds it, then doubles it. With r = 5 that is (125*v1 +
            // 5*v2) rounded, times 2.
            return ((_UpgradeValue1 * Mathf.Pow(UpgradeRarity, 3) + _UpgradeValue2 * UpgradeRarity).RoundToInt() * 2); 
        }
    }

    public int Upgrade
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _Upgrade);
        }
        set
        {
            // A Data of 0 is taken as never set, so the old value counts as 0 without decoding. An
            // unchanged value returns before EquipType, and through it InfoData, is read.
            int BeforeUpgrade = (_Upgrade.Data != 0) ? Upgrade : 0;
            _Upgrade = EncryptManager.ConvertEncInt(value);
            int NowUpgrade = Upgrade;

            if (BeforeUpgrade == NowUpgrade)
            {
                return;
            }
            // Accessories skip the refresh. For other types only OptionList[0] is recomputed, so
            // that its numeric value picks up the new Upgrade; random options keep the text from
            // their last update.
            if (EquipType != ENUM_EQUIP_TYPE.ACC)
            {
                if (OptionList.Count > 0)
                {
                    OptionList[0].UpdateOptionData();
                }
            }
        }
    }

    /// <summary>
    /// Turns the stored slot into a zero-based index: 2 gives 1, while 1, 0 and negatives all give
    /// 0.
    /// </summary>
    public int WhereEquipToIndex()
    {
        int Where = WhereEuquip - 1;
        return Where < 0 ? 0 : Where;
    }

    public int WhereEuquip
    {
        get { return EncryptManager.RevertEncInt(ref _WhereEquiped); }
        set { _WhereEquiped = EncryptManager.ConvertEncInt(value); }
    }
    /// <summary>
    /// Asks the wearing Creature, if there is one, to recompute its status after this item changes.
    /// </summary>
    public void UpdateEquipped()
    {
        if (Equipped != null)
        {
            Equipped.updateStatus();
        }
    }
    public int EquipTag
    {
        get { return EncryptManager.RevertEncInt(ref _EquipTag); }
        set { _EquipTag = EncryptManager.ConvertEncInt(value); }
    }
    public ENUM_EQUIP_TYPE EquipType { get { return InfoData.EquipType; } }
    public ENUM_EQUIP_DETAIL_TYPE EquipDetailType { get { return InfoData.EquipDetailType; } }
    public bool IsInfoEquip { get { return _IsInfoEquip; } }
    public bool IsMainOption { get { return InfoData.EquipMainOptionList.Count > 0; } }
    public int RandOptionCount { get { return InfoData.EquipRandOptionCount; } }

    
    /// <summary>
    /// Rebuilds OptionList from fixed indices. It adds main template 0 at MainOptionIndex, plus
    /// random template SubOptionNoIndex at SubOptionIndex when that template exists. TempOptionList
    /// is left as it was.
    /// </summary>
    public void setTutorialEquip(int MainOptionIndex, int SubOptionNoIndex, int SubOptionIndex)
    {
        OptionList.Clear();

        if (InfoData.EquipMainOptionList.Count > 0)
        {
            Option option = InfoData.EquipMainOptionList[0].Clone() as Option;
            option.Parent = this;
            option.OptionIndexValue = MainOptionIndex;
            option.UpdateOptionData();
            OptionList.Add(option);
        }

        if (InfoData.EquipRandOptionList.Count > SubOptionNoIndex)
        {
            Option option = InfoData.EquipRandOptionList[SubOptionNoIndex].Clone() as Option;
            option.Parent = this;
            option.OptionIndexValue = SubOptionIndex;
            option.UpdateOptionData();
            OptionList.Add(option);
        }
    }
    /// <summary>
    /// Fills both lists with the InfoData template objects themselves, not clones. These keep index
    /// -1, so their OptionValueComment is the Min ~ Max text, and _IsInfoEquip makes EquipGrade
    /// return NONE.
    /// </summary>
    public void setInfoEquip()
    {
        _IsInfoEquip = true;
        OptionList.Clear();
        TempOptionList.Clear();

        if (InfoData.EquipMainOptionList.Count > 0)
        {
            OptionList.Add(InfoData.EquipMainOptionList[0]);
        }

        for (int i = 0; i < InfoData.EquipRandOptionList.Count; ++i)
        {
            OptionList.Add(InfoData.EquipRandOptionList[i]);
        }

        for (int i = 0; i < InfoData.EquipTempRandOptionList.Count; ++i)
        {
            TempOptionList.Add(InfoData.EquipTempRandOptionList[i]);
        }
    }
    #endregion VARIABLE
    
    #region INIT DATA

    /// <summary>
    /// Base initDB must run first: it loads the item data that ItemParam reads, and ItemParam is
    /// the key for the equipment data.
    /// </summary>
    protected override void initDB()
    {
        base.initDB();
        InfoData = SingleInstance<ClientDataManager>.Instance.getEquipInfoData(ItemParam);
    }

    /// <summary>
    /// Reads a positional array: 1 tag, 2 item number, 3 main options, 4 random options, 5 upgrade,
    /// 6 exp, 8 reset count, 9 slot, 10 temp options. Elements 0 and 7 are not read here.
    /// </summary>
    public void setJsonData(JSONNode data)
    {
        if (EquipTag != data[1].AsInt)
        {
            EquipTag = data[1].AsInt;
        }

        // ItemNo is only assigned when it differs, because each assignment reruns initDB. It must
        // come before Upgrade and setOptions, which both read InfoData.
        if (ItemNo != data[2].AsInt)
        {
            ItemNo = data[2].AsInt;
        }

        // Set before setOptions, so the rebuilt options are scaled by the new Upgrade when they
        // call UpdateOptionData.
        Upgrade = data[5].AsInt;

        EquipExp = data[6].AsInt;
        EquipResetCount = data[8].AsInt;

        WhereEuquip = data[9].AsInt;

        setOptions(data[3],
            data[4],
            data[10]);
    }

    void setOptions(JSONNode MainEquipOptions, JSONNode RandEquipOptions, JSONNode TempRandEquipOptions)
    {
        OptionList.Clear();
        TempOptionList.Clear();
        setOptions(InfoData.EquipMainOptionList, MainEquipOptions);
        setOptions(InfoData.EquipRandOptionList, RandEquipOptions);
        setTempOptions(InfoData.EquipTempRandOptionList, TempRandEquipOptions);
    }

    /// <summary>
    /// Each entry is [template index, value index]; for example [[0,3]] clones template 0 and picks
    /// value 3. Template indices past the end of the list are skipped without error.
    /// </summary>
    void setOptions(List<Option> FindOptionList, JSONNode EquipOptionData)
    {
        for (int i = 0; i < EquipOptionData.Count; ++i)
        {
            if (FindOptionList.Count > EquipOptionData[i][0].AsInt)
            {
                Option Tempitem = FindOptionList[EquipOptionData[i][0].AsInt].Clone() as Option;
                Tempitem.Parent = this;
                Tempitem.OptionIndexValue = EquipOptionData[i][1].AsInt;
                Tempitem.UpdateOptionData();
                OptionList.Add(Tempitem);
            }
        }
    }
    /// <summary>
    /// Same steps as setOptions, but the clones go into TempOptionList.
    /// </summary>
    void setTempOptions(List<Option> FindOptionList, JSONNode EquipOptionData)
    {
        for (int i = 0; i < EquipOptionData.Count; ++i)
        {
            if (FindOptionList.Count > EquipOptionData[i][0].AsInt)
            {
                Option Tempitem = FindOptionList[EquipOptionData[i][0].AsInt].Clone() as Option;
                Tempitem.Parent = this;
                Tempitem.OptionIndexValue = EquipOptionData[i][1].AsInt;
                Tempitem.UpdateOptionData();
                TempOptionList.Add(Tempitem);
            }
        }
    }

    private static float _EquipClearPrice = float.MinValue;
    
    /// <summary>
    /// Read from flexible client data on the first call and then kept encoded in the static field.
    /// </summary>
    public static int MaxUpgrade
    {
        get
        {
            if (_MaxUpgrade.Data == 0)
            {
                _MaxUpgrade = EncryptManager.ConvertEncInt(int.Parse(SingleInstance<ClientDataManager>.Instance.getFlexibleClientData("EquipMaxUpgrade")));
            }

            return EncryptManager.RevertEncInt(ref _MaxUpgrade);
        }
    }
    /// <summary>
    /// Divides rarity squared times 10 by EquipClearCashValue, which is cached after its first
    /// read; rarity 3 with a value of 2 gives 90 / 2 = 45.
    /// </summary>
    public int EquipClearPrice
    {
        get
        {
            if (_EquipClearPrice == float.MinValue)
            {
                _EquipClearPrice = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipClearCashValue"));
            }

        	// 레어리티 2제곱 * 10
            return (Mathf.Pow(ItemRarity, 2) * 10 / _EquipClearPrice).RoundToInt();
        } 
    }
    #endregion INIT DATA
    #region OVERRIDE
    /// <summary>
    /// Buying refers to the catalog item number; every other action uses this piece's EquipTag from
    /// the server.
    /// </summary>
    public override int ProductTag(ENUM_PRODUCT_ACTION_TYPE Type)
    {
        switch (Type)
        {
            case ENUM_PRODUCT_ACTION_TYPE.BUY: return ItemNo;
        }

        return EquipTag; 
    }

    /// <summary>
    /// The option lists are copied so that the clone can change them on its own. The cloned options
    /// point their Parent at the copy.
    /// </summary>
    public override object Clone()
    {
        // MemberwiseClone leaves the copy pointing at this object's lists, so the loops read the
        // original options and then swap in new lists. Equipped and InfoData stay shared with the
        // original.
        Equip Copy = null;
        Copy = this.MemberwiseClone() as Equip;
        // 옵션 및 임시옵션 복사 처리
        // Option 깊은 복사
        List<Option> TempList = new List<Option>();
        for ( int i = 0; i < Copy.OptionList.Count; ++i)
        {
            TempList.Add(Copy.OptionList[i].Clone() as Option);
            TempList[i].Parent = Copy;
        }
        Copy._OptionList = TempList;
        // TempOption 깊은 복사
        TempList = new List<Option>();
        for (int i = 0; i < Copy.TempOptionList.Count; ++i)
        {
            TempList.Add(Copy.TempOptionList[i].Clone() as Option);
            TempList[i].Parent = Copy;
        }
        Copy._TempOptionList = TempList;
        return Copy;
    }
    #endregion
}
