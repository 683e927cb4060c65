/*
 * Offers two buttons that close this popup and open Popup_GuildNew on either its join tab or its
 * create tab. Both buttons use one handler, which tells them apart by the button passed as the
 * delegate parameter. The static constructor sets the shared popup flags and prefab path before
 * any instance is shown.
 */
using UnityEngine;


public class Popup_GuildReady : PopupInstance<Popup_GuildReady>
{
	[SerializeField] UIButton GuildJoinButton;
	[SerializeField] UIButton GuildCreateButton;

	static Popup_GuildReady()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildReady/Popup_GuildReady";
	}

	protected override void ShowProcess()
	{
		base.ShowProcess();
	}

	public override void SceneUpdate()
	{
		base.SceneUpdate();
	}

	protected override void onInit()
    {
		base.onInit();

        EventDelegate GuildJoinDelegate = new EventDelegate();
        GuildJoinDelegate.Set(this, "OnClickGuildButton");
        GuildJoinDelegate.parameters[0].value = GuildJoinButton;
        GuildJoinButton.onClick.Add(GuildJoinDelegate);

		EventDelegate GuildCreateDelegate = new EventDelegate();
		GuildCreateDelegate.Set(this, "OnClickGuildButton");
		GuildCreateDelegate.parameters[0].value = GuildCreateButton;
		GuildCreateButton.onClick.Add(GuildCreateDelegate);
    }

    protected override void onStart()
    {   
		base.onStart();
        
    }

	protected override void UIUpdate()
	{
		base.UIUpdate ();

		// Runs on each UI update, adding a navigation bar titled with the localized Guild string
		// and showing gold, cash and stamina.
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Guild"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA });
	}

	void OnClickGuildButton(UIButton targetButton)
	{
		// Hides first, so this popup is closed before Popup_GuildNew opens on the chosen tab.
		Hide ();
        
		if(targetButton == GuildJoinButton)
		{
			PopupInstance<Popup_GuildNew>.Show ().SetTabType (Popup_GuildNew.ENUM_GUILD_NEW_TAB.GUILD_JOIN);
		}
		else if(targetButton == GuildCreateButton)
		{
            PopupInstance<Popup_GuildNew>.Show().SetTabType(Popup_GuildNew.ENUM_GUILD_NEW_TAB.GUILD_CREATE);
        }
	}
}
