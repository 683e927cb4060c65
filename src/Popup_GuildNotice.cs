/*
 * A popup for editing the guild notice. SetInitText preloads the input, Confirm sends the text to
 * the server and Cancel closes the popup. Before sending, newlines become spaces and the text is
 * cut to 50 characters, the same as the input's limit. On success the popup hides and the guild
 * info area is refreshed. Three known error codes each show a message, and two of those leave the
 * guild scene through the message's callback.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Popup_GuildNotice : PopupInstance<Popup_GuildNotice>
{
	[SerializeField]
	private UIButton _ConfirmButton;
	[SerializeField]
	private UIButton _CancelButton;
	[SerializeField]
	private UIInput _Input;

	static Popup_GuildNotice()
	{
		PopupInstance<Popup_GuildNotice>._IsPreventTouch = true;
		PopupInstance<Popup_GuildNotice>._IsBg = true;
		PopupInstance<Popup_GuildNotice>._IsBgExit = false;
		PopupInstance<Popup_GuildNotice>._PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildNotice/Popup_GuildNotice";
	}

	protected override void onInit()
	{
		base.onInit();

		// The text is black in the active, label and default states.
		_Input.activeTextColor = Color.black;
		_Input.label.color = Color.black;
		_Input.defaultColor = Color.black;
		_Input.characterLimit = 50;

		//ButtonSetting
		EventDelegate GuildNoticeConfirmButton = new EventDelegate();
		GuildNoticeConfirmButton.Set(this, "OnClickButton");
		// Each button is bound as the handler's parameter so OnClickButton can tell Confirm from
		// Cancel.
		GuildNoticeConfirmButton.parameters[0].obj = _ConfirmButton;
		_ConfirmButton.onClick.Add(GuildNoticeConfirmButton);

		EventDelegate GuildNoticeCancelButton = new EventDelegate();
		GuildNoticeCancelButton.Set(this, "OnClickButton");
		GuildNoticeCancelButton.parameters[0].obj = _CancelButton;
		_CancelButton.onClick.Add(GuildNoticeCancelButton);
	}

	protected override void onStart()
	{
		base.onStart();
	}

	public void SetInitText(string text)
	{
		_Input.value = text;
		// Sets both the stored value and the shown label; RequestGuildNotice reads the label.
		_Input.label.text = text;
	}

	#region EventListener

	void OnClickButton(UIButton targetButton)
	{
		if (targetButton == _ConfirmButton)
		{
			RequestGuildNotice();
		}
		else if (targetButton == _CancelButton)
		{
			onClickExit();
		}
	}

	#endregion

	#region Network

	private void RequestGuildNotice()
	{
		//length Setting
		string text = _Input.label.text.Replace(System.Environment.NewLine, " ");
		// For example, 60 characters are cut to the first 50.
		if (text.Length > 50)
		{
			text = text.Substring(0, 50);
		}

		// The label is cleared before the request is sent, whatever the outcome.
		_Input.label.text = string.Empty;

		Dictionary<string, string> _queryDic = new Dictionary<string, string>();
		_queryDic.Add("guild_notice", text);

		SingleInstance<NetworkManager>.Instance.requestApi(
			 "game_guild/guild_notice.php",
			 _queryDic,
			 ResponseGuildNotice,
			 Popup_Loading.LoadingType.Basic,
			 WWWEx.ENUM_PROGRESS_TYPE.API,
			 true
		);
	}

	private void ResponseGuildNotice(JSONNode json)
	{
		if (true == SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
		{
			// When an error is present, only the three codes below show a message; any other code
			// does nothing and the popup stays open.
			if(null != json["error"])
			{
				string errorMessage = (string)json["error"];
				switch (errorMessage)
				{
					case "ban_nick":
						PopupInstance<Popup_Message>.Show()
							.setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildNickErrorBanName"), null);
						break;
					case "already_guild_drop":
						// ExitGuildScene is passed as the message's callback.
						System.Action _guildDropFunc = SingleInstance<GuildManager>.Instance.ExitGuildScene;
						PopupInstance<Popup_Message>.Show()
							.setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildDrop"),_guildDropFunc);
						break;
					case "guild_no_write":
						System.Action _guildNotExsit = SingleInstance<GuildManager>.Instance.ExitGuildScene;
						PopupInstance<Popup_Message>.Show()
							.setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError2"),_guildNotExsit);
						break;
				}
			}
			else
			{
				// On success the popup hides first, then the info area is refreshed.
				PopupInstance<Popup_GuildNotice>.Hide();
				SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.SetGuildDataInfo(null);
			}
		}
	}

	#endregion
}
