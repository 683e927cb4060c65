/*
 * Builds one BattleMode per ENUM_BATTLE_MODE_TYPE value the first time BattleModeList is read, and
 * caches the list in a static field. Each mode's title and detail text are looked up by string
 * keys built from the enum's integer value. The arena mode's open weekdays are parsed from the
 * "ArenaOpenDate" client data into a static DayList. IsAbleContentDay checks the current game date
 * against that list for the arena and treats every other mode as open.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

public class BattleMode : CommonMode
{
    public enum ENUM_BATTLE_MODE_TYPE { RUMBLE_BATTLE, GATE_DEFENCE, ARENA_BATTLE, GIANT_BATTLE }
    private ENUM_BATTLE_MODE_TYPE _ModeType;
    public ENUM_BATTLE_MODE_TYPE ModeType { get { return _ModeType; } }
    public override string ModeAtlas
    {
        get
        {
            return _ModeAtlas;
        }
    }
    private static string _ModeAtlas = "UI_BattleModePopup_Atlas";

    /// <summary>
    /// Shared by all instances and stays null until the ARENA_BATTLE instance is constructed, so
    /// the arena's IsAbleContentDay depends on that instance having been built through
    /// BattleModeList.
    /// </summary>
    static List<DayOfWeek> DayList;
    public bool IsAbleContentDay {
        get{
            bool IsAble = true;
            switch (ModeType) {
                case ENUM_BATTLE_MODE_TYPE.ARENA_BATTLE:
                    IsAble = DayList.Contains(SingleInstance<GameManager>.Instance.NowDate.DayOfWeek);
                    break;
            }
            return IsAble;
        }
    }

    static List<BattleMode> _BattleModeList;
    public static List<BattleMode> BattleModeList {get {
        if (_BattleModeList == null) {
            _BattleModeList = new List<BattleMode>();
            // Enum.GetValues returns values sorted by numeric value, so for these default values 0
            // to 3 the list index equals the enum's integer.
            Array tempArray = Enum.GetValues(typeof(ENUM_BATTLE_MODE_TYPE));
            for (int i = 0; i < tempArray.Length; ++i) {
                BattleMode tempMode = new BattleMode((ENUM_BATTLE_MODE_TYPE)tempArray.GetValue(i));
                _BattleModeList.Add(tempMode);
            }
        }
        return _BattleModeList;
    }
    }

    protected BattleMode() {}
    protected BattleMode(ENUM_BATTLE_MODE_TYPE Type) {
        _ModeType = Type;
        // Example: GATE_DEFENCE is 1, so the title key is "BattleModeTitle1" and the detail key is
        // "BattleModeDetail1".
        _ModeTitle = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("BattleModeTitle{0}", (int)ModeType).ToString());
        _ModeDetail = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("BattleModeDetail{0}", (int)ModeType).ToString());
        // The background image name is the enum integer as text, e.g. "3" for GIANT_BATTLE.
        _ModeBgImageName = ((int)ModeType).ToString();
        if(DayList == null) {
            switch(Type) {
                case ENUM_BATTLE_MODE_TYPE.ARENA_BATTLE:
                    DayList = new List<DayOfWeek>();
                    JSONNode dayArr = JSONNode.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("ArenaOpenDate"));
                    for(int i = 0; i < dayArr.Count; ++i) {
                        // Enum.IsDefined with a string is case-sensitive, so "Monday" is added
                        // while "monday" or any unknown text is skipped.
                        if(Enum.IsDefined(typeof(DayOfWeek), dayArr[i].Value)) {
                            DayList.Add((DayOfWeek)Enum.Parse(typeof(DayOfWeek), dayArr[i].Value));
                        }
                    }
                    break;
            }
        }
    }
}
