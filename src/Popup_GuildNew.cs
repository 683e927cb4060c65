/*
 * A popup with two tabs, join and create. Picking the join tab requests the top-guild list. A
 * non-empty result shows the join area and passes it the response, while a null or empty result
 * sets a flag and switches to the create tab. The flag makes FinishMoveOn show a "no guild"
 * message once after the popup finishes moving on. SetTabType lets callers choose a tab through
 * the same path as a tap.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Popup_GuildNew : Popup_UpDownAnimation<Popup_GuildNew>
{
	public enum ENUM_GUILD_NEW_TAB
	{
		GUILD_JOIN,
		GUILD_CREATE
	}

	private TabList GuildTypeTab;
	private ENUM_GUILD_NEW_TAB TabType;

	[SerializeField]
	private UIButton _guildJoinTab;
	[SerializeField]
	private UIButton _guildCreateTab;
	[SerializeField]
	private Cell_GuildJoin _guildJoinArea;
	[SerializeField]
	private Cell_GuildCreate _guildCreateArea;

	private bool isNotExistGuildStatus;

	static Popup_GuildNew()
	{
		// The static constructor sets the shared popup settings before any instance exists:
		// touches are blocked, a background is shown, and tapping the background does not close
		// the popup.
		PopupInstance<Popup_GuildNew>._IsPreventTouch = true;
		PopupInstance<Popup_GuildNew>._IsBg = true;
		PopupInstance<Popup_GuildNew>._IsBgExit = false;
		PopupInstance<Popup_GuildNew>._PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildNew/Popup_GuildNew";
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

		isNotExistGuildStatus = false;
		//Tab Request
		GuildTypeTab = new TabList();
		// onClickTypeTab casts the tab index to ENUM_GUILD_NEW_TAB, so the add order must match
		// the enum: join first, create second.
		GuildTypeTab.AddTab(_guildJoinTab);
		GuildTypeTab.AddTab(_guildCreateTab);

		EventDelegate _joinTab = new EventDelegate();
		_joinTab.Set(this, "onClickTypeTab");
		_joinTab.parameters[0].value = _guildJoinTab;
		_guildJoinTab.onClick.Add(_joinTab);

		EventDelegate _createTab = new EventDelegate();
		_createTab.Set(this, "onClickTypeTab");
		_createTab.parameters[0].value = _guildCreateTab;
		_guildCreateTab.onClick.Add(_createTab);
	}

	protected override void onStart()
	{
		base.onStart();
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();

		// Sets the navigation title and the gold, cash and stamina displays.
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Guild"),
		GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[]{
			Item.ENUM_ITEM_BUY_TYPE.GOLD,
			Item.ENUM_ITEM_BUY_TYPE.CASH,
			Item.ENUM_ITEM_BUY_TYPE.STAMINA});
	}

	protected override void FinishMoveOn()
	{
		base.FinishMoveOn();

		HideUI();

		// The flag is cleared before the message is shown, so each empty result shows the message
		// only once.
		if(true == isNotExistGuildStatus)
		{
			isNotExistGuildStatus = false;
			PopupInstance<Popup_Message>.Show()
					.setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildNotExist"));
		}

	}

	public void SetTabType(ENUM_GUILD_NEW_TAB type)
	{
		switch (type)
		{
			case ENUM_GUILD_NEW_TAB.GUILD_JOIN:
				onClickTypeTab(_guildJoinTab);
				break;
			case ENUM_GUILD_NEW_TAB.GUILD_CREATE:
				onClickTypeTab(_guildCreateTab);
				break;
		}
	}

	#region EventListener

	void onClickTypeTab(UIButton button)
	{
		// The join tab loads from the server before its area is shown; the create tab switches the
		// areas right away.
		TabType = (ENUM_GUILD_NEW_TAB)GuildTypeTab.onClickEvent(button);

		switch (TabType)
		{
			case ENUM_GUILD_NEW_TAB.GUILD_JOIN:
				//길드 가입하기 데이터 받아오기
				//guild_top_list.php AND is_request 1
				Dictionary<string, string> sendData = new Dictionary<string, string>();
				sendData.Add("top_type", "0");
				sendData.Add("is_request", "1");

				SingleInstance<NetworkManager>.Instance.requestApi(
					"game_guild/guild_top_list.php",
					sendData,
					ResponseGuildTopListData,
					Popup_Loading.LoadingType.Basic,
					WWWEx.ENUM_PROGRESS_TYPE.API,
					true
				);

				break;
			case ENUM_GUILD_NEW_TAB.GUILD_CREATE:
				_guildCreateArea.cachedGameObject.SetActive(true);
				_guildJoinArea.cachedGameObject.SetActive(false);
				break;
		}
	}

	private void ResponseGuildTopListData(JSONNode data)
	{
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(data))
		{
			List<GuildData> findData = SingleInstance<GuildManager>.Instance.GetGuildNewDataList(data);
			// A null result and an empty result both count as "no guilds".
			if (null == findData || findData.Count == 0)
			{
				isNotExistGuildStatus = true;
				// Going through SetTabType also moves the tab bar's selection to create.
				SetTabType(ENUM_GUILD_NEW_TAB.GUILD_CREATE);
			}
			else
			{
				_guildCreateArea.cachedGameObject.SetActive(false);
				_guildJoinArea.cachedGameObject.SetActive(true);
				_guildJoinArea.ResponseGuildData(data);
			}
		}
	}

	#endregion
}
