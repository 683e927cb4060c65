/*
 * Describes one giant together with the player's upgrades to it. Static stats come from a
 * GiantInfoData row, fetched through ClientDataManager by giant number. Three per-user levels
 * scale summon time, summon gauge and battle point rate linearly from those stats. The giant's
 * creature is created from the row's creature number, and its first skill and first passive hold
 * the skill and passive levels, capped at a maximum read from client data. setGiantSkillLevel
 * routes a numbered upgrade slot to the matching level.
 */
using UnityEngine;

public class Giant  {
    public struct GiantInfoData
    {
        
        public int GiantNo;
        public string GiantTitle;
        public int CreatureNo;
        public int GiantSummonTime;
        public float GiantSummonTimeLevel;
        public int GiantGauge;
        public int GiantGaugeLevel;
        public float GiantBattlePoint;
        public float GiantBattlePointLevel;
        public bool IsUpdated;
        public int GiantBuyPiece;

        /// <summary>
        /// Fills every field from one data row; the title is looked up in StringManager using the
        /// giant number as a string.
        /// </summary>
        public GiantInfoData(DataRow row)
        {
            this.GiantNo = (int)row["giant_no"];
            this.GiantTitle = SingleInstance<StringManager>.Instance.getGiantTitleString(this.GiantNo.ToString());
            this.CreatureNo = (int)row["giant_creature_no"];
            
            this.GiantSummonTime = (int)row["giant_summon_time"];
            this.GiantSummonTimeLevel = (float)row["giant_summon_time_per_level"];
            
            this.GiantGauge = (int)row["giant_summon_gauge"];
            this.GiantGaugeLevel = (int)row["giant_summon_gauge_per_level"];

            this.GiantBattlePoint = (float)row["giant_battle_point_rate"];
            this.GiantBattlePointLevel = (float)row["giant_battle_point_rate_per_level"];

            this.GiantBuyPiece = (int)row["giant_buy_piece"];
            
            // Only a stored value of exactly 1 counts as updated; any other number reads as false.
            this.IsUpdated =  ((int)row["giant_updated"] == 1) ? true : false;
        }
    }

    private int _UserGiantSummonTimeLevel;
    private int _UserGiantGaugeLevel;
    private int _UserGiantBattlePointLevel;

    private Giant.GiantInfoData InfoData;

    private bool _IsEnableGiant;

    protected Giant()
    {
        this._UserGiantGaugeLevel = 0;
        this._UserGiantSummonTimeLevel = 0;
        this._UserGiantBattlePointLevel = 0;
        
    }
    /// <summary>
    /// The creature must have at least one passive, because both the cap set here and
    /// GiantPassiveLevel index mPassiveList[0].
    /// </summary>
    public Giant(int GiantNo):this()
    {
        this.InfoData = SingleInstance<ClientDataManager>.Instance.getGiantData(GiantNo);

        this.UserCreature = new Creature(this.InfoData.CreatureNo);

        this.UserCreature.mSkill1.FixedMaxLevel = GiantSkillUpgradeMax;
        this.UserCreature.mPassiveList[0].FixedMaxLevel = GiantSkillUpgradeMax;
    }

    public int GiantNo
    {
        get
        {
            return InfoData.GiantNo;
        }
    }

    public string GiantName
    {
        get
        {
            return UserCreature.mInfo.CharName;
        }
    }

    public string GiantTitle
    {
        get
        {
            return InfoData.GiantTitle;
        }
    }

    public int GiantSummonGauge
    {
        get
        {
            // Base gauge minus the gauge-level reduction: a base of 100 with 5 per level at level
            // 3 gives 100 - 15 = 85.
            return InfoData.GiantGauge - GiantSummonGaugeReduce;
        }
    }

    public float GiantSummonTime
    {
        get
        {
            return GiantSummonTimeForLevel(this._UserGiantSummonTimeLevel);
        }
    }

