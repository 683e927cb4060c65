/*
 * Flags user-battle menus as new while the arena count or the rumble daily count is below 3.
 * CheckType picks arena, rumble or either.
 */
using UnityEngine;

public class UserBattleNewIcon : NewIcon
{
    public enum ENUM_USERBATTLE_TYPE
    {
        ALL,
        ARENA,
        RUMBLE_BATTLE
    }

    public ENUM_USERBATTLE_TYPE CheckType;

    protected override void UpdateNewIcon()
    {
        bool Value = false;

        switch (CheckType)
        {
            case ENUM_USERBATTLE_TYPE.ALL:
                // ALL is new if either count is below 3. For example, arena 3 and rumble 1 make
                // ALL new while ARENA is not.
                Value = (MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.UserArenaCount < 3 || MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.DailyCount < 3);
                break;
            case ENUM_USERBATTLE_TYPE.ARENA:
                Value = (MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.UserArenaCount < 3);
                break;
            case ENUM_USERBATTLE_TYPE.RUMBLE_BATTLE:
                Value = (MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.DailyCount < 3);
                break;
        }
        IsNew = Value;
    }
}
