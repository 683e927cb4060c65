/*
 * Shows one guild row in the join list. Assigning TargetData fills in the rank, name, member count
 * and emblem, then rebuilds the highlight and the join button's look from flags on the GuildData.
 * Tapping the row body highlights it, removes the highlight from the cell held in the static
 * selectedCell, records the selection in the data and sends the data to the guild manager's info
 * area. Tapping the join button sends either a join request or a cancel, depending on
 * IsRequestJoinStatus. The shared response updates the manager's all-guild and requested-guild
 * lists and rebuilds the owning list for this cell's tab.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Cell_GuildJoinData : Common_Init
{
	/// <summary>
	/// Shared by every instance. It holds the last tapped cell so that cell's highlight can be
	/// turned off before another cell is selected, leaving one highlighted row.
	/// </summary>
	public static Cell_GuildJoinData selectedCell;

	[SerializeField]
	private GuildEmblem GuildEmblemData;
	[SerializeField]
	private UILabel UserRank;
	[SerializeField]
	private UILabel GuildName;
	[SerializeField]
	private UILabel GuildMembers;
	[SerializeField]
	private UIButton GuildJoinButton;
	[SerializeField]
	private UILabel GuildJoinButtonLabel;
	[SerializeField]
	private UISprite BgSprite;
	[SerializeField]
	private UIButton GuildCellButton;

	public UIDragScrollView DragScrollView;
	public UIDragScrollView DragScrollViewButton;
	public Cell_GuildList Cell_GuildListInfo;
	public Cell_GuildList.ENUM_GUILD_SORT_TYPE GuildNewTabType;
	public UIButton GuildJoinAreaButton;

	public GuildData TargetData
	{
		get { return GuildData; }
		// GuildData and its GuildInfo are used directly, so a null value or null GuildInfo fails
		// here. A null or empty guild name shows a fixed placeholder label instead.
		set
		{
			GuildData = value;

			UserRank.text = GuildData.GuildInfo.Rank.ToString();
			GuildName.text = (!string.IsNullOrEmpty(GuildData.GuildInfo.Name))? GuildData.GuildInfo.Name : "길드명";
			SingleInstance<GuildManager>.Instance.SetGuildMemberCount(GuildMembers, GuildData.GuildInfo.MemberCount);
			GuildEmblemData.SetEmblemMark(GuildData.GuildInfo.EmblemBgNo, GuildData.GuildInfo.EmblemSymbolNo, GuildData.GuildInfo.EmblemColorNo);

			// Highlight and button state come from the assigned data, not from the cell, so giving
			// a cell new data also gives it matching visuals.
			UpdateSelectedBgStatus();
			UpdateJoinButtonStatus();
		}
	}
	private GuildData GuildData;

	#region Init

	protected override void onInit()
	{
		base.onInit();

		// The cell starts without a highlight; UpdateSelectedBgStatus turns it on when the
		// assigned data is the selected one.
		BgSprite.cachedGameObject.SetActive(false);

		//GuildJoinButton Listener 등록
		EventDelegate joinbutton = new EventDelegate();
		// Both buttons call the same handler, with the tapped button bound as its parameter so
		// OnClickButton can tell which one fired.
		joinbutton.Set(this, "OnClickButton");
		joinbutton.parameters[0].value = GuildJoinButton;
		GuildJoinButton.onClick.Add(joinbutton);

		//GuildCellButton Listener 등록
		EventDelegate joincellbutton = new EventDelegate();
		joincellbutton.Set(this, "OnClickButton");
		joincellbutton.parameters[0].value = GuildCellButton;
		GuildCellButton.onClick.Add(joincellbutton);
	}

	protected override void onStart()
	{
		base.onStart();
	}

	#endregion

	#region EventListener

	void OnClickButton(UIButton targetButton)
	{
		// Taps are ignored until TargetData has been assigned.
		if (null != GuildData)
		{
			if (targetButton == GuildCellButton)
			{
				if (null != selectedCell)
				{
					//Defualt Bg
					selectedCell.SelectedBgStatus(false);
				}

				SelectedBgStatus(true);
				selectedCell = this;

				// UpdateSelectedBgStatus compares against this value, so the highlight can be
				// rebuilt whenever the data is shown again.
				GuildData.DataNoOrderSelected = GuildData.DataNo;
				SingleInstance<GuildManager>.Instance.Cell_GuildInfoArea.SetGuildDataInfo(GuildData);
			}
			else if (targetButton == GuildJoinButton)
			{
				// True means a request is pending, so the button acts as cancel. Both branches
				// send guild_no and use the same response handler.
				if (TargetData.IsRequestJoinStatus)
				{
					//가입 요청 취소
					Dictionary<string, string> _sendData = new Dictionary<string, string>();
					_sendData.Add("guild_no", GuildData.GuildInfo.No.ToString());

					SingleInstance<NetworkManager>.Instance.requestApi(
						 "game_guild/guild_request_cancel.php",
						_sendData,
						ResponseGuildRequestData,
						Popup_Loading.LoadingType.Basic,
						WWWEx.ENUM_PROGRESS_TYPE.API,
						true
					);
				}
				else
				{
					Dictionary<string, string> _sendData = new Dictionary<string, string>();
					_sendData.Add("guild_no", GuildData.GuildInfo.No.ToString());

					SingleInstance<NetworkManager>.Instance.requestApi(
						 "game_guild/guild_request.php",
						 _sendData,
						 ResponseGuildRequestData,
						 Popup_Loading.LoadingType.Basic,
						 WWWEx.ENUM_PROGRESS_TYPE.API,
						 true
						);
				}
			}
		}
	}

	#endregion

	#region Common

	void ResponseGuildRequestData(JSONNode json)
	{
		// Both manager checks must pass; otherwise no local list or button state changes.
		if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json)
			&& SingleInstance<GuildManager>.Instance.ResponseGuildRequestData(json))
		{
			if (null != GuildJoinAreaButton)
			{
				// The enabled state copies the flag as it is now, before the lists are updated
				// below.
				GuildJoinAreaButton.isEnabled = TargetData.IsRequestJoinStatus;
			}

			// The current flag picks the branch: true is handled as a finished cancel, false as a
			// finished join request.
			if (TargetData.IsRequestJoinStatus)
			{
				//가입 요청 취소 완료
				GuildData _cancelData = SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList.Find(target => target.GuildInfo.No == TargetData.GuildInfo.No);
				// Entries in the shared lists are matched by guild number, not by reference, so
				// they are updated even when they are different objects from TargetData.
				GuildData _findData = SingleInstance<GuildManager>.Instance.GuildNew_AllGuildList.Find(target => target.GuildInfo.No == TargetData.GuildInfo.No);
				if (null != _cancelData)
				{
					SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList.Remove(_cancelData);
				}

				if (null != _findData)
				{
					_findData.IsRequestJoinStatus = false;
				}

				PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildRequestJoinCancel"), null, null, null, SingleInstance<StringManager>.Instance.getString("ConFirm"), null);
			}
			else
			{
				//가입 요청 완료
				GuildData _findData = SingleInstance<GuildManager>.Instance.GuildNew_AllGuildList.Find(target => target.GuildInfo.No == TargetData.GuildInfo.No);
				if (null != _findData)
				{
					_findData.IsRequestJoinStatus = true;
					// The entry is appended with no duplicate check.
					SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList.Add(_findData);
				}

				PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildRequestJoin"), null, null, null, SingleInstance<StringManager>.Instance.getString("ConFirm"), null);
			}

			// Rebuilds the parent list from the shared list that matches this cell's tab. Any
			// other tab type leaves the list unchanged.
			switch (GuildNewTabType)
			{
				case Cell_GuildList.ENUM_GUILD_SORT_TYPE.TOP_GUILD:
					Cell_GuildListInfo.setGuildList(true, SingleInstance<GuildManager>.Instance.GuildNew_AllGuildList, null);
					break;
				case Cell_GuildList.ENUM_GUILD_SORT_TYPE.REQUEST_JOIN_GUILD:
					Cell_GuildListInfo.setGuildList(true, SingleInstance<GuildManager>.Instance.GuildNew_UserRequestedGuildList, null);
					break;
			}
		}
	}

	private void ExitPopup()
	{
		PopupInstance<Popup_GuildNew>.Hide();
	}

	public void SelectedBgStatus(bool isOn)
	{
		BgSprite.cachedGameObject.SetActive(isOn);
	}

	public void UpdateSelectedBgStatus()
	{
		SelectedBgStatus(false);

		// The highlight turns on only when the data's DataNoOrderSelected equals its own DataNo.
		// Null data leaves it off.
		if (null != GuildData && GuildData.DataNoOrderSelected == GuildData.DataNo)
		{
			SelectedBgStatus(true);
		}
	}

	public void UpdateJoinButtonStatus()
	{
		if (null != GuildData)
		{
			// A pending request shows the cancel label in white on scale_btn6. Otherwise the join
			// label is dark grey (40/255 per channel) on scale_btn2.
			if (GuildData.IsRequestJoinStatus)
			{
				GuildJoinButtonLabel.text = SingleInstance<StringManager>.Instance.getString("GuildJoinRequestOff");
				GuildJoinButton.normalSprite = "scale_btn6";
				GuildJoinButtonLabel.color = Color.white;
			}
			else
			{
				GuildJoinButtonLabel.text = SingleInstance<StringManager>.Instance.getString("GuildJoinRequestOn");
				GuildJoinButton.normalSprite = "scale_btn2";
				GuildJoinButtonLabel.color = new Color(40.0f / 255.0f, 40.0f / 255.0f, 40.0f / 255.0f);
			}
		}
	}

	#endregion
}
