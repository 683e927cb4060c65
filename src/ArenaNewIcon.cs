/*
 * Shows the new marker while the player's arena draft reward flag is set.
 */
using UnityEngine;
using Strings;

public class ArenaNewIcon : NewIcon 
{
    protected override void UpdateNewIcon()
    {
        IsNew = MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.IsArenaDraftReward;
    }

}
