/*
 * Shows the player's own guild profile (rank, level, nickname, weekly and accumulated guild stats)
 * next to a sortable, scrollable list of their creatures, and lets them choose one as the guild
 * king creature. onInit hooks up the save button and builds the sort tab and the thumbnail cell.
 * SetUserData fills the labels and the list, and it must run after onInit because it writes into
 * that thumbnail. Clicking a creature cell only previews it and stores its tag. The save button
 * sends that tag to the server, and an accepted reply clears the pending selection.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class Area_GuildMyInfo : Common_Init
{
	[SerializeField]
	private Common_Cached	_UserInfoArea;

    [SerializeField]
    private UILabel			_RankLabel;

    [SerializeField]
    private UILabel _LevelLabel;

	[SerializeField]
	private UISprite _LevelMark;

	[SerializeField]
	private UILabel			_NickLabel;

	[SerializeField]
	private UILabel[]		_DataLabelArr1;

	[SerializeField]
	private UILabel[]		_DataLabelArr2;

    [SerializeField]
    private UIButton		_SaveButton;

    // 내 캐릭터 킹크리처 변경
    [SerializeField]
    private UltimateScroll _CreatureScrollView;

    /// <summary>
    /// Thumbnail of the current or previewed king creature, created once in onInit under
    /// _UserInfoArea.
    /// </summary>
    private Cell_ItemDefaultInfo _UserThumInfo;
    /// <summary>
    /// Cells handed back by the scroll view; setGuildCell fills them by slot index.
    /// </summary>
    private List<Cell_CreatureInfo> Cell_GuildMemberDataList = new List<Cell_CreatureInfo>();
    private List<Creature> GuildMemberDataList;
    private SortTab SortTabObj;
    private UserBag.ENUM_CREATURE_SORT_TYPE SelectSortType;
    /// <summary>
    /// CharTag of the creature picked but not yet saved; SetUserData and an accepted server reply
    /// set it to -1, meaning nothing is pending.
    /// </summary>
    private int _LastSelectedTag;

	protected override void onInit()
	{
		base.onInit();

        // 초기화
        EventDelegate saveEvent = new EventDelegate();
        // The delegate is bound by method name, so renaming OnClickButton breaks the save button
        // without a compile error; the parameter carries the button for the identity check in
        // OnClickButton.
        saveEvent.Set(this, "OnClickButton");
        saveEvent.parameters[0].value = _SaveButton;
        _SaveButton.onClick.Add(saveEvent);
        GameObject prefab_SortTab = Resources.Load("Prefabs/UI/Popup/Common/SortTab") as GameObject;
        SortTabObj = NGUITools.AddChild(cachedGameObject, prefab_SortTab).GetComponent<SortTab>();
        SortTabObj.cachedTransform.localPosition = new Vector3(505, 250, 0);

        // 정렬 리스트 추가
        SortTabObj.AddSortData(new SortTab.SortData[]{new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortBPHigh"), new Action(OnClickSquadSortTab)),
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortBPLow"), new Action(OnClickSquadSortTab)),
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityHigh"), new Action(OnClickSquadSortTab)),
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortRarityLow"), new Action(OnClickSquadSortTab)),
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortLevelHigh"), new Action(OnClickSquadSortTab)),
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortLevelLow"), new Action(OnClickSquadSortTab)),
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortGainHigh"), new Action(OnClickSquadSortTab)),
			new SortTab.SortData(SingleInstance<StringManager>.Instance.getString("SortGainLow"), new Action(OnClickSquadSortTab))});

        // The thumbnail cell is made only once and placed and scaled inside the user info area.
        if (_UserThumInfo == null)
		{
			GameObject UserThumInfoPrefab = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
			_UserThumInfo = NGUITools.AddChild(_UserInfoArea.cachedGameObject, UserThumInfoPrefab).GetComponent<Cell_ItemDefaultInfo>();
			_UserThumInfo.cachedTransform.localPosition = new Vector3(-215, 72, 0);
			_UserThumInfo.cachedTransform.localScale = new Vector3(1.2f, 1.2f, 1);
		}
	}

	protected override void onStart()
	{
		base.onStart();
	}


    private void OnClickButton(UIButton targetButton)
    {
        // 반영
        if (targetButton == _SaveButton && _LastSelectedTag != -1)
        {
            // The request body is a JSON array holding one object: the team type, the new king
            // tag, and the current king's tag (or an empty string when there is none). The array
            // is sent as a string under creature_team_json.
            var dic = new Dictionary<string, string>();
            var tuple  = new JSONClass();
            tuple.Add("creature_team_type", 6.ToString());
            tuple.Add("creature_team", _LastSelectedTag.ToString());// 신규 킹크리쳐 태그
            tuple.Add("creature_team_exclude", MonoSingleInstance<AccountManager>.Instance.Player.UserGuildData.GuildCreature != null ? 
                MonoSingleInstance<AccountManager>.Instance.Player.UserGuildData.GuildCreature.CharTag.ToString() : "");// 기존 킹크리쳐 태그 0일 경우는 없음

            JSONArray task = new JSONArray();
            task.Add(string.Empty, tuple);

            dic.Add("creature_team_json", task.ToString());

            // The server reply is handled by ResponseMascotInfo.
            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_mascot_change.php", dic, ResponseMascotInfo, Popup_Loading.LoadingType.Basic);
        }
    }

    private void ResponseMascotInfo(JSONNode json)
    {
        // The pending selection is dropped only when GuildManager accepts the reply; otherwise
        // nothing changes here.
        if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            _LastSelectedTag = -1;

            if(json["error"] != null)
            {
                switch ((string)json["error"])
                {
                    // The player is no longer in the guild, so the popup's cancel action leaves
                    // the guild scene; other error codes get no handling in this method.
                    case "already_guild_drop": // 가입된 유저가 아님
                        Action extraAction = delegate() { SingleInstance<GuildManager>.Instance.ExitGuildScene(); }; // 옵저버로 바꾸면 Handler 처럼 의존성이 생김
					    PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), extraAction);
                        break;
                }
		    }
		    else
		    {
			    PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("GuildMascotChangeSuccess"));
            }
        }
    }

    public void SetUserData()
    {
		_LastSelectedTag = -1;

		// 랭킹
		int Rank = 0;
        // Rank is the player's 1-based position in GuildTopUserList, so index 2 gives rank 3; it
        // stays 0 when the player is not listed.
        for (int i = 0; i < MonoSingleInstance<AccountManager>.Instance.Player.GuildData.GuildTopUserList.Count; i++)
        {
            if (MonoSingleInstance<AccountManager>.Instance.Player.GuildData.GuildTopUserList[i].No == MonoSingleInstance<AccountManager>.Instance.Player.No)
            {
                Rank = i + 1;
                break;
            }
        }

        // This assigns a reference to the bag's own list, not a copy, so whatever the sort below
        // does to it is seen through the bag too.
        GuildMemberDataList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList;

        // 유저 킹크리처
        var userData = MonoSingleInstance<AccountManager>.Instance.Player;
	    // With no king creature set, a placeholder Creature(100000) fills the thumbnail.
	    var kingCreature = userData.UserGuildData.GuildCreature != null ?
           userData.UserGuildData.GuildCreature : new Creature(100000);

		_UserThumInfo.UserObj = kingCreature;
		SingleInstance<GameManager>.Instance.setUserLevelLabel(_LevelLabel, _LevelMark, userData.Level.Value , -3);
		_NickLabel.text = userData.NickName;
        _RankLabel.text = Rank.ToString();
        _DataLabelArr1[0].text = userData.UserGuildData.GuildWeekDominateRateText;
        _DataLabelArr1[1].text = userData.UserGuildData.GuildWeekAttendRateText;
        _DataLabelArr1[2].text = userData.UserGuildData.GuildWeekJoinBattleCountText;
        _DataLabelArr1[3].text = userData.UserGuildData.GuildWeekBattleWinRateText;
        _DataLabelArr2[0].text = userData.UserGuildData.GuildAccrueDominateRateText;
        _DataLabelArr2[1].text = userData.UserGuildData.GuildAccrueAttendRateText;
        _DataLabelArr2[2].text = userData.UserGuildData.GuildRecentAttendText;
        _DataLabelArr2[3].text = userData.UserGuildData.GuildAccrueJoinBattleCountText;
        _DataLabelArr2[4].text = userData.UserGuildData.GuildAccrueBattleWinRateText;

        // 정렬
        SelectSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;
        // Every call resets the order to highest battle points first.
        CreatureSort(SelectSortType, GuildMemberDataList);

        // 스크롤 셋팅
        setGuildMemberList();
    }

    /// <summary>
    /// Handler for all eight sort entries. The selected tab index is cast straight to the sort
    /// enum, so the entry order in onInit must match the enum's numeric order.
    /// </summary>
    private void OnClickSquadSortTab()
    {
        // 정렬순으로 정렬
        SelectSortType = (UserBag.ENUM_CREATURE_SORT_TYPE)SortTabObj.SelectedIndex;
        CreatureSort(SelectSortType, GuildMemberDataList);

        // 정렬순으로 출력
        setGuildMemberList();
    }

    /// <summary>
    /// Ignores a null list; otherwise it records the type and passes the list to
    /// UserBag.CreatureSort with the PVE_1 team type.
    /// </summary>
    private void CreatureSort(UserBag.ENUM_CREATURE_SORT_TYPE Type, List<Creature> CreatureList)
    {
        if (CreatureList == null)
            return;

        SelectSortType = Type;
        UserBag.CreatureSort(ENUM_TEAM_TYPE.PVE_1, SelectSortType, CreatureList, false);
    }

    /// <summary>
    /// Previews the clicked creature and remembers its tag; nothing is sent until the save button
    /// is pressed.
    /// </summary>
    private void OnClickSquad(Cell_Creature obj)
	{
        _UserThumInfo.UserObj = obj.UserCreature;
        _LastSelectedTag = obj.UserCreature.CharTag;
	}

	/// <summary>
	/// Count callback for the scroll view; GuildMemberDataList must already be set by SetUserData.
	/// </summary>
	private int getGuildCount()
	{
        return GuildMemberDataList.Count;
	}
    
	// 스크롤 셋팅
	private void setGuildCell(int	CellIndex, int index)
	{
        Cell_GuildMemberDataList[CellIndex].UserCreature = GuildMemberDataList[index];
	}

    public void setGuildMemberList()
    {
        // The scroll view and the click delegates on its cells are built once; later calls only
        // refresh.
        if (!_CreatureScrollView.IsInit)
        {
            GameObject Obj = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;
            Cell_GuildMemberDataList = _CreatureScrollView.setUltimateScroll<Cell_CreatureInfo>(Obj, getGuildCount, setGuildCell);
            for (var i = 0; i < Cell_GuildMemberDataList.Count; i++)
            {
                var cell = Cell_GuildMemberDataList[i];
                EventDelegate tempEvent = new EventDelegate();
                tempEvent.Set(this, "OnClickSquad");
                // The cell itself is the argument, so OnClickSquad can read which creature was
                // clicked.
                tempEvent.parameters[0].obj = cell;
                cell.button.onClick.Add(tempEvent);
            }
        }

        // Refills every cell from the current list order, then resets the scroll position.
        _CreatureScrollView.CallNotiAllCell();
        _CreatureScrollView.ScrollView.ResetPosition();
    }
}