    public float GiantBattlePointRate
    {
        get
        {
            return GiantBattlePointRateForLevel(this._UserGiantBattlePointLevel);
        }
    }

    public int GiantSummonGaugeReduce
    {
        get
        {
            return GiantSummonGaugeReduceForLevel(this._UserGiantGaugeLevel);
        }
    }

    /// <summary>
    /// Accepts any level, so a caller can get the value for a level other than the one currently
    /// stored.
    /// </summary>
    public int GiantSummonGaugeReduceForLevel(int Level)
    {
        return InfoData.GiantGaugeLevel * Level;
    }

    public float GiantBattlePointRateForLevel(int Level)
    {
        return InfoData.GiantBattlePoint + (InfoData.GiantBattlePointLevel * Level);
    }

    /// <summary>
    /// Example: a base of 30 with 0.5 per level at level 4 gives 30 + 2 = 32; the battle point rate
    /// uses the same base-plus-step form.
    /// </summary>
    public float GiantSummonTimeForLevel(int Level)
    {
        return InfoData.GiantSummonTime + (InfoData.GiantSummonTimeLevel * Level);
    }

    public string GiantComment
    {
        get
        {
            return UserCreature.mInfo.CharStory;
        }
    }
       
    public bool IsUpdated
    {
        get
        {
            return InfoData.IsUpdated;
        }
    }
    public bool IsEnableGiant
    {
        get
        {
            // True only when the flag has been set and the row marks the giant as updated; setting
            // the flag to true is not enough on its own.
            return _IsEnableGiant && IsUpdated;
        }
        set
        {
            _IsEnableGiant = value;
        }
    }
    public int GiantBuyPiece
    {
        get
        {
            return InfoData.GiantBuyPiece;
        }
    }

    public Creature UserCreature
    {
        get;
        set;
    }
    public int UserGiantSummonTimeLevel
    {
        get
        {
            return _UserGiantSummonTimeLevel;
        }
        set
        {
            this._UserGiantSummonTimeLevel = value;
        }
    }
    public int UserGiantGaugeLevel
    {
        get
        {
            return _UserGiantGaugeLevel;
        }
        set
        {
            this._UserGiantGaugeLevel = value;
        }
    }
    public int UserGiantBattlePointLevel
    {
        get
        {
            return _UserGiantBattlePointLevel;
        }
        set
        {
            this._UserGiantBattlePointLevel = value;
        }
    }

    public int GiantSkillLevel
    {
        get
        {
            return this.UserCreature.mSkill1.Level;
        }
        set
        {
            this.UserCreature.mSkill1.Level = value;
        }
    }
    public int GiantPassiveLevel
    {
        get
        {
            return this.UserCreature.mPassiveList[0].Level;
        }
        set
        {
            this.UserCreature.mPassiveList[0].Level = value;
        }
    }

    public static int GiantSkillUpgradeMax
    {
        get
        {
            // Parsed from client data on every read; int.Parse throws FormatException when the
            // stored text is not a whole number.
            return int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantSkillMaxUpgrade"));
        }
    }

    public static int getSkillPrice(int Level)
    {
        // Price grows linearly with level: a base price of 1000 at level 2 costs 1000 * 3 = 3000.
        return int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantSkillUpgradePrice")) * (Level + 1);
    }

    public void setGiantSkillLevel(int Index, int Level)
    {
        // Slot 0 is the passive, 1 the active skill, 2 summon time, 3 gauge and 4 battle point;
        // any other index changes nothing.
        switch (Index)
        {
            case 0:
                GiantPassiveLevel = Level;
                break;
            case 1:
                GiantSkillLevel = Level;
                break;
            case 2:
                UserGiantSummonTimeLevel = Level;
                break;
            case 3:
                UserGiantGaugeLevel = Level;
                break;
            case 4:
                UserGiantBattlePointLevel = Level;
                break;
        }
    }
}
