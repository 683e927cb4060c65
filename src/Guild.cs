/*
 * Holds one guild's data as received from the server. setJsonData copies every scalar from a JSON
 * object into private fields and merges two donation maps keyed by donation type. setGuildTopUser
 * rebuilds the top-member list, and everything else is read back through getters. Emblem and
 * region numbers start at 1 and grade at BEGINNER until the first setJsonData call.
 * GuildUseLimitLevel is a static value read once from client data and cached for all guilds.
 */
using UnityEngine;
using System.Collections.Generic;


public class Guild
{
    public enum ENUM_GUILD_CLASS { NONE, BOSS, SUB_BOSS, PERSONAL }
    /// <summary>
    /// Numbered by position from NONE = 0 to DIAMOND = 6; setJsonData casts g_grade_no straight to
    /// this enum, and GuildShop compares these numbers with its minimum grade.
    /// </summary>
    public enum ENUM_GUILD_GRADE { NONE, BEGINNER, BRONZE, SILVER, GOLD, PLATINUM, DIAMOND }
    /// <summary>
    /// int.MinValue marks the value as not yet loaded.
    /// </summary>
    static private int _GuildUseLimitLevel = int.MinValue;

    static public int GuildUseLimitLevel
    {
        get 
        {
            // The first read parses the client setting and caches it, and later reads return the
            // cached number without calling ClientDataManager. If the setting is not numeric,
            // int.Parse throws FormatException and the sentinel stays in place, so the next read
            // tries again.
            if (_GuildUseLimitLevel == int.MinValue)
            {
                _GuildUseLimitLevel = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GuildUseLimitLevel"));
            }
            return _GuildUseLimitLevel; 
        }
    }

    private int                         _No;
    private string                      _Name;
    private string                      _Notice;

    private int                         _WeeklyPoint;
    private int                         _WeeklyDonationPoint;
    private int                         _WeeklyBattlePoint;
    private int                         _WeeklyJoinBattle;
    private int                         _AccruePoint;
    private int                         _AccrueDonationPoint;
    private int                         _AccrueBattlePoint;
    private int                         _AccrueJoinBattle;
    private int                         _AccrueBattleWin;
    private int                         _AccrueBattleLose;
    private int                         _Rank;
    private int                         _NantooRank;
    private int                         _AccrueCoin;
    private int                         _WeeklyAttend;
    private int                         _AccrueAttend;
    /// <summary>
    /// Both maps go from donation type number to amount and are filled from g_w_donation and
    /// g_a_donation respectively.
    /// </summary>
    private Dictionary<int, int>        _GuildWeeklyDonationDic;
    private Dictionary<int, int>        _GuildAccrueDonationDic;
    

    private Guild.ENUM_GUILD_GRADE      _Grade  = ENUM_GUILD_GRADE.BEGINNER;
    private int                         _EmblemBgNo     = 1;
    private int                         _EmblemSymbolNo = 1;
    private int                         _EmblemColorNo  = 1;
    private int                         _RegionMainNo   = 1;
    private int                         _RegionSubNo    = 1;

    private int                         _MasterNo;
    private int                         _MemberCount;
    private bool                        _IsGuildClosed;

    /// <summary>
    /// setGuildTopUser refills this list in place, so a reference taken from GuildTopUserList keeps
    /// seeing the latest members unless the setter swaps in another list.
    /// </summary>
    private List<User>                  _GuildTopUserList;

    /// <summary>
    /// Creates both donation maps and the top-user list so that lookups and setGuildTopUser work
    /// before any JSON arrives.
    /// </summary>
    public Guild()
    {
        _GuildWeeklyDonationDic = new Dictionary<int, int>();
        _GuildAccrueDonationDic = new Dictionary<int, int>();

        _GuildWeeklyDonationDic = new Dictionary<int,int> ();
        _GuildTopUserList = new List<User>();
    }
    //
    // No
    //

