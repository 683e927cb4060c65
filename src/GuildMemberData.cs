/*
 * Holds one guild member: the User, a guild rank number and four attend values. Each instance also
 * gets a DataNo from a static counter, so every member built receives a distinct, increasing
 * number.
 */
using UnityEngine;

public class GuildMemberData
{
    #region Variables
    public static int DataNoOrderSelected = 0;
    /// <summary>
    /// Shared by all instances and never reset here: the first member built gets DataNo 1, the next
    /// gets 2, and so on.
    /// </summary>
    private static int DataNoOrder = 0;

    private User _GuildMember;
    private int _DataNo;
    private int _RankNo;		// 길드 순위 개념 (ex: 길드 마스터/부 마스터/일반유저)

    private float _AttendValue1; // 공격 성향
    private float _AttendValue2; // 출석 성향
    private float _AttendValue3; // 만족도 성향
    private int _AttendValue4; // 랭킹 등급
    #endregion Variables

    #region Init
    protected GuildMemberData()
    {
        _DataNo = (++DataNoOrder);
    }

    /// <summary>
    /// Chains to the protected constructor first, so the counter advances for this overload too;
    /// userGuildRank is 0 when omitted.
    /// </summary>
    public GuildMemberData(User userGuild, int userGuildRank = 0) : this()
    {
        _GuildMember = userGuild;
        _RankNo = userGuildRank;
    }
    #endregion Init

    #region Properties
    public User GuildUser
    {
        get
        {
            return _GuildMember;
        }
    }

    public int DataNo
    {
        get
        {
            return _DataNo;
        }
    }

    public int RankNo
    {
        get
        {
            return _RankNo;
        }
        set
        {
            _RankNo = value;
        }
    }

    public float AttendValue1
    {
        get
        {
            return _AttendValue1;
        }
    }

    public float AttendValue2
    {
        get
        {
            return _AttendValue2;
        }
    }

    public float AttendValue3
    {
        get
        {
            return _AttendValue3;
        }
    }

    /// <summary>
    /// The stored value is an int and is widened to float when read.
    /// </summary>
    public float AttendValue4
    {
        get
        {
            return _AttendValue4;
        }
    }
    #endregion Properties

    #region Methods
    /// <summary>
    /// Sets the four values to fixed numbers (1, 0, 1 and 1); until this is called they stay at 0.
    /// </summary>
    public void SetGuildAttandData(GuildData guildData)
    {
        _AttendValue1 = 1f;
        _AttendValue2 = 0f;
        _AttendValue3 = 1f;
        _AttendValue4 = 1;
    }
    #endregion Methods
}
