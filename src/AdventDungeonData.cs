/*
 * Holds the advent dungeon event state as server JSON and exposes it through typed properties.
 * AdventDungeonData keeps three JSON sections: friend boss count, user battle info and dungeon
 * info. The user's boss node lives inside a shared AdventBossData. Most properties read the
 * current node on each access, so replacing a section through UpdateUserBattleInfo,
 * UpdateUserBattleOnly, UpdateBossInfo or ReciveEvent changes every later read. AdventBossData
 * wraps one boss node, and its CheckTimeStateUpdate coroutine asks the server for a new state
 * while the boss is in CAL_TOTAL. AdventBattleBoss only carries battle values.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
public class AdventDungeonData : EventDataManager, IStaminaInfo
{

    /// <summary>
    /// Top-level JSON sections of the event payload. The constructor fills them, and ReciveEvent
    /// replaces each one only when the new payload contains it.
    /// </summary>
    JSONNode _friend_boss_count;
    JSONNode user_battle_info;
    JSONNode _dungeonInfo;
    JSONNode _gardianNode;
    /// <summary>
    /// Shared battle value holder handed out by BattleBoss; this class only creates it and never
    /// writes to it.
    /// </summary>
    AdventBattleBoss adventBattleBoss = new AdventBattleBoss();
    /// <summary>
    /// Holder for the user's own boss. The update methods swap its _user_boss_info in place, so
    /// callers keeping the BossData reference see the new values.
    /// </summary>
    AdventBossData adventBossData = new AdventBossData();
    /// <summary>
    /// Boss picked through SetCurrentBoss; null until that is called.
    /// </summary>
    AdventBossData currentAdventBossData;
    /// <summary>
    /// One list instance reused by FriendBossUpdate, so a reference returned earlier is cleared and
    /// refilled on the next update.
    /// </summary>
    List<AdventBossData> myBossList = new List<AdventBossData>();

    /// <summary>
    /// Built from BossIdNum on the first BossCreature read and kept even if dungeon info is later
    /// replaced.
    /// </summary>
    Creature _bossCreature;

    public AdventDungeonData(JSONNode data) : base(data)
    {
        _friend_boss_count = data["friend_boss_count"];
        user_battle_info = data["user_battle_info"];
        _dungeonInfo = data["dungeon_info"];
        adventBossData._user_boss_info = data["user_boss_info"];
    }
    /// <summary>
    /// True while a boss node is held, following the latest UpdateUserBattleInfo or UpdateBossInfo.
    /// </summary>
    public bool bIsBossDungeon
    {
        get
        {
            return adventBossData.bIsBossApear;
        }
    }
    public void SetCurrentBoss(AdventBossData _bossd)
    {
        currentAdventBossData = _bossd;
    }
    public AdventBossData BossData
    {
        get
        {
            return adventBossData;
        }
    }
    public AdventBattleBoss BattleBoss
    {
        get
        {
            return adventBattleBoss;
        }
    }
    public AdventBossData CurrentBossData
    {
        get
        {
            return currentAdventBossData;
        }
    }
    /// <summary>
    /// Matches on CharNo only, so any creature of the same character counts. Each call builds a
    /// fresh strongCreatures list to search.
    /// </summary>
    public bool IsStrongCreature(Creature _c)
    {
        Creature findCreature = strongCreatures.Find((Creature target) => {
            return target.mInfo.CharNo == _c.mInfo.CharNo;
        });
        return findCreature != null;
    }

    /// <summary>
    /// Creates new Creature objects from the strong_creature id array on every read; an empty array
    /// gives an empty list.
    /// </summary>
    public List<Creature> strongCreatures
    {
        get
        {
            List<Creature> list = new List<Creature>();
            for (int i = 0; i < _dungeonInfo["strong_creature"].Count; ++i)
            {
                list.Add(new Creature(_dungeonInfo["strong_creature"][i].AsInt));
            }
            return list;
        }
    }
    public int iCoinShopCost
    {
        get
        {
            return _dungeonInfo["coin_shop_cost"].AsInt;
        }
    }
    /// <summary>
    /// Writes into the current user_battle_info node, so a later update that replaces that node
    /// discards the change.
    /// </summary>
    public void SetCoin(int icoin)
    {
        user_battle_info["coin"].Value = icoin.ToString();
    }
    public int DungeonId
    {
        get
        {
            return user_battle_info["dungeon_id"].AsInt;
        } 
    }
    public int FriendBossCount
    {
        get
        {
            return _friend_boss_count.AsInt;
        }
        set
        {
            // The setter writes into the stored node itself rather than into a separate field.
            _friend_boss_count.AsInt = value;
        }
    }
    /// <summary>
    /// Source of the price filled into Stamina below.
    /// </summary>
    int CostStamina_Tower
    {
        get
        {
            return user_battle_info["cost_stamina"].AsInt;
        }

    }

    public int DungeonLevel
    {
        get
        {
            return user_battle_info["dungeon_level"].AsInt;
        }
    }
    public int MyPoint
    {
        get
        {
            return user_battle_info["my_point"].AsInt;
        }
    }
    public int FriendPoint
    {
        get
        {
            return user_battle_info["friend_point"].AsInt;
        }
    }
    public int Coin
    {
        get
        {
            return user_battle_info["coin"].AsInt;
        }
    }
    public int BasePower
    {
        get
        {
            return user_battle_info["base_power"].AsInt;
        }
    }
    /// <summary>
    /// Level is 1-based, so level 1 reads stage_power[0]. Level 0 or below gives 0, and so does a
    /// level past the array: with 5 entries, level 6 gives 0.
    /// </summary>
    public int getBattlePoint(int Level)
    {
        if (Level > 0 && user_battle_info["stage_power"].Count > Level - 1)
            return user_battle_info["stage_power"][Level - 1].AsInt;
        else
            return 0;
    }
    public float BossAppearGauge
    {
        get
        {
            return user_battle_info["boss_appear_gauge"].AsFloat;
        }
    }
    /// <summary>
    /// The gauge as a rounded percentage, e.g. 0.456 becomes 46.
    /// </summary>
    public int BossApearGauegeInt
    {
        get
        {
            return Mathf.RoundToInt(BossAppearGauge*100f);
        }
    }
    /// <summary>
    /// clear_stage is keyed by the attribute's integer value written as a string. The result is
    /// true when _Lv appears in that attribute's list and false when the list is empty.
    /// </summary>
    public bool IsCleared(AdventTower.E_Tower_Atribute _att, int _Lv)
    {
        for (int i = 0; i < user_battle_info["clear_stage"][((int)_att).ToString()].Count; ++i)
        {
            if (user_battle_info["clear_stage"][((int)_att).ToString()][i].AsInt == _Lv)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Takes a 0-based index with no range guard. For levels in range, getBattlePoint(n) equals
    /// GetStagePower(n - 1).
    /// </summary>
    public int GetStagePower(int _Lv)
    {
        return user_battle_info["stage_power"][_Lv].AsInt;
    }
    
    public string StartTime
    {
        get
        {
            return _dungeonInfo["start_time"].Value;
        }

    }
    public string EndTime
    {
        get
        {
            return _dungeonInfo["end_time"].Value;
        }
    }
    public int BossIdNum
    {
        get
        {
            return _dungeonInfo["boss_no"].AsInt;
        }
    }
    public int MyPointMax
    {
        get
        {
            return _dungeonInfo["my_point_max"].AsInt;
        }
    }
    public List<AdventBossData> MyBossList
    {
        get
        {           
            return myBossList;
        }
    }
    /// <summary>
    /// Replaces the contents of myBossList with one AdventBossData per array entry and returns that
    /// same list instance; an empty array leaves it empty.
    /// </summary>
    public List<AdventBossData> FriendBossUpdate(JSONNode _fbosslist)
    {
        myBossList.Clear();
        for (int i = 0; i < _fbosslist.Count; ++i)
        {
            myBossList.Add(new AdventBossData(_fbosslist[i]));
        }
        return myBossList;  
    }
    public int FriendPointMax
    {
        get
        {
            return _dungeonInfo["friend_point_max"].AsInt;
        }
    }
    public string LastUpdated
    {
        get
        {
            return _dungeonInfo["last_updated"].Value;
        }
    }
    /// <summary>
    /// Share of the point cap, e.g. 30 of 120 gives 0.25. Under float division, a MyPointMax of 0
    /// yields infinity, or NaN when MyPoint is also 0.
    /// </summary>
    public float fRateMyPoint
    {
        get
        {
            return (float)MyPoint / (float)MyPointMax;
        }
    }
    public float fRateFriendPoint
    {
        get
        {
            return (float)FriendPoint / (float)FriendPointMax;
        }
    }
    public Creature BossCreature
    {
        get
        {
            if (_bossCreature == null)
            {
                _bossCreature = new Creature(BossIdNum);
            }
            return _bossCreature;
        }
    }
    /// <summary>
    /// Static, so every instance shares it; it starts at fire.
    /// </summary>
    public static AdventTower.E_Tower_Atribute mSelectAttribute = AdventTower.E_Tower_Atribute.fire;
    /// <summary>
    /// One CommonPrice reused by every Stamina read and refilled each time, so references returned
    /// earlier change as well.
    /// </summary>
    CommonPrice stamina = new CommonPrice();

    public CommonPrice Stamina
    {
        get
        {
            stamina._type = Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA;
            stamina._price = CostStamina_Tower;
            return stamina;
        }
    }

    /// <summary>
    /// Replaces both the battle section and the boss node from a wrapper payload, without the
    /// presence checks ReciveEvent makes.
    /// </summary>
    public void UpdateUserBattleInfo(JSONNode data)
    {
        user_battle_info = data["user_battle_info"];
        adventBossData._user_boss_info = data["user_boss_info"];
    }
    /// <summary>
    /// Takes the battle info node itself, not a wrapper, and leaves the boss node untouched.
    /// </summary>
    public void UpdateUserBattleOnly(JSONNode data)
    {
        user_battle_info = data;
    }
    public void BossClear()
    {
        
    }
    public void UpdateBossInfo(JSONNode data)
    {
        adventBossData._user_boss_info = data;
    }
    /// <summary>
    /// Each section is replaced only when present, so a partial payload keeps the older data.
    /// bEnable is then recomputed from dungeon info, where an enable value of 1 means enabled.
    /// </summary>
    public override void ReciveEvent(JSONNode data)
    {
        if (data["friend_boss_count"] != null)
            _friend_boss_count = data["friend_boss_count"];

        if (data["user_battle_info"] != null)
            user_battle_info = data["user_battle_info"];

        if (data["dungeon_info"] != null)
            _dungeonInfo = data["dungeon_info"];

        bEnable = _dungeonInfo["enable"].AsInt == 1;
    }
    /// <summary>
    /// Dictionary.Add throws if any of these three keys is already in the parameters.
    /// </summary>
    public override void SendJsonSet(Dictionary<string, string> parameters)
    {
        parameters.Add("advent_dungeon_id", DungeonId.ToString());
        parameters.Add("advent_dungeon_lastUpdated", LastUpdated);
        parameters.Add("advent_dungeon_enable", bEnable.ToString());
    }
    JSONClass m_SendJSon = new JSONClass();
}
/// <summary>
/// Typed view over one boss JSON node. Besides bIsBossApear, BossEndTime is the only getter that
/// handles a null node, so the other getters should be read only while a boss is present.
/// </summary>
public class AdventBossData : IStaminaInfo
{
    /// <summary>
    /// Timer created by CheckTimeStateUpdate from the remaining calculation seconds.
    /// </summary>
    CommonStruct.TimeChecker_ByCurrent Checker;

    public JSONNode _user_boss_info;
    /// <summary>
    /// Gives 0 when the key is absent.
    /// </summary>
    int RemainCalcSec
    {
        get
        {
            if (_user_boss_info["remain_cal_total_time"] == null)
                return 0;
            return _user_boss_info["remain_cal_total_time"].AsInt;
        }
    }
    /// <summary>
    /// Polls every half second in two phases. The first phase waits until the state leaves
    /// CAL_TOTAL or the timer started from RemainCalcSec reports true. The second phase runs while
    /// the state is still CAL_TOTAL: it reloads the cooldown from the node and calls SendToServer
    /// on each pass where the checker reports true. The coroutine ends as soon as the state is
    /// anything else.
    /// </summary>
    public IEnumerator CheckTimeStateUpdate()
    {
        Checker = new CommonStruct.TimeChecker_ByCurrent(RemainCalcSec, true);
        while (true)
        {
            if (State != BossState.CAL_TOTAL
            || Checker.Check()) break;
            yield return new WaitForSeconds(0.5f);
        }
        while (true)
        {
            if (State != BossState.CAL_TOTAL)
                break;
            Checker.Cooltime = RemainCalcSec;
            if (Checker.Check())
            {
                SendToServer();
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
    /// <summary>
    /// Requests this BossID's state from the boss state API; the reply is handled by ResponeToSend.
    /// </summary>
    void SendToServer()
    {
        Dictionary<string, string> param = new Dictionary<string, string>
        {
            { "boss_id", BossID.ToString() }
        };
        SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/advent_dungeon_boss_state.php", param, ResponeToSend, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
    }
    void ResponeToSend(JSONNode obj)
    {
        //총 계산시간이 없어서 CalTotal->Battle로 바뀐경우 다시 받아준다.
        var temp = new AdventBossData(obj["advent_dungeon"]["user_boss_info"]);
        // The reply is wrapped only to compare states. The stored node is replaced only when the
        // state differs, and that change ends the polling loop.
        if (State != temp.State)
            _user_boss_info = obj["advent_dungeon"]["user_boss_info"];
    }
    public AdventBossData(JSONNode _data)
    {
        _user_boss_info = _data;
    }
    /// <summary>
    /// Leaves the node null, so bIsBossApear stays false until a node is assigned.
    /// </summary>
    public AdventBossData()
    {

    }
    public bool bIsBossApear
    {
        get
        {
            return _user_boss_info != null;
        }
    }
    /// <summary>
    /// The getter returns null when the key is absent; the setter writes into the current node.
    /// </summary>
    public string AnimationType
    {
        get
        {
            if (_user_boss_info["animation_type"] == null)
                return null;
            return _user_boss_info["animation_type"].Value;
        }
        set
        {
            _user_boss_info["animation_type"].Value = value;
        }
    }
    public int BossID
    {
        get
        {
            return _user_boss_info["boss_id"].AsInt;
        }
    }
    public int BossLevel
    {
        get
        {
            return _user_boss_info["boss_level"].AsInt;
        }
    }

    public AdventTower.E_Tower_Atribute BossAtribute
    {
        get
        {
            // Casts attribute_no straight to the tower attribute enum.
            return (AdventTower.E_Tower_Atribute)_user_boss_info["attribute_no"].AsInt;
        }
    }
    public int BossRemainHp
    {
        get
        {
            return _user_boss_info["remain_hp"].AsInt;
        }
    }
    public int BossFinderNo
    {
        get
        {
            return _user_boss_info["user_no"].AsInt;
        }
    }
    public string BossFinderNickName
    {
        get
        {
            return _user_boss_info["user_nick"].Value;
        }
    }
    public string BossEndTime
    {
        get
        {
            if (_user_boss_info == null) return null;
            return _user_boss_info["endTime"].Value;
        }
    }
    public bool BossOpend
    {
        get
        {
            // True only for a value of exactly 1.
            return _user_boss_info["opened"].AsInt == 1 ? true : false;
        }
    }
    public int BossBattleJoinCount
    {
        get
        {
            return _user_boss_info["join_count"].AsInt;
        }
    }
    public int BossBattleMaxJoinCount
    {
        get
        {
            return _user_boss_info["max_join_count"].AsInt;
        }
    }
    public bool bDidBossBattle
    {
        get
        {
            // Compares self_join_count to exactly 1, so any other count yields false.
            return _user_boss_info["self_join_count"].AsInt == 1 ? true : false;
        }
    }
    public bool bIsEnd
    {
        get
        {
            return _user_boss_info["is_end"].AsInt == 1 ? true : false;
        }
    }
    public int Power
    {
        get
        {
            return _user_boss_info["boss_power"].AsInt;
        }
    }
    public int BasePower
    {
        get
        {
            return _user_boss_info["base_power"].AsInt;
        }
    }
    public int SelfJoinCount
    {
        get
        {
            return _user_boss_info["self_join_count"].AsInt;
        }
    }
    public string BossRemainTime
    {
        get
        {
            // Formats the interval to BossEndTime through CommonFunc.GetIntervalTime with a
            // three-part, two-digit pattern.
            return CommonFunc.GetIntervalTime(BossEndTime, "{0:00}:{1:00}:{2:00}");
        }
    }
    public TimeSpan BossRemainTimeSpan
    {
        get
        {
            return CommonFunc.GetIntervalTimeSpan(BossEndTime);
        }
    }
    public int BossFullHp
    {
        get
        {
            return _user_boss_info["full_hp"].AsInt;
        }
    }

    Creature mascotCreature;
    CommonPrice stamina = new CommonPrice();
    public BossState State
    {
        get
        {
            // Parses the state string by enum member name, e.g. "CAL_TOTAL"; Enum.Parse throws on
            // an empty or unknown value.
            return (BossState)Enum.Parse(typeof(BossState), _user_boss_info["state"].Value);
        }
    }
    /// <summary>
    /// Built once from the mascot node on the first read, and not rebuilt after the boss node is
    /// replaced. It stays null while the node has no mascot.
    /// </summary>
    public Creature MascotCreature
    {
        get
        {
            if (mascotCreature == null && _user_boss_info["mascot"] != null)
            {
                mascotCreature = new Creature();
                mascotCreature.setJsonData(_user_boss_info["mascot"]);
            }
            return mascotCreature;
        }
    }

    public enum BossState
    {
        FAIL,
        SUC,
        CAL_TOTAL,
        BATTLE,
        NONE,
    }
    /// <summary>
    /// When cost_stamina is absent, the reused CommonPrice keeps whatever price it had before.
    /// </summary>
    public CommonPrice Stamina
    {
        get
        {
            stamina._type = Item.ENUM_ITEM_BUY_TYPE.EVENT_STAMINA;
            if (_user_boss_info["cost_stamina"] != null)
                stamina._price = _user_boss_info["cost_stamina"].AsInt;
            return stamina;
        }
    }

    public void UpdateJson(JSONNode _node)
    {
        _user_boss_info = _node;       
    }
}
/// <summary>
/// Public fields only, with no logic; AdventDungeonData creates one instance and shares it through
/// BattleBoss.
/// </summary>
public class AdventBattleBoss
{
    public int battleRemainHp;
    public float fRateUpAtk;
    public float fRateUpDef;
    public float fRateUpHp;
    public CreatureBasic mCbBoss;
}