    public int No
    {
        get { return _No; }
    }

    //
    // NAME
    //

    public string Name
    {
        get { return _Name; }
    }

    //
    // Notice
    //

    public string Notice
    {
        get { return _Notice; }
    }

    //
    // Grade
    //

    public Guild.ENUM_GUILD_GRADE Grade
    {
        get { return _Grade; }
    }
    //
    // WeeklyPoint
    //

    public int WeeklyPoint
    {
        get { return _WeeklyPoint; }
    }

    //
    // WeeklyDonationPoint
    //

    public int WeeklyDonationPoint
    {
        get { return _WeeklyDonationPoint; }
    }

    //
    // WeeklyBattlePoint
    //

    public int WeeklyBattlePoint
    {
        get { return _WeeklyBattlePoint; }
    }

    //
    // WeeklyJoinBattle
    //

    public int WeeklyJoinBattle
    {
        get { return _WeeklyJoinBattle; }
    }

    //
    // WeeklyAttend
    //

    public int WeeklyAttend
    {
        get { return _WeeklyAttend; }
    }
    //
    // AccruePoint
    //

    public int AccruePoint
    {
        get { return _AccruePoint; }
    }

    //
    // AccrueDonationPoint
    //

    public int AccrueDonationPoint
    {
        get { return _AccrueDonationPoint; }
    }

    //
    // AccrueBattlePoint
    //

    public int AccrueBattlePoint
    {
        get { return _AccrueBattlePoint; }
    }

    //
    // AccrueJoinBattle
    //

    public int AccrueJoinBattle
    {
        get { return _AccrueJoinBattle; }
    }

    
    //
    // AccrueCoin
    //

    public int AccrueCoin
    {
        get { return _AccrueCoin; }
    }

    //
    // AccrueAttend
    //

    public int AccrueAttend
    {
        get { return _AccrueAttend; }
    }

    //
    // Rank
    //

    public int Rank
    {
        get { return _Rank; }
    }

    //
    // EmblemBgNo
    //

    public int EmblemBgNo
    {
        get { return _EmblemBgNo; }
    }

    //
    // EmblemSymbolNo
    //

    public int EmblemSymbolNo
    {
        get { return _EmblemSymbolNo; }
    }

    //
    // EmblemColorNo
    //

    public int EmblemColorNo
    {
        get { return _EmblemColorNo; }
    }

    //
    // RegionMainNo
    //

    public int RegionMainNo
    {
        get { return _RegionMainNo; }
    }

    //
    // RegionSubNo
    //

    public int RegionSubNo
    {
        get { return _RegionSubNo; }
    }

    /// <summary>
    /// The setter can replace the list object, and setGuildTopUser then fills whichever list is
    /// current.
    /// </summary>
    public List<User> GuildTopUserList
    {
        get { return _GuildTopUserList; }
        set { _GuildTopUserList = value; }
    }

    //
    // MasterNo
    //

    public int MasterNo
    {
        get { return _MasterNo; }
    }

    //
    // MemberCount
    //

    public int MemberCount
    {
        get { return _MemberCount; }
    }

    //
    // AccrueBattleWin
    //
    public int AccrueBattleWin
    {
        get { return _AccrueBattleWin; }
    }

    //
    // AccrueBattleLose
    //

