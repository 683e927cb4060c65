/*
 * Stage definition loaded from a database row. It holds the stage's identity (main number, sub
 * number, level), stamina cost, boss, and normal and minion creatures resolved from the client
 * creature list. It also holds the clear reward, bonus type and linked quest. Access state is
 * worked out on every read from the player's StageData entry for MainNo. In that entry, element
 * [1] is compared with the stage level and element [0] with the sub number.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Stage
{
	public enum ENUM_STAGE_BONUS_TYPE
	{
		NONE,
		EXP,
		GOLD,
	}
	public enum ENUM_STAGE_TYPE
	{
		IN, VIEW, LOCK,
	}
	public struct MonsterInfo{
		public int No;
		public int Rarity;
	}
	private List<Creature> _NormalList;
	private List<Creature> _MinionList;
	private Creature _Boss;
	private StageHistory _History;
	
	private string _StageMap;
	private int _StageClearCount;
	private CommonObj _StageClearReward;
	private ENUM_STAGE_BONUS_TYPE _BonusType;
	private int _StageBattlePoint;
	private string _StageName;
	private int _MainNo;
    private int _StageNo;
	private int _StageLevel;
	private int _StageStamina;
	private int _BuffLevel;
	string _StageLimitScenario;
	private ENUM_STAGE_TYPE _StageType;
	Quest _StageQuest;
	protected Stage()
	{
		_NormalList = new List<Creature>();
		_MinionList = new List<Creature>();
        isLastStage = false;
    }
	/// <summary>
	/// Each column is cast directly, so a missing column or a column of the wrong type throws. Boss
	/// is null when no creature has the boss number.
	/// </summary>
	public Stage(DataRow StageDBData) : this()
	{
		_MainNo = (int)StageDBData["stage_main_no"];
		_StageNo = (int)StageDBData["stage_sub_no"];
		// The name key is "main-sub", so main 3 and sub 5 give "3-5".
		_StageName = SingleInstance<StringManager>.Instance.getStageNameString(CommonNew.StrBuilder.AppendFormat("{0}-{1}", _MainNo, _StageNo).ToString());
		_StageLevel = (int)StageDBData["stage_level"];
		_StageStamina = (int)StageDBData["stage_stamina"];
		_StageLimitScenario = (string)StageDBData["stage_limit_scenario"];
		int BossNo = (int)StageDBData["stage_boss_no"];
		_Boss = ClientDataManager.Instance.getAllCreatureList().Find(target => target.mInfo.CharNo == BossNo);
        JSONNode MonstersNoData = JSON.Parse((string)StageDBData["stage_monsters_no"]);
        _BuffLevel = (int)StageDBData["stage_buff_level"];
        QuestNo = (int)StageDBData["quest_no"];
		// stage_monsters_no is a JSON array of arrays of creature numbers. Each number is added
		// only once, to NormalList for the five combat types or to MinionList for MINION. Unknown
		// numbers and creatures of other types are skipped.
		for(int i = 0; i < MonstersNoData.Count; i++)
		{
			JSONNode _Monster = MonstersNoData[i];
			for(int j = 0; j < _Monster.Count; j++)
			{
				int CreatureNo= _Monster[j].AsInt;
				if(NormalList.Find(target => target.mInfo.CharNo == CreatureNo) != null)
					continue;
				if(MinionList.Find(target => target.mInfo.CharNo == CreatureNo) != null)
					continue;
				Creature _Creature = ClientDataManager.Instance.getAllCreatureList().Find(target => target.mInfo.CharNo == CreatureNo);
				if(_Creature == null)
					continue;
				switch(_Creature.mInfo.CharType)
				{
				case ENUM_CREATURE_TYPE.TANKER:
				case ENUM_CREATURE_TYPE.MILLE_DEALER:
				case ENUM_CREATURE_TYPE.RANGE_DEALER:
				case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER:
				case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER:
					NormalList.Add(_Creature);
					break;
				case ENUM_CREATURE_TYPE.MINION:
					MinionList.Add(_Creature);
					break;
				}
			}
		}
		
		_StageClearCount = (int)StageDBData["stage_clear_count"];
        JSONNode StageClearRewardData = JSON.Parse((string)StageDBData["stage_clear_reward"]);
        _StageClearReward = GameManager.Instance.MakeObj(StageClearRewardData);
        _StageMap = (string)StageDBData["stage_area_info"];
		// Enum.Parse throws when the bonus text is not a name in ENUM_STAGE_BONUS_TYPE.
		_BonusType = (ENUM_STAGE_BONUS_TYPE)System.Enum.Parse(typeof(ENUM_STAGE_BONUS_TYPE),(string)StageDBData["stage_bonus_type"]);
		_StageBattlePoint = (int)StageDBData["stage_power"];
        // This must run last, because the history key is built from StageLevel, MainNo and
        // StageNo, which are set above.
        UpdateStageHistory();
	}
    public Dungeon Parent { get; set;}
	/// <summary>
	/// Example with StageData[MainNo] = [5, 2]: any level-1 stage is IN, level 2 sub 4 is IN, level
	/// 2 sub 6 is VIEW, and any level-3 stage is LOCK. A stage whose MainNo has no entry is always
	/// LOCK.
	/// </summary>
	public ENUM_STAGE_TYPE StageType
	{
		get
		{
			Dictionary<int,List<int>> stageData = MonoSingleInstance<AccountManager>.Instance.Player.StageData;
			if(stageData.ContainsKey(MainNo)){
                if(stageData[MainNo][1] >= StageLevel)
                {
                    if (stageData[MainNo][1] > StageLevel || stageData[MainNo][0] >= StageNo)
                    {
                        return  ENUM_STAGE_TYPE.IN;
                    }
                    return ENUM_STAGE_TYPE.VIEW;
                }
            }
            return ENUM_STAGE_TYPE.LOCK;
        }
	}
	public int StageBattlePoint
	{
		get
		{
			return _StageBattlePoint;
		}
	}

	public int MainNo 
	{
		get 
		{
			return _MainNo;
		}
	}
	public string StageName
	{
		get
		{
			return _StageName;
		}
	}
    public int BuffLevel
    {
        get
        {
            return _BuffLevel;
        }
    }
    public bool isLastStage { get; set; }
	public int StageNo
	{
		get
		{
			return _StageNo;
		}
	}
	public string StageMap
	{
		get
		{
			return _StageMap;
		}
	}
	public List<Creature> NormalList
	{
		get
		{
			return _NormalList;
		}
	}
	public List<Creature> MinionList
	{
		get
		{
			return _MinionList;
		}
	}
	public Creature Boss
	{
		get
		{
			return _Boss;
		}
	}
	public int StageLevel
	{
		get
		{
			return _StageLevel;
		}
	}
	public int StageStamina
	{
		get
		{
			return _StageStamina;
		}
	}
	public int StageClearCount
	{
		get
		{
			return _StageClearCount;
		}
	}
	public CommonObj StageClearReward
	{
		get
		{
			return _StageClearReward;
		}
	}
	public ENUM_STAGE_BONUS_TYPE BonusType
	{
		get
		{
			return _BonusType;
		}
	}
	private int QuestNo{get;set;}

	public StageHistory History
	{
		get
		{
			return _History;
		}
	}
	public string StageLimitScenario
	{
		get
		{
			return _StageLimitScenario;
		}
	}
	/// <summary>
	/// Finds the quest on first read and caches it. A failed lookup stays null and is retried on
	/// each later read.
	/// </summary>
	public Quest StageQuest
	{
		get
		{
			if(_StageQuest == null)
			{
				_StageQuest = ClientDataManager.Instance.QuestList.Find(target=> target.QuestNo == QuestNo);
			}
			return _StageQuest;
		}
	}
    
    /// <summary>
    /// Returns an icon name for EXP or GOLD, and an empty string for NONE.
    /// </summary>
    static public string BonusTypeString(ENUM_STAGE_BONUS_TYPE Type)
    {
        string strBonus = string.Empty;
        switch (Type)
        {
            case ENUM_STAGE_BONUS_TYPE.EXP:
                strBonus = "benefit_exp_icon";
                break;
            case ENUM_STAGE_BONUS_TYPE.GOLD:
                strBonus = "benefit_gold_icon";
                break;
        }

        return strBonus;

    }

    static public string BonusTypeText(ENUM_STAGE_BONUS_TYPE Type)
    {
        string strBonus = string.Empty;
        switch (Type)
        {
            case ENUM_STAGE_BONUS_TYPE.EXP:
                strBonus = SingleInstance<StringManager>.Instance.getString("StageInfoExpUp");
                break;
            case ENUM_STAGE_BONUS_TYPE.GOLD:
                strBonus = SingleInstance<StringManager>.Instance.getString("StageInfoGoldUp");
                break;
        }

        return strBonus;
    }

    public void UpdateStageHistory()
    {
        // The history key is "level-main-sub", so level 2, main 3 and sub 5 give "2-3-5". Calling
        // this again re-reads the history from the player's current data.
        _History = MonoSingleInstance<AccountManager>.Instance.Player.getStageHistory(CommonNew.StrBuilder.AppendFormat("{0}-{1}-{2}", StageLevel, MainNo, StageNo).ToString());
    }

    /// <summary>
    /// True only when MainNo has an entry whose element [1] equals this positive Level and whose
    /// element [0] is below 4. Example: [3, 2] with Level 2 is true, while [4, 2] is false.
    /// </summary>
    public static bool IsStageLevelOpen(int MainNo, int Level)
    {
        User Player = MonoSingleInstance<AccountManager>.Instance.Player;
        return Player.StageData.ContainsKey(MainNo) && Level > 0 && Player.StageData[MainNo][1] == Level && Player.StageData[MainNo][0] < 4;
    }

    /// <summary>
    /// Same test as StageType returning IN. Since &amp;&amp; binds tighter than ||, it is true when
    /// the recorded level is higher, or when the level is equal and element [0] is at least
    /// StageNo.
    /// </summary>
    public bool IsEnablePlay()
    {
        User user = MonoSingleInstance<AccountManager>.Instance.Player;
        if (user.StageData.ContainsKey(MainNo))
        {
            if (user.StageData[MainNo][1] > StageLevel ||
                user.StageData[MainNo][1] == StageLevel && user.StageData[MainNo][0] >= StageNo)
            {
                return true;
            }
        }

        return false;
    }
}
