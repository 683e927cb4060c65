/*
 * Shows a guild's lobby panel and runs its actions. SetGuildDataInfo asks the server for guild
 * info. On success, responseGuildInfo calls SetDatas, which fills the summary, notice, ranks,
 * grade gauge, master display and top-member list. The GuildShowType setter lays out the four
 * action buttons for the player's guild class and names each button's GameObject. OnClickButton
 * uses that name as the action key. onInit must run first, because it registers the panel with
 * GuildManager, creates GuildMemberDataList and the master cell, and wires every click delegate.
 * Every server reply passes the GuildManager.ResponseGuildJson gate before its "error" key is
 * checked.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Area_GuildShowInfo : Common_Init {

	/// <summary>
	/// Summary widget that SetDatas fills from a new GuildData; the GuildInfoData property exposes
	/// it read-only.
	/// </summary>
	[SerializeField] private GuildInfoData _GuildInfoData = null;

	[SerializeField] private UILabel _GuildNotiLabel = null;

	[SerializeField] private UISprite _GuildGradeSprite = null;
	[SerializeField] private UILabel _GuildGradeNameLabel = null;
	[SerializeField] private UILabel _GuildGradeExLabel = null;
	[SerializeField] private UILabel _GuildNowPointLabel = null;
	[SerializeField] private UILabel _GuildRemainPointLabel = null;
	[SerializeField] private UILabel _GuildRemainTitlePointLabel = null;
	/// <summary>
	/// Its fillAmount shows accrued points as a fraction of the next grade's requirement.
	/// </summary>
	[SerializeField] private UISprite _GuildPointGageSprite = null;

	[SerializeField] private UILabel _GuildRankLabel = null;
	[SerializeField] private UILabel _GuildBattleRankLabel = null;

	/// <summary>
	/// The GuildShowType setter sets each button's role, name, position and size. _ButtonLabelArr
	/// and _ButtonColliderArr are indexed the same way, so entry i is the label and collider of
	/// button i. The setter and onInit touch indexes 0 to 3, so all three arrays need at least four
	/// entries.
	/// </summary>
	[SerializeField] private UIButton[] _GuildButtonArr = null; // 0 해산신청, 1 마스터권한, 2 공지사항, 3 가입신청
	[SerializeField] private UILabel[] _ButtonLabelArr = null;
	[SerializeField] private BoxCollider[] _ButtonColliderArr = null;

	[SerializeField] private GameObject _MasterTitleAreaObj = null;
	[SerializeField] private UIButton _SymbolFixButton = null;
	[SerializeField] private UIButton _MasterAreaButton = null;
	[SerializeField] private UILabel _MasterNick = null;
	[SerializeField] private UILabel _MasterLevel = null; 
	[SerializeField] private UISprite _MasterLevelMark = null;

	public UltimateScroll _UlScrollView;

	/// <summary>
	/// Pooled row cells created by the UltimateScroll; they stay null until the first setGuildList
	/// call builds them.
	/// </summary>
	List<Cell_GuildMemberData> Cell_GuildMemberDataList;
	/// <summary>
	/// Top guild members shown in the scroll list and used as candidates for master transfer.
	/// onInit creates it; SetDatas rebuilds it only when a list refresh is requested.
	/// </summary>
	public List<GuildMemberData> GuildMemberDataList;

	/// <summary>
	/// Cell under the master title area that shows the master's creature; onInit creates it once.
	/// </summary>
	Cell_ItemDefaultInfo MasterDefaultInfo;

	private Guild.ENUM_GUILD_CLASS _GuildShowType;


	/// <summary>
	/// The setter first resets every button to the selection sprite and enabled state and hides the
	/// symbol button. It then renames, shows, positions and sizes buttons for the class. Labels of
	/// buttons a class does not use get empty strings. For a class outside the three cases, names
	/// and active states stay as they were, but all four labels are still cleared.
	/// </summary>
	public Guild.ENUM_GUILD_CLASS GuildShowType
	{
		get
		{
			return _GuildShowType;
		}
		set
		{
			_GuildShowType = value;

			for (int i = 0; i < _GuildButtonArr.Length; i++)
			{
				_GuildButtonArr[i].normalSprite = "btn_selection";
				_GuildButtonArr[i].isEnabled = true;
			}
			_SymbolFixButton.cachedGameObject.SetActive(false);


			string Button0Str = string.Empty;
			string Button1Str = string.Empty;
			string Button2Str = string.Empty;
			string Button3Str = string.Empty;

			// Layout example: BOSS shows four 150x80 buttons at x = -240, -80, 80, 240, which are
			// 160 apart. SUB_BOSS shows two 300x80 buttons at -160 and 160. PERSONAL shows one
			// 400x80 button at 0.
			switch (_GuildShowType)
			{
				case Guild.ENUM_GUILD_CLASS.BOSS:
					_SymbolFixButton.cachedGameObject.SetActive(true);
					// The first button switches between closing the guild and cancelling a pending
					// close. The name given here picks the matching case in OnClickButton.
					if (AccountManager.Instance.Player.GuildData.IsGuildClosed == true)
					{
						_GuildButtonArr[0].cachedGameObject.name = "GuildClosedCancel";
						Button0Str = SingleInstance<StringManager>.Instance.getString("GuildClosedCancel");
					}
					else
					{
						_GuildButtonArr[0].cachedGameObject.name = "GuildClosed";
						Button0Str = SingleInstance<StringManager>.Instance.getString("GuildClosed");
					}

					_GuildButtonArr[1].cachedGameObject.name = "GuildMasterGive";
					Button1Str = SingleInstance<StringManager>.Instance.getString("GuildMasterGive");
					
					_GuildButtonArr[2].cachedGameObject.name = "GuildNotice";
					Button2Str = SingleInstance<StringManager>.Instance.getString("GuildNotice");
	
					_GuildButtonArr[3].cachedGameObject.name = "GuildRequestJoinUser";
					Button3Str = SingleInstance<StringManager>.Instance.getString("GuildRequestJoinUser");
					
					for (int i = 0; i < _GuildButtonArr.Length; i++)
					{
						_GuildButtonArr[i].cachedGameObject.SetActive(true);
					}
					_GuildButtonArr[0].cachedTransform.localPosition = new Vector3(-240, -235, 0); 
					_GuildButtonArr[1].cachedTransform.localPosition = new Vector3(-80, -235, 0); 
					_GuildButtonArr[2].cachedTransform.localPosition = new Vector3(80, -235, 0); 
					_GuildButtonArr[3].cachedTransform.localPosition = new Vector3(240, -235, 0); 

					// This overrides the reset sprite for the first button only.
					_GuildButtonArr[0].normalSprite = "scale_btn6";
					_GuildButtonArr[0].BtnSprite.width = 150;
					_GuildButtonArr[0].BtnSprite.height = 80;
					
					_GuildButtonArr[1].BtnSprite.width = 150;
					_GuildButtonArr[1].BtnSprite.height = 80;
					
					_GuildButtonArr[2].BtnSprite.width = 150;
					_GuildButtonArr[2].BtnSprite.height = 80;
					
					_GuildButtonArr[3].BtnSprite.width = 150;
					_GuildButtonArr[3].BtnSprite.height = 80;
					
					// Collider sizes are copied from the sprite sizes set just above, so the touch
					// area matches the drawn button. This must come after the resize.
					_ButtonColliderArr[0].size = new Vector2(_GuildButtonArr[0].BtnSprite.width, _GuildButtonArr[0].BtnSprite.height);
					_ButtonColliderArr[1].size = new Vector2(_GuildButtonArr[1].BtnSprite.width, _GuildButtonArr[1].BtnSprite.height);
					_ButtonColliderArr[2].size = new Vector2(_GuildButtonArr[2].BtnSprite.width, _GuildButtonArr[2].BtnSprite.height);
					_ButtonColliderArr[3].size = new Vector2(_GuildButtonArr[3].BtnSprite.width, _GuildButtonArr[3].BtnSprite.height);
				break;
				case Guild.ENUM_GUILD_CLASS.SUB_BOSS:
					_GuildButtonArr[0].cachedGameObject.name = "GuildOut";
					Button0Str = SingleInstance<StringManager>.Instance.getString("GuildOut");

					_GuildButtonArr[1].cachedGameObject.name = "GuildNotice";
					Button1Str = SingleInstance<StringManager>.Instance.getString("GuildNotice");

					_GuildButtonArr[0].normalSprite = "scale_btn6";
					_GuildButtonArr[0].cachedGameObject.SetActive(true);
					_GuildButtonArr[1].cachedGameObject.SetActive(true);
					_GuildButtonArr[2].cachedGameObject.SetActive(false);
					_GuildButtonArr[3].cachedGameObject.SetActive(false);

					_GuildButtonArr[0].cachedTransform.localPosition = new Vector3(-160, -235, 0); 
					_GuildButtonArr[1].cachedTransform.localPosition = new Vector3(160, -235, 0); 

					_GuildButtonArr[0].BtnSprite.width = 300;
					_GuildButtonArr[0].BtnSprite.height = 80;

					_GuildButtonArr[1].BtnSprite.width = 300;
					_GuildButtonArr[1].BtnSprite.height = 80;

					_ButtonColliderArr[0].size = new Vector2(_GuildButtonArr[0].BtnSprite.width, _GuildButtonArr[0].BtnSprite.height);
					_ButtonColliderArr[1].size = new Vector2(_GuildButtonArr[1].BtnSprite.width, _GuildButtonArr[1].BtnSprite.height);

				break;
				case Guild.ENUM_GUILD_CLASS.PERSONAL:
					_GuildButtonArr[0].cachedGameObject.name = "GuildOut";
					Button0Str = SingleInstance<StringManager>.Instance.getString("GuildOut");

					_GuildButtonArr[0].normalSprite = "scale_btn6";
					_GuildButtonArr[0].cachedGameObject.SetActive(true);
					_GuildButtonArr[1].cachedGameObject.SetActive(false);
					_GuildButtonArr[2].cachedGameObject.SetActive(false);
					_GuildButtonArr[3].cachedGameObject.SetActive(false);

					_GuildButtonArr[0].cachedTransform.localPosition = new Vector3(0, -235, 0); 

					_GuildButtonArr[0].BtnSprite.width = 400;
					_GuildButtonArr[0].BtnSprite.height = 80;
					
					_ButtonColliderArr[0].size = new Vector2(_GuildButtonArr[0].BtnSprite.width, _GuildButtonArr[0].BtnSprite.height);
				break;
			}

			// All four labels are written on every call, including the empty strings of unused
			// buttons.
			_ButtonLabelArr[0].text = Button0Str;
			_ButtonLabelArr[1].text = Button1Str;
			_ButtonLabelArr[2].text = Button2Str;
			_ButtonLabelArr[3].text = Button3Str;
		}
	}
       
	public GuildInfoData GuildInfoData
	{
		get { return _GuildInfoData; }
	}

	protected override void onInit()
	{
		base.onInit();

		// Registers this panel with GuildManager so other code can reach it.
		SingleInstance<GuildManager>.Instance.AreaGuildShowInfo = this;

		GuildMemberDataList = new List<GuildMemberData>();

		// The null check keeps the master cell from being created twice if onInit runs again.
		if(MasterDefaultInfo == null)
		{
			GameObject DefaultObj = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
			MasterDefaultInfo = NGUITools.AddChild(_MasterTitleAreaObj, DefaultObj).GetComponent<Cell_ItemDefaultInfo>();
			MasterDefaultInfo.cachedTransform.localPosition = new Vector3(175, -60, 0);
			MasterDefaultInfo.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
		}

		// Each of the six buttons gets an EventDelegate that calls OnClickButton by name, with the
		// button itself as the only parameter. One handler therefore serves all six and tells them
		// apart by reference or GameObject name. Running this block twice would add duplicate
		// handlers.
		EventDelegate p_p0 = new EventDelegate();
		p_p0.Set(this, "OnClickButton");
		p_p0.parameters[0].value = _GuildButtonArr[0];
		_GuildButtonArr[0].onClick.Add(p_p0);

		EventDelegate p_p1 = new EventDelegate();
		p_p1.Set(this, "OnClickButton");
		p_p1.parameters[0].value = _GuildButtonArr[1];
		_GuildButtonArr[1].onClick.Add(p_p1);	

		EventDelegate p_p2 = new EventDelegate();
		p_p2.Set(this, "OnClickButton");
		p_p2.parameters[0].value = _GuildButtonArr[2];
		_GuildButtonArr[2].onClick.Add(p_p2);	

		EventDelegate p_p3 = new EventDelegate();
		p_p3.Set(this, "OnClickButton");
		p_p3.parameters[0].value = _GuildButtonArr[3];
		_GuildButtonArr[3].onClick.Add(p_p3);	

		EventDelegate cl_DefSymbol = new EventDelegate();
		cl_DefSymbol.Set(this, "OnClickButton");
		cl_DefSymbol.parameters[0].value = _SymbolFixButton;
		_SymbolFixButton.onClick.Add(cl_DefSymbol);

		EventDelegate cl_Master = new EventDelegate();
		cl_Master.Set(this, "OnClickButton");
		cl_Master.parameters[0].value = _MasterAreaButton;
		_MasterAreaButton.onClick.Add(cl_Master);
	}

	protected override void onStart()
	{
		base.onStart();    
	}

	/// <summary>
	/// Sends the cancel-closing request with no parameters; responseGuildClosedCancel handles the
	/// reply.
	/// </summary>
	void GuildCloseCencelFunc()
	{
		Dictionary<string, string> Param = new Dictionary<string, string>();
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_closed_cancel.php", Param, responseGuildClosedCancel, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	/// <summary>
	/// Nothing here runs if ResponseGuildJson returns false. Unknown error strings are ignored.
	/// Only "none_guild_closing" also reapplies the button layout; the other errors just show a
	/// popup whose cancel exits the guild scene.
	/// </summary>
	private void responseGuildClosedCancel(JSONNode json)
	{
		if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(json) == true)
		{
			if(json["error"] != null)
			{
				string ErrMsg = json["error"];

				switch(ErrMsg)
				{
					case "no_guild_boss":
						System.Action p_0 = SingleInstance<GuildManager>.Instance.ExitGuildScene; 
						PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildNotMaster"), p_0);
					break;
					case "none_guild_closing":
						System.Action p_1 = SingleInstance<GuildManager>.Instance.ExitGuildScene; 
						PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildNotClosing"), p_1);
						
						GuildShowType = AccountManager.Instance.Player.UserGuildData.GuildClass;
					break;
					case "already_guild_drop":
						System.Action p_2 = SingleInstance<GuildManager>.Instance.ExitGuildScene; 
						PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildDroped"), p_2);
					break;
				}
			}
			else
			{
				// On success the stored close date is cleared and the layout is rebuilt from the
				// player's current guild class.
				SingleInstance<GuildManager>.Instance.GuildCloseDate = string.Empty;
				GuildShowType = AccountManager.Instance.Player.UserGuildData.GuildClass;
			}
		}
	}

	void RequestGuildOut()
	{
		Dictionary<string, string> Param = new Dictionary<string, string>();
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_drop.php", Param, responseGuildOutUsersInfo, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	/// <summary>
	/// The symbol and master-area buttons are checked by reference first, because the setter never
	/// names them. The four action buttons are dispatched by the GameObject name the setter gave
	/// them.
	/// </summary>
	void OnClickButton(UIButton targetButton)
	{
		if(targetButton == _SymbolFixButton)
		{
			PopupInstance<Popup_GuildEmblemCustom>.Show().SetStartEmblem(GuildInfoData.GuildDataInfo.GuildInfo.EmblemBgNo, GuildInfoData.GuildDataInfo.GuildInfo.EmblemSymbolNo, GuildInfoData.GuildDataInfo.GuildInfo.EmblemColorNo);	
			return;
		}

		// The master-area button currently ends here with no action.
		if(targetButton == _MasterAreaButton)
		{
			return;
		}

		switch (targetButton.cachedGameObject.name)
		{
			case "GuildClosed":
				PopupInstance<Popup_GuildClose>.Show();
			break;

			case "GuildClosedCancel":
				PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildCloseCencel"), GuildCloseCencelFunc);
			break;

			case "GuildMasterGive":
			{
				// While the guild is closed, the transfer is blocked and a notice is shown
				// instead.
				if(AccountManager.Instance.Player.GuildData.IsGuildClosed)
				{
					PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("GuildClosedContent"), SingleInstance<StringManager>.Instance.getString("Confirm"), null);
					return;
				}

				// Candidates are the listed members except the player, matched by No. For example,
				// five top users including the player give four candidates. If the player is the
				// only member, an error message is shown instead.
				List<GuildMemberData> _MemberDataList = new List<GuildMemberData>();
				for(int i = 0; i < GuildMemberDataList.Count; i++)
				{
					if(GuildMemberDataList[i].GuildUser.No != AccountManager.Instance.Player.No)
					{
						_MemberDataList.Add(GuildMemberDataList[i]);
					}
				}


				if(_MemberDataList.Count > 0)
				{
					PopupInstance<Popup_GuildTransferMaster>.Show().setGuildList(_MemberDataList);
				}
				else
				{
					PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildMasterTransferError"));
				}
			}
			break;

			case "GuildNotice":
				PopupInstance<Popup_GuildNotice>.Show().SetInitText(AccountManager.Instance.Player.GuildData.Notice);
			break;

			case "GuildOut":
				// The leave request is only sent through RequestGuildOut after the player
				// confirms.
				PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildOutConfirm"), RequestGuildOut);
			break;

			case "GuildRequestJoinUser":
			{
				if(AccountManager.Instance.Player.GuildData.IsGuildClosed)
				{
					PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("GuildClosedContent"), SingleInstance<StringManager>.Instance.getString("Confirm"), null);
					return;
				}

				// Fetches pending join requests; responseGuildRequestUsersInfo shows them.
				Dictionary<string, string> Param = new Dictionary<string, string>();
				SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_requested_user_list.php", Param, responseGuildRequestUsersInfo, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
			}
			break;
		}
	}

	/// <summary>
	/// On success the player's guild data is dropped locally and the scene is exited. A
	/// "nantoo_drop" error only shows a notice, and the player stays in the scene.
	/// </summary>
	private void responseGuildOutUsersInfo(JSONNode json)
	{
		if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(json) == true)
		{
			if(json["error"] != null)
			{
				string ErrMsg = json["error"];

				switch(ErrMsg)
				{
					case "nantoo_drop":
						PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("GuildOutGreatBattle2"), SingleInstance<StringManager>.Instance.getString("Confirm"), null);
						break;

					case "already_guild_drop":
						System.Action p_0 = SingleInstance<GuildManager>.Instance.ExitGuildScene; 
						PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildDroped"), p_0);
						break;

					case "guild_boss":
						System.Action p_1 = SingleInstance<GuildManager>.Instance.ExitGuildScene; 
						PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildOutDisableBoss"), p_1);
						break;
				}
			}
			else
			{
				AccountManager.Instance.Player.GuildDrop();
				SingleInstance<GuildManager>.Instance.ExitGuildScene();
			}
		}
	}

	private void responseGuildRequestUsersInfo(JSONNode json)
	{
		if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(json) == true)
		{
			if(json["error"] != null)
			{
				string ErrMsg = json["error"];

				switch(ErrMsg)
				{
					case "already_guild_drop":
						System.Action p_0 = SingleInstance<GuildManager>.Instance.ExitGuildScene; 
						PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildRequestUsersError"), p_0);
						break;
				}
			}
			else
			{
				// Each entry of "guild_requested" becomes a User, then a GuildRequestUserData. An
				// empty array shows the "no requests" message instead of the list popup.
				JSONNode RequestData = json["guild_requested"];
				List<GuildRequestUserData> _RequestList = new List<GuildRequestUserData>();

				for (int i = 0; i < RequestData.Count; i++)
				{
					User _GuildRequestUser = new User();
					_GuildRequestUser.setJsonData(RequestData[i]);

					GuildRequestUserData requestUserData = new GuildRequestUserData(_GuildRequestUser);
					_RequestList.Add(requestUserData);
				}

				if(_RequestList.Count > 0)
				{
					PopupInstance<Popup_GuildRequestUsers>.Show().setGuildList(_RequestList);
				}
				else
				{
					PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildRequestUserNone"));
				}
			}
		}
	}

	/// <summary>
	/// Callback kept until a successful guild-info reply, then invoked once and cleared. On an
	/// error reply it is neither called nor cleared. A second SetGuildDataInfo call before the
	/// reply replaces the earlier callback.
	/// </summary>
	System.Action _NetworkFinishCall = null;
	public void SetGuildDataInfo(System.Action networkFinishCall = null)
	{
		_NetworkFinishCall = networkFinishCall;

		Dictionary<string, string> Param = new Dictionary<string, string>();
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_info.php", Param, responseGuildInfo, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	public void responseGuildInfo(JSONNode data)
	{
		if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(data) == true)
		{
			if(data["error"] != null)
			{
				string ErrMsg = data["error"];
				switch(ErrMsg)
				{
					case "already_guild_drop":
						System.Action p_0 = SingleInstance<GuildManager>.Instance.ExitGuildScene; 
						PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), p_0);
					break;

				}
			}
			else
			{
				// The member list and scroll view are rebuilt only when the reply carries
				// "guild_top"; otherwise the current list is kept.
				bool IsListRefresh = data["guild_top"] != null;
                if(IsListRefresh == true)
                {
					AccountManager.Instance.Player.GuildData.setGuildTopUser(data["guild_top"]);
				}

				// This must precede SetDatas, which reads GuildLobbyMasterUser for the master
				// display.
				SingleInstance<GuildManager>.Instance.SetGuildLobbyMasterUser(data);
				SetDatas(AccountManager.Instance.Player, IsListRefresh);

				if(_NetworkFinishCall != null)
				{
					_NetworkFinishCall();
					_NetworkFinishCall = null;
				}
			}
		}
	}

	private void SetDatas(User targetUser, bool isListRefersh = true)
	{
		Guild BaseGuildData = targetUser.GuildData;
		UserGuild GuildUserData = targetUser.UserGuildData;
		// Assigning the class runs the setter, so the buttons are laid out again on every data
		// refresh.
		GuildShowType = targetUser.UserGuildData.GuildClass;
		_GuildInfoData.SetGuildData(new GuildData(BaseGuildData), GuildInfoData.ENUM_GUILD_SUBTITLE_TYPE.GUILD_ADDRESS, GuildInfoData.ENUM_GUILD_HUMAN_POSITION.RIGHT);

		_GuildNotiLabel.text = BaseGuildData.Notice;

		_GuildRankLabel.text = BaseGuildData.Rank.ToString();
		// A NantooRank of 0 is shown as "-".
		_GuildBattleRankLabel.text = BaseGuildData.NantooRank != 0 ? BaseGuildData.NantooRank.ToString() : "-";

		SingleInstance<GameManager>.Instance.SetGuildGradeMark(_GuildGradeSprite, BaseGuildData.Grade);
		SingleInstance<GameManager>.Instance.SetGuildGradeName(_GuildGradeNameLabel, BaseGuildData.Grade);
		// The grade text label is placed 10 units right of the grade name label's width, so the
		// name has to be set first.
		_GuildGradeExLabel.cachedTransform.localPosition = new Vector3(_GuildGradeNameLabel.width + 10, 2, 0);



		int Point = BaseGuildData.AccruePoint;
		int RemainPoint = 0;
		// Looks up the points required for the next grade (Grade + 1). A requirement of 0 is
		// treated as having no next grade: the gauge is full and the remaining points stay 0.
		// Example: 300 accrued with 1000 required gives fillAmount 0.3 and 700 remaining.
		int GuildRankRequirePoint = SingleInstance<ClientDataManager>.Instance.getGuildPointData((int)BaseGuildData.Grade + 1);

		if(GuildRankRequirePoint == 0 )
		{
			_GuildPointGageSprite.fillAmount = 1;
		}
		else
		{
			RemainPoint = GuildRankRequirePoint - Point;
			_GuildPointGageSprite.fillAmount = (float)Point / GuildRankRequirePoint;
		}

		_GuildNowPointLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}pt", Point).ToString();
		_GuildRemainPointLabel.text = CommonNew.StrBuilder2.AppendFormat("{0}pt", RemainPoint).ToString();
		// The remaining-points title is placed 10 units left of the value label, using that
		// label's width after its text was set.
		_GuildRemainTitlePointLabel.cachedTransform.localPosition = new Vector3(-_GuildRemainPointLabel.width - 10, 0, 0) + _GuildRemainPointLabel.cachedTransform.localPosition;




		UserGuild sd = SingleInstance<GuildManager>.Instance.GuildLobbyMasterUser.UserGuildData;
		// If the master has no guild creature, a new Creature(100000) is shown instead.
		MasterDefaultInfo.UserObj = (sd.GuildCreature != null) ? sd.GuildCreature : new Creature(100000); 
		SingleInstance<GameManager>.Instance.setUserLevelLabel(_MasterLevel, _MasterLevelMark, SingleInstance<GuildManager>.Instance.GuildLobbyMasterUser.Level.Value, -3);
		_MasterNick.text = SingleInstance<GuildManager>.Instance.GuildLobbyMasterUser.NickName;

		if(isListRefersh == true)
		{
			GuildMemberDataList.Clear();
			for(int i = 0; i < targetUser.GuildData.GuildTopUserList.Count; i++)
			{
				// Ranks start at 1, so the first top user gets rank 1.
				GuildMemberData data = new GuildMemberData(targetUser.GuildData.GuildTopUserList[i], i + 1);
				GuildMemberDataList.Add(data);
			}
			setGuildList();
		}
	}

	/// <summary>
	/// getGuildCount and setGuildCell are the UltimateScroll callbacks: the item count, and binding
	/// a pooled cell index to a data index.
	/// </summary>
	int getGuildCount()
	{
		return GuildMemberDataList.Count;
	}
	void setGuildCell(int CellIndex, int index)
	{
		Cell_GuildMemberDataList[CellIndex].TargetData = GuildMemberDataList[index];
	}
	public void setGuildList(bool IsReposition = true)
	{
		// Scroll position and clip offset are reset before the refresh, so the list shows from its
		// top.
		_UlScrollView.cachedTransform.localPosition = Vector3.zero;
		_UlScrollView.ScrollView.panel.clipOffset = Vector2.zero;

		// Row cells are created only the first time. Later calls just refresh the existing cells.
		if (_UlScrollView.IsInit == false)
		{
			GameObject MenuRow = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildMemberSmallData") as GameObject;
			Cell_GuildMemberDataList = _UlScrollView.setUltimateScroll<Cell_GuildMemberData>(MenuRow, getGuildCount, setGuildCell);
			for (int i = 0; i < Cell_GuildMemberDataList.Count; ++i)
			{
				Cell_GuildMemberData tempScript = Cell_GuildMemberDataList[i];
				// Points each cell's drag handler at the shared scroll view, so dragging a row
				// scrolls the list.
				tempScript.DragScrollView.scrollView = _UlScrollView.ScrollView; 
			}
		}

		// Rebinds every visible cell to the current GuildMemberDataList through setGuildCell.
		_UlScrollView.CallNotiAllCell();
		_UlScrollView.ScrollView.ResetPosition();
	}
}
