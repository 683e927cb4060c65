/*
 * A focus popup for the team screen. Unlike the base, it allows exit and adds a global navigation
 * bar with the squad title and four currency types. On exit it calls FocusOut with null, so
 * focused objects are restored without replaying any object's original handlers.
 */
using UnityEngine;

public class Popup_TeamChangeFocus : Popup_EventFocusParent<Popup_TeamChangeFocus> 
{
    static Popup_TeamChangeFocus()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_EventFocus/Popup_TeamChangeFocus";
    }

    protected override void onInit ()
	{
		base.onInit ();
        IsEnableExit = true;
    }

	protected override void UIUpdate ()
	{
		base.UIUpdate ();

		popupScript.AddGlobalNavi (SingleInstance<StringManager>.Instance.getString ("SquadTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[]{Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH,Item.ENUM_ITEM_BUY_TYPE.GARNET, Item.ENUM_ITEM_BUY_TYPE.STAMINA});
	}

	protected override void onClickExit ()
	{
		base.onClickExit ();
		// Passing null means no entry's ButtonCall runs, and only the gathered finish actions and
		// toggles fire.
		FocusOut (null);
	}
}
