/*
 * Shows the new marker while the player's attendance flag is true.
 */
using UnityEngine;
using Strings;

public class AttendNewIcon : NewIcon 
{	
    protected override void UpdateNewIcon()
    {
        IsNew = MonoSingleInstance<AccountManager>.Instance.Player.IsAttend;
    }
}
