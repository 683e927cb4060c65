/*
 * Marks one giant in a selection list when it has been updated, is not yet enabled, and the player
 * holds enough pieces to buy it.
 */
using UnityEngine;
using Strings;

public class GiantSelectNewIcon : NewIcon
{
    private Giant _UserGiant;
    public Giant UserGiant
    {
        get { return _UserGiant; }
        set
        {
            _UserGiant = value;
            // Calls UpdateNewIcon directly, skipping updatePopup's delay check. UserGiant must be
            // non-null whenever UpdateNewIcon runs, including the refresh from onStart.
            UpdateNewIcon();
        }
    }

    protected override void UpdateNewIcon()
    {
        if (UserGiant.IsUpdated == false)
        {
            IsNew = false;
            return;
        }

        if (UserGiant.IsEnableGiant == true)
        {
            IsNew = false;
            return;
        }

        if( MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE, UserGiant.GiantBuyPiece, false) == true )
        {
            IsNew =  true;
        }
        else
        {
            IsNew = false;
        }
    }
}
