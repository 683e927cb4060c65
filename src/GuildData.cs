/*
 * Wraps one guild record for the guild screens: a Guild, an optional guild-master User and a
 * join-request flag, with a data number taken from the guild's rank.
 */
using UnityEngine;

public class GuildData
{
    #region Variables
    private static int GuildGradeOrder = 0;
    public static int DataNoOrderSelected = 0;

    private User _GuildMaster;
    private Guild _GuildInfo;
    private int _DataNo;
    private bool _IsRequestJoinStatus;
    #endregion Variables

    #region Init
    protected GuildData()
    {
        IsRequestJoinStatus = false;
    }

    public GuildData(Guild _guildInfo) : this()
    {
        // DataNo copies the guild's Rank when the object is built, so a later change to Rank does
        // not move it.
        _DataNo = _guildInfo.Rank;
        _GuildInfo = _guildInfo;
    }
    #endregion Init

    #region Properties
    /// <summary>
    /// Creates an empty Guild on first read when none was given, so this property never returns
    /// null; objects built through the protected constructor rely on that.
    /// </summary>
    public Guild GuildInfo
    {
        get
        {
            if (_GuildInfo == null)
            {
                _GuildInfo = new Guild();
            }
            return _GuildInfo;
        }
    }

    public int DataNo
    {
        get
        {
            return _DataNo;
        }
    }

    public User GuildMasterUser
    {
        get
        {
            return _GuildMaster;
        }
        set
        {
            _GuildMaster = value;
        }
    }

    public bool IsRequestJoinStatus
    {
        get { return _IsRequestJoinStatus; }
        set { _IsRequestJoinStatus = value; }
    }
    #endregion Properties
}