    public int AccrueBattleLose
    {
        get { return _AccrueBattleLose; }
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so edits made by a caller change what
    /// getWeeklyDonationData reports.
    /// </summary>
    public Dictionary<int, int> GuildWeeklyDonationDic
    {
        get { return _GuildWeeklyDonationDic; }
    }
    public Dictionary<int, int> GuildAccrueDonationDic
    {
        get { return _GuildAccrueDonationDic; }
    }

    //
    // IsGuildClosed
    //

    public bool IsGuildClosed
    {
        get { return _IsGuildClosed; }
    }

    //
    // NantooRank
    //

    public int NantooRank
    {
        get { return _NantooRank; }
    }

    /// <summary>
    /// Expects a flat JSON object with g_-prefixed keys. It reads every node first, then merges the
    /// donation objects, and finally overwrites each scalar field, so one call replaces all scalars
    /// together.
    /// </summary>
    public void setJsonData(SimpleJSON.JSONNode data)
    {
        SimpleJSON.JSONNode node_g_no            = data["g_no"];
        SimpleJSON.JSONNode node_g_name          = data["g_name"];
        SimpleJSON.JSONNode node_g_notice        = data["g_notice"];
        SimpleJSON.JSONNode node_g_grade_no      = data["g_grade_no"];
        SimpleJSON.JSONNode node_g_w_donation    = data["g_w_donation"];
        SimpleJSON.JSONNode node_g_w_point       = data["g_w_point"];        
        SimpleJSON.JSONNode node_g_w_donation_point = data["g_w_donation_point"];
        SimpleJSON.JSONNode node_g_w_battle_point = data["g_w_battle_point"];        
        SimpleJSON.JSONNode node_g_w_join_battle = data["g_w_join_battle"];
        SimpleJSON.JSONNode node_g_a_donation    = data["g_a_donation"];        
        SimpleJSON.JSONNode node_g_a_point       = data["g_a_point"];
        SimpleJSON.JSONNode node_g_a_donation_point = data["g_a_donation_point"];
        SimpleJSON.JSONNode node_g_a_battle_point = data["g_a_battle_point"];
        SimpleJSON.JSONNode node_g_a_join_battle = data["g_a_join_battle"];    
        SimpleJSON.JSONNode node_g_a_coin        = data["g_a_coin"];
        SimpleJSON.JSONNode node_g_emblem_no     = data["g_emblem_no"];
        SimpleJSON.JSONNode node_g_emblem_shape_no= data["g_emblem_shape_no"];
        SimpleJSON.JSONNode node_g_emblem_color_no=data["g_emblem_color_no"];
        SimpleJSON.JSONNode node_g_main_region_no = data["g_main_region_no"];
        SimpleJSON.JSONNode node_g_sub_region_no  = data["g_sub_region_no"];
        SimpleJSON.JSONNode node_g_w_attend       = data["g_w_attend"];
        SimpleJSON.JSONNode node_g_a_attend       = data["g_a_attend"];
        SimpleJSON.JSONNode node_g_master_user_no = data["g_master_user_no"];
        SimpleJSON.JSONNode node_g_user_count     = data["g_user_count"];
        SimpleJSON.JSONNode node_g_rank           = data["g_rank"];
        SimpleJSON.JSONNode node_g_closed         = data["g_closed"];
        SimpleJSON.JSONNode node_g_a_battle_win   = data["g_a_battle_win"];
        SimpleJSON.JSONNode node_g_a_battle_lose  = data["g_a_battle_lose"];
        SimpleJSON.JSONNode node_g_nantoo_rank    = data["g_nantoo_rank"];

        // Each donation payload is a JSON object whose keys are donation type numbers written as
        // text and whose values are amounts, e.g. {"1":500,"2":30} stores 1 -> 500 and 2 -> 30.
        if (node_g_a_donation != null)
        {
            // Iterates by index; SimpleJSON gives each child's key through Key.
            for (int i = 0; i < node_g_a_donation.Count; i++)
            {
                // int.Parse throws FormatException if a key is not a whole number, which stops the
                // rest of setJsonData.
                int DonationType = int.Parse(node_g_a_donation[i].Key);
                // Types are only added or overwritten, never removed, so a type missing from a
                // later payload keeps the amount from an earlier call.
                if (GuildAccrueDonationDic.ContainsKey(DonationType) == false)
                {
                    GuildAccrueDonationDic.Add(DonationType, 0);
                }
                GuildAccrueDonationDic[DonationType] = node_g_a_donation[i].AsInt;
            }
        }

        if (node_g_w_donation != null)
        {
            for (int i = 0; i < node_g_w_donation.Count; i++)
            {
                int DonationType = int.Parse(node_g_w_donation[i].Key);
                if (GuildWeeklyDonationDic.ContainsKey(DonationType) == false)
                {
                    GuildWeeklyDonationDic.Add(DonationType, 0);
                }
                GuildWeeklyDonationDic[DonationType] = node_g_w_donation[i].AsInt;
            }
        }

        this._AccrueCoin = node_g_a_coin.AsInt;
        // The guild counts as closed only when g_closed is exactly 1.
        this._IsGuildClosed = (node_g_closed.AsInt == 1);
        this._No = node_g_no.AsInt;
        this._Name = node_g_name.Value;
        this._Notice = node_g_notice.Value;
        // g_grade_no maps by number: 1 becomes BEGINNER, 3 SILVER and 6 DIAMOND.
        this._Grade = (ENUM_GUILD_GRADE)node_g_grade_no.AsInt;
        this._WeeklyPoint = node_g_w_point.AsInt;
        this._WeeklyBattlePoint = node_g_w_battle_point.AsInt;
        this._WeeklyDonationPoint = node_g_w_donation_point.AsInt;
        this._WeeklyJoinBattle = node_g_w_join_battle.AsInt;
        this._WeeklyAttend = node_g_w_attend.AsInt;
        this._AccruePoint = node_g_a_point.AsInt;
        this._AccrueBattlePoint = node_g_a_battle_point.AsInt;
        this._AccrueDonationPoint = node_g_a_donation_point.AsInt;
        this._AccrueJoinBattle = node_g_a_join_battle.AsInt;
        this._AccrueBattlePoint = node_g_a_battle_point.AsInt;
        this._AccrueAttend = node_g_a_attend.AsInt;
        this._EmblemBgNo = node_g_emblem_no.AsInt;
        this._EmblemSymbolNo = node_g_emblem_shape_no.AsInt;
        this._EmblemColorNo = node_g_emblem_color_no.AsInt;
        this._RegionMainNo = node_g_main_region_no.AsInt;
        this._RegionSubNo = node_g_sub_region_no.AsInt;
        this._MasterNo = node_g_master_user_no.AsInt;
        // MasterNo and MemberCount are plain copies; nothing here checks them against
        // GuildTopUserList, which is loaded separately.
        this._MemberCount = node_g_user_count.AsInt;
        this._Rank = node_g_rank.AsInt;
        this._AccrueBattleWin = node_g_a_battle_win.AsInt;
        this._AccrueBattleLose = node_g_a_battle_lose.AsInt;
        this._NantooRank = node_g_nantoo_rank.AsInt;
    }    

    public void setGuildTopUser(SimpleJSON.JSONNode data)
    {
        // Clears first, so the list holds exactly the users from this payload in JSON array order;
        // an empty array leaves it empty.
        this.GuildTopUserList.Clear();
        // data is read as a JSON array of user objects.
        for (int i = 0; i < data.Count; i++)
        {
            // Each entry is parsed by a new User through its own setJsonData.
            User _User = new User();
            _User.setJsonData(data[i]);
            this.GuildTopUserList.Add(_User);
        }
    }

    /// <summary>
    /// Donation types that were never received return 0 instead of throwing KeyNotFoundException.
    /// </summary>
    public int getAccrueDonationData(int DonationNo)
    {
        if (this.GuildAccrueDonationDic.ContainsKey(DonationNo))
        {
            return this.GuildAccrueDonationDic[DonationNo];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Same lookup against the weekly map; unknown types also return 0.
    /// </summary>
    public int getWeeklyDonationData(int DonationNo)
    {
        if (this.GuildWeeklyDonationDic.ContainsKey(DonationNo))
        {
            return this.GuildWeeklyDonationDic[DonationNo];
        }
        else
        {
            return 0;
        }
    }
}
