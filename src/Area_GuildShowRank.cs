/*
 * Shows the guild ranking list with two tabs, one for grade rank and one for battle rank, each
 * filled from its own server request. A tab click goes to OnClickButton, which sends a request
 * only when the tab really changes. ResponseGuildRankData passes the returned guilds to
 * setGuildList. setGuildList stamps the current rank type on every pooled cell and then refreshes
 * the UltimateScroll, which fills cells through getGuildCount and setGuildCell. The tab-button
 * visuals follow the SelectButton property, so every assignment to it restyles both tabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Area_GuildShowRank : Common_Init 
{
    #region Variable(Inspector)

    [SerializeField]
    UIButton _RankButton;
    [SerializeField]
    UIButton _BattleRankButton;

    [SerializeField]
    UltimateScroll _UlScrollView;

    public Area_GuildShowRankMaster AreaGuildShowRankMaster;

    #endregion // Variable

    #region Variable

    /// <summary>
    /// 현재 랭킹 타입
    /// </summary>
    ENUM_GUILD_RANK _GuildRankType = ENUM_GUILD_RANK.NONE;

    /// <summary>
    /// 길드 리스트
    /// </summary>
    List<GuildData> GuildRankDataList;

    /// <summary>
    /// 길드 셀 리스트
    /// </summary>
    List<Cell_GuildRank> Cell_GuildRankDataList;

    /// <summary>
    /// 처음에 길드 리스트를 한번 요청 했는지
    /// </summary>
    private bool _IsOnceResponse = false;

    #endregion // Variable

    #region Property
    UIButton _SelectButton;
    /// <summary>
    /// Setting this property always re-runs UpdateButtonStatus, even when the same button is
    /// assigned again, so the tab look stays in step with the selection.
    /// </summary>
    UIButton SelectButton
    {
        get { return _SelectButton; }
        set 
        { 
            _SelectButton = value;
            UpdateButtonStatus();
        }
    }
    #endregion // Property

    #region Base Method

    protected override void onInit()
	{
		base.onInit();
		GuildRankDataList = new List<GuildData>();
        _GuildRankType = ENUM_GUILD_RANK.NONE;

        // Clearing the selection here means the first click on either tab counts as a change, so
        // it sends a request.
        SelectButton = null;

        //버튼리스너 추가
        EventDelegate tEvent = new EventDelegate();
        // NGUI calls the method by name and passes the stored parameter, so one handler serves
        // both tabs and tells them apart by the button it gets.
        tEvent.Set(this, "OnClickButton");
        tEvent.parameters[0].value = _RankButton;
        _RankButton.onClick.Add(tEvent);
        
        EventDelegate tEvent2 = new EventDelegate();
        tEvent2.Set(this, "OnClickButton");
        tEvent2.parameters[0].value = _BattleRankButton;
        _BattleRankButton.onClick.Add(tEvent2);       
	}

	protected override void onStart()
	{
		base.onStart();
	}
    
    protected override void onEnter()
    {
		base.onEnter();
        
        // This branch runs only after a successful response. Marking the battle tab as selected
        // before clicking the grade tab makes OnClickButton see a change, so the grade list is
        // requested again on every re-entry. The first load is started from outside this class.
        if (_IsOnceResponse)
        {
            SelectButton = _BattleRankButton;
            OnClickButton(_RankButton);
            /* 탭버튼 초기화 */
        }
        
        // Any open guild-master panel is hidden whenever this area is entered.
        AreaGuildShowRankMaster.cachedGameObject.SetActive(false);
    }

    #endregion // Base Method

    #region Method

    /// <summary>
    /// Any selection other than the battle button, including null, shows the grade tab as active.
    /// Example: with SelectButton null, the rank button gets the "on" sprite and a black label, and
    /// the battle button gets the "off" sprite and a yellow label.
    /// </summary>
    void UpdateButtonStatus()
    {
        UIButton tEnableButton = _RankButton;
        UIButton tDisableButton = _BattleRankButton;

        if (SelectButton == _BattleRankButton)
        {
            tEnableButton = _BattleRankButton;
            tDisableButton = _RankButton;
        }

        tEnableButton.normalSprite = "sub_tab_bg_on";
        tEnableButton.hoverSprite = "sub_tab_bg_on";
        tEnableButton.BtnSprite.spriteName = "sub_tab_bg_on";
        tDisableButton.normalSprite = "sub_tab_bg_off";
        tDisableButton.hoverSprite = "sub_tab_bg_off";
        tDisableButton.BtnSprite.spriteName = "sub_tab_bg_off";

        tEnableButton.GetComponentInChildren<UILabel>().color = Color.black;
        tDisableButton.GetComponentInChildren<UILabel>().color = Color.yellow;
    }

    /// <summary>
    /// Only the two real rank types do anything here. NONE falls through the switch and changes
    /// nothing.
    /// </summary>
    public void SetTabRank(ENUM_GUILD_RANK type)
    {
        switch (type)
        {
            case ENUM_GUILD_RANK.GUILD_GRADE_RANK:
                OnClickButton(_RankButton);
                break;
            case ENUM_GUILD_RANK.GUILD_GREAT_BATTLE_RANK:
                OnClickButton(_BattleRankButton);
                break;
        }
    }


    /// <summary>
    /// 새로 열어졌을 때 필요한 정보
    /// </summary>
    void OnClickButton(UIButton targetButton)
    {
        // Builds the request for the chosen tab. "top_type" is "0" for grade rank and "1" for
        // battle rank. "is_request" is always "0".
        Dictionary<string, string> reqDic = new Dictionary<string, string>();

        bool IsMakeAip = false;

        // A request goes out only if the target differs from the current selection. Example:
        // clicking the already selected rank tab leaves IsMakeAip false, so no request is sent and
        // the rank type stays as it is.
        if (SelectButton != _RankButton && targetButton == _RankButton)
        {
            IsMakeAip = true;
            _GuildRankType = ENUM_GUILD_RANK.GUILD_GRADE_RANK;
            reqDic.Add("top_type", "0");
        }
        else if (SelectButton != _BattleRankButton && targetButton == _BattleRankButton)
        {
            IsMakeAip = true;
            _GuildRankType = ENUM_GUILD_RANK.GUILD_GREAT_BATTLE_RANK;
            reqDic.Add("top_type", "1");
        }
        reqDic.Add("is_request", "0");

        if (IsMakeAip)
        {
            SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_top_list.php", reqDic, ResponseGuildRankData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
        }
        // This assignment runs even when no request was sent, so the tab visuals are refreshed on
        // every click.
        SelectButton = targetButton;
    }

    /// <summary>
    /// 길드 정보를 가지고 있어야 합니다 
    /// </summary>
    void ResponseGuildRankData(JSONNode data)
    {
        //길드 정보 처리
        if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(data))
        {
            // If GuildManager accepts the reply but it carries an "error" key, a message is shown
            // whose dismissal calls ExitGuildScene, and the list is not updated.
            if ((data["error"]) != null)
            {
                System.Action tAddEvent = SingleInstance<GuildManager>.Instance.ExitGuildScene;
                PopupInstance<Popup_Message>.Show()
                     .setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), tAddEvent);
            }
            else
            {
                // This flag is what lets onEnter re-request the list on later entries.
                _IsOnceResponse = true;
                List<GuildData> ts = SingleInstance<GuildManager>.Instance.GetGuildDataList(data);
                
                if (ts != null)
                    setGuildList(true, ts);
            }
        }
    }

    /// <summary>
    /// 셀에서 보여지는 길드.
    /// </summary>
    int getGuildCount()
    {
        return GuildRankDataList.Count;
    }
    void setGuildCell(int CellIndex, int index)
    {
        Cell_GuildRankDataList[CellIndex].TargetData = GuildRankDataList[index];
    }

    #endregion // Method

    #region Function

    /// <summary>
    /// With a null list the current data is kept and only the cells are refreshed. The scroll's
    /// cell pool is created once, on the first call, from the prefab, and each cell's drag handler
    /// is tied to the shared scroll view.
    /// </summary>
    public void setGuildList(bool IsReposition = true, List<GuildData> listData = null)
    {
        if (listData != null)
        {
            GuildRankDataList.Clear();
            GuildRankDataList = listData;
        }

        if (_UlScrollView.IsInit == false)
        {
            GameObject cell = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildShow/Cell_GuildRank") as GameObject;

            Cell_GuildRankDataList = _UlScrollView.setUltimateScroll<Cell_GuildRank>(cell, getGuildCount, setGuildCell);

            for (int i = 0; i < Cell_GuildRankDataList.Count; i++)
            {
                Cell_GuildRank tThis = Cell_GuildRankDataList[i];

                tThis.DragButtonScrollView.scrollView = _UlScrollView.ScrollView;
            }
        }

        // RankType must be set before CallNotiAllCell, because each cell's TargetData setter reads
        // it to choose which rank number to show.
        for (int i = 0; i < Cell_GuildRankDataList.Count; i++)
            Cell_GuildRankDataList[i].RankType = _GuildRankType;
        
        _UlScrollView.CallNotiAllCell();
        // After a refresh the list scrolls back to its start.
        _UlScrollView.ScrollView.ResetPosition();
    }

    #endregion // Function

    #region EnumType

    public enum ENUM_GUILD_RANK
    {
        NONE = 0,
        GUILD_GRADE_RANK = 1,
        GUILD_GREAT_BATTLE_RANK = 2,
    }

    #endregion // EnumType
}
