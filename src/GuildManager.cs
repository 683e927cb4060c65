/*
 * Holds the client-side guild state and turns server JSON responses into guild objects and UI
 * text. Parsing methods read named keys from a SimpleJSON node, build Guild and User objects
 * through setJsonData and wrap them in GuildData. Master users are attached by matching a user's
 * No to the guild's MasterNo. Response handlers update the close-vote, close-date and class-change
 * fields and show popups for server error codes. Several getters create their backing list or
 * object on first read and reuse it after that, and the lobby refresh only sends a request while
 * the guild lobby scene is focused and its object is active.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class GuildManager : SingleInstance<GuildManager>
{

	#region Variable


	/// <summary>
	/// CheckGuildJson resets and refills these three fields; ResponseGuildJson only overwrites the
	/// date, and only when the date key is present.
	/// </summary>
	public bool IsGuildCloseVote;
	public string GuildCloseText;
	public string GuildCloseDate;

	/// <summary>
	/// Both lists are filled by GetGuildNewDataList and stay null if the response lacks the
	/// matching list key.
	/// </summary>
	public List<GuildData> GuildNew_UserRequestedGuildList;
	public List<GuildData> GuildNew_AllGuildList;

	GuildData _PlayerGuildData;
	UserGuild _PlayerUserData;
	/// <summary>
	/// Holds 0 when no class change is pending; ResponseGuildJson stores the server value here when
	/// the change arrives outside the guild lobby.
	/// </summary>
	public int UserGuildClassChange = 0;

	public Cell_GuildList Cell_GuildListArea;
	public Cell_GuildInfo Cell_GuildInfoArea;
	public Area_GuildShowInfo AreaGuildShowInfo;
	public GuildLobbyObj GuildLobbySceneObj;

	List<int> _GreatBattleLastAttackSquad;
	/// <summary>
	/// The list is created empty on first read, so this getter never returns null.
	/// </summary>
	public List<int> GreatBattleLastAttackSquad
    {
		get
        {
			if(_GreatBattleLastAttackSquad == null)
            {
				_GreatBattleLastAttackSquad = new List<int>();
            }

			return _GreatBattleLastAttackSquad;
        }
    }

	List<List<User>> _GuildGreatBattleTotalUsersList;

	/// <summary>
	/// Each setGuildGreatBattleUsers call appends a pair of lists to this one: the user_nantoo
	/// users first, then the target_nantoo users.
	/// </summary>
	public List<List<User>> GuildGreatBattleTotalUsersList
    {
		get
        {
			if(_GuildGreatBattleTotalUsersList == null)
            {
				_GuildGreatBattleTotalUsersList = new List<List<User>>();
            }
			return _GuildGreatBattleTotalUsersList;
        }
    }

	#endregion

	#region Property

	/// <summary>
	/// Built on first read from the account player's guild data and then cached, so later reads
	/// return the same GuildData object, including any GuildMasterUser set on it.
	/// </summary>
	public GuildData PlayerGuildData
	{
		get
		{
			if(_PlayerGuildData == null)
			{
				_PlayerGuildData = new GuildData(MonoSingleInstance<AccountManager>.Instance.Player.GuildData);
			}
			return _PlayerGuildData;
		}
	}

    #endregion

    #region Method [Guild Data]

    public void SetGuildRegion(UILabel regionLabel, string regionMain, string regionSub)
    {
        // Each region code is turned into its display string and the two are joined with a single
        // space; the label is then grayed and shown.
        regionLabel.text = CommonNew.StrBuilder2.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getGuildRegionString(regionMain), SingleInstance<StringManager>.Instance.getGuildRegionString(regionSub)).ToString();
        regionLabel.color = Color.gray;
        regionLabel.cachedGameObject.SetActive(true);
    }

    /// <summary>
    /// Read-once flag: reading returns the current value and resets it to false, so a second read
    /// right after always returns false.
    /// </summary>
    public bool IsGuildCreateUserStatus
	{
		get
		{
			bool exist = _GuildCreateUser;
			_GuildCreateUser = false;
			return exist;
		}
	}
	public bool _GuildCreateUser = false;
	User _GuildLobbyMasterUser;

	public User GuildLobbyMasterUser
	{
		get
        {
			return _GuildLobbyMasterUser;
        }
	}

	/// <summary>
	/// Arms the flag that IsGuildCreateUserStatus reads and resets.
	/// </summary>
	public void SetGuildCreateUser()
    {
		_GuildCreateUser = true;
    }

	/// <summary>
	/// Returns null when the "guild" key is absent from json.
	/// </summary>
	public GuildData GetGuildData(JSONNode json)
    {
		GuildData guildData = null;

		JSONNode guildJson = json["guild"];
		{
			if(guildJson != null)
            {
				Guild guild = new Guild();
				guild.setJsonData(guildJson);
				guildData = new GuildData(guild);
            }
        }

		return guildData;
    }

	public List<GuildMemberData> GetGuildMemberDataList(JSONNode json)
    {
		List<GuildMemberData> memberList = new List<GuildMemberData>();
		JSONNode listJson = json["guild_top"];
		for(int i=0; i<listJson.Count; i++)
        {
			User user = new User();
			user.setJsonData(listJson[i]);
			// Passes the 1-based position, so the first entry in guild_top gets 1 and the third
			// gets 3.
			GuildMemberData memberData = new GuildMemberData(user, i + 1);
			memberList.Add(memberData);
        }
		return memberList;
    }

    /// <summary>
    /// Parses both lists into the public fields, then sets IsRequestJoinStatus on each requested
    /// guild and on its match by GuildInfo.No in the full list. Example: requested guild No 42 is
    /// flagged in both lists if guild_list also holds No 42.
    /// </summary>
    public List<GuildData> GetGuildNewDataList(JSONNode json)
    {
        GuildNew_UserRequestedGuildList = GetGuildParseDataList(json, "guild_request_list", "guild_request_master_user_list");
        GuildNew_AllGuildList = GetGuildParseDataList(json, "guild_list", "guild_master_user_list");

        if (GuildNew_UserRequestedGuildList != null)
        {
            for (int i = 0; i < GuildNew_UserRequestedGuildList.Count; i++)
            {
                GuildData guildData = GuildNew_AllGuildList.Find(target => (target.GuildInfo.No == GuildNew_UserRequestedGuildList[i].GuildInfo.No));
                if (guildData != null)
                {
                    guildData.IsRequestJoinStatus = true;
                }

                GuildNew_UserRequestedGuildList[i].IsRequestJoinStatus = true;
            }
        }

        return GuildNew_AllGuildList;
    }

    /// <summary>
    /// Uses the same matching as GetGuildNewDataList, but with local lists: only entries of the
    /// full list are flagged, and the public list fields are left untouched.
    /// </summary>
    public List<GuildData> GetGuildDataList(JSONNode json)
	{
		List<GuildData> UserRequestedGuildList = GetGuildParseDataList(json, "guild_request_list", "guild_request_master_user_list"); 
		List<GuildData>AllGuildList = GetGuildParseDataList(json, "guild_list", "guild_master_user_list");

        if (UserRequestedGuildList != null)
        {
            for (int i = 0; i < UserRequestedGuildList.Count; i++)
            {
                GuildData guildData = AllGuildList.Find(target => (target.GuildInfo.No == UserRequestedGuildList[i].GuildInfo.No));
                if (guildData != null)
                {
                    guildData.IsRequestJoinStatus = true;
                }
            }
        }
        return AllGuildList;
	}

	/// <summary>
	/// Returns null when json[guildJson] compares equal to null, and an empty list when that key
	/// holds an empty array. A guild with no matching master keeps GuildMasterUser unset.
	/// </summary>
	List<GuildData> GetGuildParseDataList(JSONNode json, string guildJson, string masterJson)
    {
		List<GuildData> dataList = null;

		JSONNode guildList = json[guildJson];
		JSONNode masterList = json[masterJson];

		Dictionary<int, User> masterDic = new Dictionary<int, User>();
		if(masterList != null)
        {
			for(int i=0; i<masterList.Count; i++)
            {
				User user = new User();
				user.setJsonData(masterList[i]);
				// Dictionary.Add throws if two master entries share the same No.
				masterDic.Add(user.No, user);
            }
        }

		if(guildList != null)
        {
			dataList = new List<GuildData>();
			for(int i=0; i<guildList.Count; i++)
            {
				Guild guild = new Guild();
				guild.setJsonData(guildList[i]);
				GuildData guildData = new GuildData(guild);

				User masterUser;
				// The lookup uses the guild's MasterNo against the user No keys built above.
				if(masterDic.TryGetValue(guildData.GuildInfo.MasterNo, out masterUser))
                {
					guildData.GuildMasterUser = masterUser;
                }

				dataList.Add(guildData);
            }
        }

		return dataList;
    }

	/// <summary>
	/// When guild_master_user is missing, the previously stored master (or null) is kept and still
	/// copied onto PlayerGuildData.
	/// </summary>
	public void SetGuildLobbyMasterUser(JSONNode json)
    {
		JSONNode masterJson = json["guild_master_user"];
		if(masterJson != null)
        {
			_GuildLobbyMasterUser = new User();
			_GuildLobbyMasterUser.setJsonData(masterJson);
        }

		SingleInstance<GuildManager>.Instance.PlayerGuildData.GuildMasterUser = _GuildLobbyMasterUser;
    }

	public void SetGuildMemberCount(UILabel label, int count)
    {
        // NGUI color markup highlights the count against a fixed 30; a count of 12 gives
        // "[FFF001]12[-]/30".
        label.text = CommonNew.StrBuilder2.AppendFormat("[FFF001]{0}[-]/{1}", count, 30).ToString();
    }

    /// <summary>
    /// Returns true only when the response has no "error" key. Known error codes show a message
    /// popup; any other code returns false with no popup.
    /// </summary>
    public bool ResponseGuildRequestData(JSONNode json)
    {
        bool isCreate = false;
        if (json["error"] != null)
        {
            switch ((string)json["error"])
            {
                case "guild_drop":
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildDrop"), null, null, null, SingleInstance<StringManager>.Instance.getString("ConFirm"), null);
                    break;
                case "guild_already_request":
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildAlreadyRequest"), null, null, null, SingleInstance<StringManager>.Instance.getString("ConFirm"), null);
                    break;
                case "guild_requested_max":
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildRequestedMax"), null, null, null, SingleInstance<StringManager>.Instance.getString("ConFirm"), null);
                    break;
                case "user_request_max":
                    PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildUserRequestMax"), null, null, null, SingleInstance<StringManager>.Instance.getString("ConFirm"), null);
                    break;
                case "guild_already_join":
                    // For this error code, the popup's cancel action closes Popup_GuildNew.
                    System.Action CancelAction = new System.Action(GuildNewHide);
                    PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildAlreadyJoin"), CancelAction, null, null);
                    break;
                default:
                    break;
            }
        }
        else { isCreate = true; }

        return isCreate;
    }

    void GuildNewHide()
    {
        PopupInstance<Popup_GuildNew>.Hide();
    }

	/// <summary>
	/// Does nothing unless the focused scene is GuildLobbyScene; the lobby reference is cleared
	/// before the scene is popped.
	/// </summary>
	public void ExitGuildScene()
    {
		if(Scene.FocusScene.SceneName.CompareTo("GuildLobbyScene") == 0)
        {
			GuildLobbySceneObj = null;
			Scene.PopScene();
        }
    }

	/// <summary>
	/// Requests guild_info.php with no parameters only when a lobby object is held, the lobby scene
	/// is focused and that object is active in the hierarchy. The response goes to the lobby
	/// object's responseGuildInfo.
	/// </summary>
	public void GuildLobbyDataUpdate()
    {
		if(GuildLobbySceneObj != null)
        {
			if(Scene.FocusSceneName.CompareTo("GuildLobbyScene") == 0)
            {

				if(GuildLobbySceneObj.cachedGameObject.activeInHierarchy)
                {
					Dictionary<string, string> datas = new Dictionary<string, string>();
					Action<JSONNode> callback = new Action<JSONNode>(GuildLobbySceneObj.responseGuildInfo);
					SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_info.php", datas, callback, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
                }
            }
        }
    }
	#endregion
	#region Method [Common]
	/// <summary>
	/// Writes "Lv." followed by the level, so level 7 shows "Lv.7".
	/// </summary>
	public void SetUserLevelData(UILabel levelLabel, int level, UISprite levelMark = null)
    {
        levelLabel.text = CommonNew.StrBuilder2.AppendFormat("Lv.{0}", level).ToString();
    }

    #endregion
    #region method [GuildUpdate]

    /// <summary>
    /// Resets the close-vote fields first, so any key missing from data leaves them false or empty
    /// rather than keeping earlier values.
    /// </summary>
    public void CheckGuildJson(JSONNode data)
    {
        IsGuildCloseVote = false;
        GuildCloseText = string.Empty;
        GuildCloseDate = string.Empty;

        if (data["guild_closed_vote"] != null)
        {
            IsGuildCloseVote = true;
            // Takes the node's ToString() form, unlike the (string) cast used for the date below.
            GuildCloseText = data["guild_closed_vote"].ToString();
        }

        if (data["guild_closed_date"] != null)
        {
            GuildCloseDate = (string)data["guild_closed_date"];
        }
    }

    /// <summary>
    /// Returns false only when compulsion_drop is present; the class-change key is examined only
    /// when compulsion_drop is absent.
    /// </summary>
    public bool ResponseGuildJson(JSONNode data)
    {
        bool bContinue = true;

        if (data["guild_closed_date"] != null)
        {
            GuildCloseDate = (string)data["guild_closed_date"];
        }

        if (data["compulsion_drop"] != null)
        {
            bContinue = false;

            JSONNode json = data["compulsion_drop"];
            // compulsion_drop is read as an array: index 0 as an int level and index 1 as a string
            // key, and both go to the ban popup.
            int lv = json[0].AsInt;
            string key = (string)json[1];

            PopupInstance<Popup_GuildBanNoti>.Show().SetGuildBanNoti(lv, key);
        }
        else if (data["guild_class_change"] != null)
        {
            UserGuildClassChange = 0;
            if (Scene.FocusScene.SceneName.CompareTo("GuildLobbyScene") == 0)
            {
                // The message key is built from the parsed value, so "2" gives
                // "GuildClassChange2"; int.Parse throws on a non-integer value.
                string message = SingleInstance<StringManager>.Instance.getString("GuildClassChange" + int.Parse((string)data["guild_class_change"]));

                PopupInstance<Popup_Message>.Show().setPopupConfirm(message, null, null, null, null, null);
            }
            else
            {
                // Outside the lobby, no popup is shown and the value is kept in
                // UserGuildClassChange for later use.
                UserGuildClassChange = data["guild_class_change"].AsInt;
            }
        }
        return bContinue;
    }

    /// <summary>
    /// Each call appends two lists without clearing earlier entries: the users in user_nantoo's
    /// battle_list, then those in target_nantoo's. After one call on an empty list, index 0 holds
    /// the user_nantoo users and index 1 holds the target_nantoo users.
    /// </summary>
    public void setGuildGreatBattleUsers(JSONNode json)
    {
        if(_GuildGreatBattleTotalUsersList == null)
        {
            _GuildGreatBattleTotalUsersList = new List<List<User>>();
        }
        JSONNode nantooJson = json["user_nantoo"];
        JSONNode battleJson = nantooJson["battle_list"];

        List<User> userList = new List<User>();
        for(int i=0; i<battleJson.Count; i++)
        {
            User user = new User();
            user.setJsonData(battleJson[i]);
            userList.Add(user);
        }

        _GuildGreatBattleTotalUsersList.Add(userList);

        userList = new List<User>();
        nantooJson = json["target_nantoo"];
        battleJson = nantooJson["battle_list"];

        for (int i = 0; i < battleJson.Count; i++)
        {
            User user = new User();
            user.setJsonData(battleJson[i]);
            userList.Add(user);
        }
        _GuildGreatBattleTotalUsersList.Add(userList);
    }

    #endregion
}
