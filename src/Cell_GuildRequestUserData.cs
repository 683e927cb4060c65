/*
 * Shows one pending guild join request and lets the viewer accept or reject it. Both buttons share
 * one handler, which sends the matching server call with the applicant's user number. The response
 * handlers turn known error codes into message popups. On success they remove the applicant from
 * the owning Popup_GuildRequestUsers list and close that popup when the list empties. An accepted
 * applicant is also appended to the member list held by GuildManager, which is then renumbered and
 * redrawn.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Cell_GuildRequestUserData : Common_Init 
{
	GuildRequestUserData _UserData;

	public UILabel _LevelLabel;
	public UISprite _LevelMark;
	public UILabel _NickLabel;
	public UIButton _ConfirmButton;
	public UIButton _CancelButton;
	public UIDragScrollView DragScrollView;

	/// <summary>
	/// Set by Popup_GuildRequestUsers when it builds its cells, and CheckResultSetting reads and
	/// edits its list.
	/// </summary>
	public Popup_GuildRequestUsers GuildRequestUsersInfo;

	public GuildRequestUserData TargetData
	{
		get { return _UserData; }
		set
		{
			_UserData = value;
			
			SingleInstance<GameManager>.Instance.setUserLevelLabel(_LevelLabel, _LevelMark, _UserData.GuildUser.Level.Value, -3);
			_NickLabel.text = _UserData.GuildUser.NickName;
			
		}
	}

	protected override void onInit()
	{
		base.onInit ();
		EventDelegate ConfirmButtonDeleate = new EventDelegate();
		ConfirmButtonDeleate.Set(this, "OnClickButton");
		ConfirmButtonDeleate.parameters[0].value = _ConfirmButton;
		_ConfirmButton.onClick.Add(ConfirmButtonDeleate);
		
		EventDelegate CancelButtonDeleate = new EventDelegate();
		CancelButtonDeleate.Set(this, "OnClickButton");
		CancelButtonDeleate.parameters[0].value = _CancelButton;
		_CancelButton.onClick.Add(CancelButtonDeleate);
	}

	protected override void onStart ()
	{
		base.onStart ();
	}
	
	void OnClickButton(UIButton targetButton)
	{
		int targetUserNo = TargetData.GuildUser.No;

		Dictionary<string, string> sendData = new Dictionary<string, string>();

		// Only these two buttons are wired to this handler, and any other button sends nothing.
		if(targetButton == _ConfirmButton)
		{
			sendData.Add("accept_user_no", targetUserNo.ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_request_accept.php", sendData, ResponseAccept);
		}
		else if(targetButton == _CancelButton)
		{
			sendData.Add("reject_user_no", targetUserNo.ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_request_reject.php", sendData, ResponseReject);
		}
	}

	void ResponseAccept(JSONNode json)
	{
		// Error codes and the success path are handled only when ResponseGuildJson returns true.
		if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
		{
			if(json["error"] != null)
			{
				string error = (string)json["error"];
				switch(error)
				{
				case "guild_close":
				// These two codes share one message whose action leaves the guild scene through
				// ExitGuildScene.
				case "already_guild_drop":
					{
						System.Action action = delegate()
						{
							SingleInstance<GuildManager>.Instance.ExitGuildScene();
						};
						PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildDrop"), action);
					}
					break;
				case "guild_already_register":
					PopupInstance<Popup_GuildRequestUsers>.Hide();
					PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildRequestAcceptError1"));
					break;
				case "guild_already_cancel":
					PopupInstance<Popup_GuildRequestUsers>.Hide();
					PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildRequestAcceptError2"));
					break;
				case "guild_no_carry":
					PopupInstance<Popup_GuildRequestUsers>.Hide();
					PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildRequestAcceptError3"));
					break;
				// Unlike the other accept errors, this one leaves the request list open.
				case "guild_user_max":
					PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildRequestAcceptError4"));
					break;
				}
			}
			else
			{
				// The member entry is built from the applicant before CheckResultSetting removes
				// that applicant from the request list, and its rank 0 is replaced by the
				// renumbering below.
				GuildMemberData addMemberData = new GuildMemberData(TargetData.GuildUser, 0);
                CheckResultSetting();

                // The new member takes the guild number from the viewer's own account and the
                // PERSONAL class.
                addMemberData.GuildUser.UserGuildData.GuildNo = MonoSingleInstance<AccountManager>.Instance.Player.UserGuildData.GuildNo;
                addMemberData.GuildUser.UserGuildData.GuildClass = Guild.ENUM_GUILD_CLASS.PERSONAL;

                SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.GuildMemberDataList.Add(addMemberData);
				// Ranks are 1-based list positions: with three members already listed, the
				// appended one gets rank 4.
				for(int count = 1; count <= SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.GuildMemberDataList.Count; count++)
				{
					SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.GuildMemberDataList[count - 1].RankNo = count;
				}
				SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.setGuildList();
			}
		}
	}
	
	/// <summary>
	/// Unlike ResponseAccept, this does not go through ResponseGuildJson first. Error codes other
	/// than the two below are ignored.
	/// </summary>
	void ResponseReject(JSONNode json)
	{
		if(json["error"] != null)
		{
			string error = (string)json["error"];
			switch(error)
			{
			case "guild_no_carry":
				PopupInstance<Popup_Message>.Show().setPopupConfirm( SingleInstance<StringManager>.Instance.getString("GuildRequestRejectError1"));
				break;
			case "already_guild_drop":
				{
					System.Action action = delegate()
					{
						SingleInstance<GuildManager>.Instance.ExitGuildScene();
					};
					PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildDrop"), action);
				}
				break;
			}
		}
		else
		{
			CheckResultSetting();
		}
	}

    void CheckResultSetting()
    {
        // Only the first entry with a matching user number is removed before the redraw.
        for (int count = 0; count < GuildRequestUsersInfo.GuildRequestUserDataList.Count; count++)
        {
            if (GuildRequestUsersInfo.GuildRequestUserDataList[count].GuildUser.No == TargetData.GuildUser.No)
            {
                GuildRequestUsersInfo.GuildRequestUserDataList.RemoveAt(count);
                break;
            }
        }
        GuildRequestUsersInfo.setGuildList(GuildRequestUsersInfo.GuildRequestUserDataList);

        if (GuildRequestUsersInfo.GuildRequestUserDataList.Count == 0)
        {
            PopupInstance<Popup_GuildRequestUsers>.Hide();
        }
    }
}
