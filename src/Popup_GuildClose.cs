/*
 * Guild closing confirmation. The confirm button posts the close request with no parameters. Only
 * a response GuildManager accepts closes the popup and refreshes the guild lobby.
 */
using System.Collections.Generic;
using SimpleJSON;

public class Popup_GuildClose : PopupInstance<Popup_GuildClose>
{
	public UIButton ConfirmButton;

	static Popup_GuildClose()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildClose/Popup_GuildClose";
	}

	protected override void onInit()
	{
		base.onInit();
		ConfirmButton.onClick.Add(new EventDelegate(this, "onClickConfirm"));
	}

	void onClickConfirm()
	{
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_closed.php", new Dictionary<string, string>(), ResponseGuildClosed, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	void ResponseGuildClosed(JSONNode json)
	{
		// When ResponseGuildJson returns false, the popup stays open and the lobby is not
		// refreshed.
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
		{
			onClickExit();
			SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate();
		}
	}
}
