/*
 * Builds one UserBattleMode per ENUM_USER_BATTLE_MODE_TYPE the first time UserBattleModeList is
 * read. Each mode gets its title and detail from enum-numbered string keys and uses the enum
 * number as its background name. Each instance keeps its own DayList: the ARENA instance parses
 * weekday names from the "ArenaOpenDate" client data, and the others keep an empty list.
 * IsAbleContentDay checks today's weekday only for ARENA and returns true for every other mode.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

public class UserBattleMode : CommonMode
{
    public enum ENUM_USER_BATTLE_MODE_TYPE { ARENA, ROYAL_RUMBLE }
    private ENUM_USER_BATTLE_MODE_TYPE _ModeType;
    public ENUM_USER_BATTLE_MODE_TYPE ModeType { get { return _ModeType; } }
    public override string ModeAtlas
    {
        get
        {
            return _ModeAtlas;
        }
    }
    private static string _ModeAtlas = "UI_UserBattleModePopup_Atlas";
    private static string UserBattleModeBgImageName = "box";

    public bool IsAbleContentDay
    {
        get
        {
            bool IsAble = true;
            switch (ModeType)
            {
                case ENUM_USER_BATTLE_MODE_TYPE.ARENA:
                    // Example: with ["Saturday","Sunday"] and NowDate on a Monday, this returns
                    // false.
                    IsAble = DayList.Contains(SingleInstance<GameManager>.Instance.NowDate.DayOfWeek);
                    break;
            }
            return IsAble;
        }
    }

    static List<UserBattleMode> _UserBattleModeList;
    public static List<UserBattleMode> UserBattleModeList
    {
        get
        {
            if (_UserBattleModeList == null)
            {
                _UserBattleModeList = new List<UserBattleMode>();
                Array tempArray = Enum.GetValues(typeof(ENUM_USER_BATTLE_MODE_TYPE));
                for (int i = 0; i < tempArray.Length; ++i)
                {
                    UserBattleMode tempMode = new UserBattleMode((ENUM_USER_BATTLE_MODE_TYPE)tempArray.GetValue(i));
                    _UserBattleModeList.Add(tempMode);
                }
            }
            return _UserBattleModeList;
        }
    }

    protected UserBattleMode() { }
    protected UserBattleMode(ENUM_USER_BATTLE_MODE_TYPE Type)
    {
        _ModeType = Type;
        _ModeTitle = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("UserBattleModeTitle{0}", (int)ModeType).ToString());
        _ModeDetail = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("UserBattleModeDetail{0}", (int)ModeType).ToString());
        _ModeBgImageName = ((int)ModeType).ToString();
        // Created for every instance, so DayList is never null when IsAbleContentDay reads it.
        DayList = new List<DayOfWeek>();

        switch (Type) {
            case ENUM_USER_BATTLE_MODE_TYPE.ARENA: 
                JSONNode dayArr = JSONNode.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("ArenaOpenDate"));
                for(int i = 0; i < dayArr.Count; ++i) {
                    // Only exact DayOfWeek names such as "Saturday" are accepted; any other text
                    // is skipped.
                    if(Enum.IsDefined(typeof(DayOfWeek), dayArr[i].Value)) {
                        DayList.Add((DayOfWeek)Enum.Parse(typeof(DayOfWeek), dayArr[i].Value));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// An instance field, unlike the static DayList in BattleMode, so each mode holds its own
    /// parsed copy.
    /// </summary>
    List<DayOfWeek> DayList;
}
