/*
 * Lights the marker while the player's new book list is non-empty, rechecking each time the screen
 * is entered.
 */
using UnityEngine;
using Strings;

public class CreatureNewIcon : NewIcon 
{
    protected override void onEnter()
    {
        base.onEnter();
        updatePopup();
    }

    protected override void UpdateNewIcon()
    {
        IsNew = MonoSingleInstance<AccountManager>.Instance.Player.NewBookList.Count > 0;
    }


}
