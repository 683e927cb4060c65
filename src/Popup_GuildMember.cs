/*
 * Shows a guild member's profile popup whose action buttons depend on the viewer's rank compared
 * with the member's rank. SetMemberData relies on onInit having already created the thumbnail
 * cell. It stores the member, decides which of the three ButtonList entries stay active, renames
 * them to action keys and lays them out. Every button is routed to OnClickButton, which acts on
 * the renamed GameObject name: it visits the member, opens the ban popup, or sends a promote or
 * demote request. The response handlers show a localized message for each server error code. On
 * success they update the member's cached guild class.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class Popup_GuildMember : PopupInstance<Popup_GuildMember>
{
	public enum ENUM_MEMBER_REQUIPEMENT
	{
		MASTER,
		MEMBER
	};

	[SerializeField]
	UILabel			WeekDataLabel;
	[SerializeField]
	UISprite 		WeekDataSprite;
	[SerializeField]
	UILabel			RankLabel;
	[SerializeField]
	UILabel			LevelLabel;
	[SerializeField]
	UILabel			NickLabel;
	[SerializeField]
	UISprite 		LevelMark;
	[SerializeField]
	UILabel			RequestFriendLabel;
	[SerializeField]
	UILabel			DataLabel1;
	[SerializeField]
	UILabel			DataLabel2;
	[SerializeField]
	UILabel			DataLabel3;
	[SerializeField]
	UILabel			DataLabel4;
	[SerializeField]
	UIButton			RequestFriendbutton;
	/// <summary>
	/// SetMemberData indexes entries 0 to 2 directly, so this list must hold at least three
	/// buttons.
	/// </summary>
	[SerializeField]
	List<UIButton>		ButtonList;
	[SerializeField]
	UIButton			CloseButton;
	
	/// <summary>
	/// Created once from a prefab in onInit and reused after that; SetMemberData sets the creature
	/// it displays.
	/// </summary>
	Cell_ItemDefaultInfo	UserThumInfo;
	/// <summary>
	/// Rank of the member being shown, copied from its guild data in SetMemberData.
	/// </summary>
	Guild.ENUM_GUILD_CLASS	TargetType;
	/// <summary>
	/// Rank of the viewer, forced to NONE when the viewer is in another guild or is looking at
	/// themselves, which leaves only the visit button.
	/// </summary>
	Guild.ENUM_GUILD_CLASS	ViewerType;
	/// <summary>
	/// Member whose data fills the popup; the button handlers and response callbacks read its user
	/// number and nickname and write its guild class.
	/// </summary>
	GuildMemberData			TargetData;
	
	/// <summary>
	/// The static constructor sets the shared popup flags and the prefab path once for this type,
	/// before any instance member runs.
	/// </summary>
	static Popup_GuildMember()
	{
		_IsPreventTouch			= true;
		_IsBg					= true; 
		_IsBgExit				= false; 
		_PopupName				= "Prefabs/UI/Popup/Popup_Guild/GuildMember/Popup_GuildMember";
	}
	
	protected override void onInit() 
	{
		base.onInit ();
		
		// The null check keeps a repeated onInit from adding a second thumbnail cell.
		if(UserThumInfo==null)
		{
			GameObject obj = Resources.Load ("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
			UserThumInfo = NGUITools.AddChild(cachedGameObject, obj).GetComponent<Cell_ItemDefaultInfo>();
			UserThumInfo.cachedTransform.localPosition = new Vector3(-258.0f,98.0f,0.0f);
			UserThumInfo.cachedTransform.localScale = new Vector3(1.2f,1.2f,1.0f);
		}	

		RequestFriendLabel.text = CommonNew.StrBuilder2.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("Friend"), SingleInstance<StringManager>.Instance.getString("FriendRequest")).ToString();
		WeekDataLabel.text = SingleInstance<StringManager>.Instance.getString("GuildWeekDonate");
		// x is -(width / 2) - 10, so a 120-wide label puts the sprite at -70, ten units past the
		// label's left half.
		WeekDataSprite.cachedTransform.localPosition = new Vector3( -WeekDataLabel.width * 0.5f - 10.0f, 0.0f ,0.0f);

		// Each button gets an EventDelegate bound by name to OnClickButton, with the button itself
		// as its single argument, so one handler can tell the buttons apart.
		EventDelegate del = new EventDelegate();
		del.Set(this, "OnClickButton");
		del.parameters [0].value = RequestFriendbutton;
		RequestFriendbutton.onClick.Add(del);
		
		EventDelegate del2 = new EventDelegate();
		del2.Set(this, "OnClickButton");
		del2.parameters [0].value = CloseButton;
		CloseButton.onClick.Add(del2);
		
		// The action buttons are bound only once here; what they do is decided later by the
		// GameObject name that SetMemberData writes.
		for( int i = 0; i < ButtonList.Count; ++i )
		{
			EventDelegate del3 = new EventDelegate();
			del3.Set(this, "OnClickButton");
			del3.parameters [0].value = ButtonList[i];
			ButtonList[i].onClick.Add(del3);
		}
	}
	
	protected override void onStart()
	{
		base.onStart ();
	}
	
	void OnClickButton(UIButton targetButton)
	{
		// The friend request button is accepted but does nothing in this handler.
		if(targetButton == RequestFriendbutton)
		{
			return;
		}
		
		if(targetButton == CloseButton)
		{
			onClickExit();
			
			return;
		}

		// Dispatches on the names written by SetMemberData; any other name falls through and does
		// nothing.
		switch(targetButton.cachedGameObject.name)
		{
			case "GuildVisit":
				{
					MonoSingleInstance<AccountManager>.Instance.Visit(TargetData.GuildUser.No);
					break;
				}
			case "GuildBan":
				{
					// The member popup stays open here; the ban popup hides both popups when the
					// ban completes.
					PopupInstance<Popup_GuildMemberBan>.Show().SetBanMember(TargetData);
					break;
				}
			case "GuildNominateSubMaster":
				{
					// The server identifies the target member by user number only.
					Dictionary<string, string> param = new Dictionary<string, string> ();
					param.Add("target_user_no", TargetData.GuildUser.No.ToString());
					SingleInstance<NetworkManager>.Instance.requestApi( "game_guild/guild_sub_boss_promote.php"
					                                                   , param
					                                                   , ResponseSubBossPromote
					                                                   , Popup_Loading.LoadingType.Basic
					                                                   , WWWEx.ENUM_PROGRESS_TYPE.API
					                                                   , true );
					break;
				}
			case "GuildNominateSubMasterOut":
				{
					Dictionary<string, string> param = new Dictionary<string, string> ();
					param.Add("target_user_no", TargetData.GuildUser.No.ToString());
					SingleInstance<NetworkManager>.Instance.requestApi( "game_guild/guild_sub_boss_demote.php"
					                                                   , param
					                                                   , ResponseSubBossDemote
					                                                   , Popup_Loading.LoadingType.Basic
					                                                   , WWWEx.ENUM_PROGRESS_TYPE.API
					                                                   , true );
					break;
				}
		}
	}
	
	/// <summary>
	/// Nothing happens unless GuildManager.ResponseGuildJson returns true. The member popup is
	/// hidden first, so it is closed on both the error path and the success path. Errors about the
	/// viewer's own guild state use setPopupCancel with ExitGuildScene as the callback. Errors
	/// about the target only show a confirm message. An unlisted error code shows nothing.
	/// </summary>
	void ResponseSubBossPromote(JSONNode json)
	{
		if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(json) == true )
		{
			PopupInstance<Popup_GuildMember>.Hide();

			if(json["error"] != null)
			{
				switch ((string)json["error"]) {
				case "already_guild_drop":
					PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), SingleInstance<GuildManager>.Instance.ExitGuildScene);
					break;
				case "already_target_guild_drop":
					PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError1"));
					break;
				case "no_guild_boss":
					PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError2"), SingleInstance<GuildManager>.Instance.ExitGuildScene);
					break;
				case "target_guild_carry":
					PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError3"));
					break;
				case "sub_boss_max":
					PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError4"));
					break;
				}
			}
			else
			{
				PopupInstance<Popup_GuildMember>.Hide();

				// Updates the cached class so later views of this member show SUB_BOSS without a
				// reload.
				TargetData.GuildUser.UserGuildData.GuildClass = Guild.ENUM_GUILD_CLASS.SUB_BOSS;

				// The success string is a format string whose {0} is filled with the member's
				// nickname.
				PopupInstance<Popup_Message>.Show().setPopupConfirm(CommonNew.StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteSuccess"), TargetData.GuildUser.NickName).ToString());
			}
		}
	}
	
	/// <summary>
	/// Follows the same flow as the promote callback, except that the popup is hidden only on
	/// success, so it stays open behind an error message.
	/// </summary>
	void ResponseSubBossDemote(JSONNode json)
	{
		if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(json) == true )
		{
			if(json["error"] != null)
			{
				switch ((string)json["error"]) {
				case "already_guild_drop":
					PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), SingleInstance<GuildManager>.Instance.ExitGuildScene);
					break;
				case "target_guild_no_carry":
					PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildSubMasterDemoteError1"));
					break;
				case "already_target_guild_drop":
					PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError1"));
					break;
				case "no_guild_boss":
					PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildSubMasterPromoteError2"), SingleInstance<GuildManager>.Instance.ExitGuildScene);
					break;
				}
			}
			else
			{
				PopupInstance<Popup_GuildMember>.Hide();
				
				// Demotion returns the member to PERSONAL in the cached data.
				TargetData.GuildUser.UserGuildData.GuildClass = Guild.ENUM_GUILD_CLASS.PERSONAL;
				
				PopupInstance<Popup_Message>.Show().setPopupConfirm(CommonNew.StrBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("GuildSubMasterDemoteSuccess"), TargetData.GuildUser.NickName).ToString());
			}
		}
	}
	
	/// <summary>
	/// Takes the viewing user and the member to display, sets both ranks and gives the thumbnail a
	/// Creature built from 100000 when the member has none. It then configures the buttons and
	/// fills the labels.
	/// </summary>
	public void SetMemberData(User viewerUser, GuildMemberData targetData)
	{
		TargetData			= targetData;
		this.TargetType		= TargetData.GuildUser.UserGuildData.GuildClass;
		ViewerType	= viewerUser.UserGuildData.GuildClass;
		UserThumInfo.UserObj = targetData.GuildUser.UserGuildData.GuildCreature != null?targetData.GuildUser.UserGuildData.GuildCreature:new Creature(100000);
		
		// 본인의 길드원이 아닌경우
		if( viewerUser.UserGuildData.GuildNo != targetData.GuildUser.UserGuildData.GuildNo	||
			viewerUser.No == targetData.GuildUser.No )
		{
			// This also covers a viewer who opens their own profile.
			ViewerType = Guild.ENUM_GUILD_CLASS.NONE;
		}


		// All three buttons are re-enabled first because an earlier call may have hidden some;
		// each case below hides the ones it does not use.
		ButtonList[0].cachedGameObject.SetActive(true);
		ButtonList[1].cachedGameObject.SetActive(true);
		ButtonList[2].cachedGameObject.SetActive(true);
		switch(ViewerType)
		{
			case Guild.ENUM_GUILD_CLASS.NONE:
			{
				ButtonList[0].cachedGameObject.name = "GuildVisit";
				ButtonList[1].cachedGameObject.SetActive(false);
				ButtonList[2].cachedGameObject.SetActive(false);
				break;
			}
			case Guild.ENUM_GUILD_CLASS.BOSS:
			{
				// A boss can demote and ban a sub boss, promote and ban an ordinary member, and
				// only visit another boss.
				switch(TargetType)
				{
				case Guild.ENUM_GUILD_CLASS.BOSS:
						ButtonList[0].cachedGameObject.name = "GuildVisit";
						ButtonList[1].cachedGameObject.SetActive(false);
						ButtonList[2].cachedGameObject.SetActive(false);
						break;
				case Guild.ENUM_GUILD_CLASS.SUB_BOSS:
						ButtonList[0].cachedGameObject.name = "GuildVisit";
						ButtonList[1].cachedGameObject.name = "GuildNominateSubMasterOut"; // 부길마해제
						ButtonList[2].cachedGameObject.name = "GuildBan";
						break;
				case Guild.ENUM_GUILD_CLASS.PERSONAL:
						ButtonList[0].cachedGameObject.name = "GuildVisit";
						ButtonList[1].cachedGameObject.name = "GuildNominateSubMaster"; // 부길마임명
						ButtonList[2].cachedGameObject.name = "GuildBan"; // 길드추방
						break;
				}
				break;
			}
			case Guild.ENUM_GUILD_CLASS.SUB_BOSS:
			{
				// A sub boss can ban only ordinary members; for a boss or another sub boss it gets
				// just the visit button.
				switch(TargetType)
				{
				case Guild.ENUM_GUILD_CLASS.BOSS:
						ButtonList[0].cachedGameObject.name = "GuildVisit";
						ButtonList[1].cachedGameObject.SetActive(false);
						ButtonList[2].cachedGameObject.SetActive(false);
						break;
				case Guild.ENUM_GUILD_CLASS.SUB_BOSS:
						ButtonList[0].cachedGameObject.name = "GuildVisit";
						ButtonList[1].cachedGameObject.SetActive(false);
						ButtonList[2].cachedGameObject.SetActive(false);
						break;
				case Guild.ENUM_GUILD_CLASS.PERSONAL:
						ButtonList[0].cachedGameObject.name = "GuildVisit";
						ButtonList[1].cachedGameObject.name = "GuildBan"; // 길드추방
						ButtonList[2].cachedGameObject.SetActive(false);
						break;
				}
				break;
			}
			case Guild.ENUM_GUILD_CLASS.PERSONAL:
			{
				ButtonList[0].cachedGameObject.name = "GuildVisit";
				ButtonList[1].cachedGameObject.SetActive(false);
				ButtonList[2].cachedGameObject.SetActive(false);
				break;
			}
		}

		// Gathers the active buttons in order so the layout below can place them by count.
		List<UIButton> tempButtonList = new List<UIButton>();
		int i;
		UILabel ButtonLabel;

		for(i = 0; i < ButtonList.Count; ++i)
		{
			if(ButtonList[i].cachedGameObject.activeSelf == true)
			{
				tempButtonList.Add(ButtonList[i]);
				
				ButtonLabel = ButtonList[i].GetComponentInChildren<UILabel> ();
				
				// Each branch above hides only trailing buttons, so the active ones form a prefix
				// and tempButtonList[i] is the same button as ButtonList[i].
				if(tempButtonList[i].cachedGameObject.name.CompareTo("GuildBan") == 0)
				{
					// Ban uses its own sprite with white text; every other action uses scale_btn2
					// with dark gray text (48, 56, 56 out of 255).
					ButtonList[i].normalSprite = "scale_btn6";
					ButtonLabel.color = Color.white;
				}
				else
				{
					ButtonList[i].normalSprite = "scale_btn2";
					ButtonLabel.color = new Color (48.0f/255.0f, 56.0f/255.0f, 56.0f/255.0f, 1.0f);
				}

				// The button caption is looked up using the action name as the string key.
				ButtonLabel.text				= SingleInstance<StringManager>.Instance.getString(ButtonList[i].cachedGameObject.name);
			}
		}
		
		// With one button it is 200 wide at the center; with two, each is 300 wide at -165 and
		// 165; with three, each is 200 wide at -220, 0 and 220.
		int activeButtonCount = tempButtonList.Count;
		switch (activeButtonCount) {
		case 1:
			tempButtonList[0].cachedTransform.localPosition	= new Vector3(0.0f, 0.0f, 0.0f);
			tempButtonList[0].BtnSprite.width = 200;
			break;
		case 2:
			tempButtonList[0].cachedTransform.localPosition	= new Vector3(-165.0f, 0.0f, 0.0f);
			tempButtonList[0].BtnSprite.width = 300;
			tempButtonList[1].cachedTransform.localPosition	= new Vector3(165.0f, 0.0f, 0.0f);
			tempButtonList[1].BtnSprite.width = 300;
			break;
		case 3:
			tempButtonList[0].cachedTransform.localPosition	= new Vector3(-220.0f, 0.0f, 0.0f);
			tempButtonList[0].BtnSprite.width = 200;
			tempButtonList[1].cachedTransform.localPosition	= new Vector3(0.0f, 0.0f, 0.0f);
			tempButtonList[1].BtnSprite.width = 200;
			tempButtonList[2].cachedTransform.localPosition	= new Vector3(220.0f, 0.0f, 0.0f);
			tempButtonList[2].BtnSprite.width = 200;
			break;
		}

		RankLabel.text = targetData.RankNo.ToString();
		NickLabel.text = targetData.GuildUser.NickName;
		SingleInstance<GameManager>.Instance.setUserLevelLabel(LevelLabel, LevelMark, targetData.GuildUser.Level.Value, -3);
		
		// The four data labels take preformatted weekly stat text straight from the member's guild
		// data.
		DataLabel1.text = targetData.GuildUser.UserGuildData.GuildWeekDominateRateText;
		DataLabel2.text = targetData.GuildUser.UserGuildData.GuildWeekAttendRateText;
		DataLabel3.text = targetData.GuildUser.UserGuildData.GuildWeekJoinBattleCountText;
		DataLabel4.text = targetData.GuildUser.UserGuildData.GuildWeekBattleWinRateText;
	}
}
