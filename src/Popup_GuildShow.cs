/*
 * The guild popup, with three tabs: rankings, guild info and my info. Each tab switches which of
 * the three area objects is active. Its instance is stored statically so that rank cells can reach
 * the rank area. The first grade-rank request is sent only after the popup's up animation ends for
 * the first time. Closing the popup refreshes the guild lobby data.
 */
using UnityEngine;
using SimpleJSON;

public class Popup_GuildShow : Popup_UpDownAnimation<Popup_GuildShow>
{
    /// <summary>
    /// Set at the start of onInit. Cell_GuildRank depends on this to reach
    /// _AreaGuildShowRank.AreaGuildShowRankMaster.
    /// </summary>
    public static Popup_GuildShow GuildShowInfo;

	static Popup_GuildShow()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildShow/Popup_GuildShow";
	}

	#region Variable

    TabList GuildTypeTab; // 탭 목록
    ENUM_GUILD_SHOW_TAB TabType; // 탭 타입 

	#endregion // Variable

	#region Variable(Inspector)

    [SerializeField]
    UIButton _guildRankTab;
    [SerializeField]
    UIButton _guildInfoTab;
    [SerializeField]
    UIButton _guildMeTab;

    public Area_GuildShowRank _AreaGuildShowRank;
    public Area_GuildShowInfo _AreaGuildShowInfo;
    public Area_GuildMyInfo _AreaGuildShowMyInfo;

	#endregion // Variable(Inspector)

	#region Property
    bool isUpAnimationDone = false;
	#endregion // Property

	#region Base Method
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
        GuildShowInfo = this;
		base.onInit();

        GuildTypeTab = new TabList();
        // The order in which tabs are added must match ENUM_GUILD_SHOW_TAB, because the index
        // returned by onClickEvent is cast straight to that enum: rank 0, info 1, me 2.
        GuildTypeTab.AddTab(_guildRankTab);
        GuildTypeTab.AddTab(_guildInfoTab);
        GuildTypeTab.AddTab(_guildMeTab);

		//버튼리스너 추가
        EventDelegate tEvent = new EventDelegate();
        tEvent.Set(this, "onClickTypeTab");
        tEvent.parameters[0].value = _guildRankTab;
        _guildRankTab.onClick.Add(tEvent);

        EventDelegate tEvent1 = new EventDelegate();
        tEvent1.Set(this, "onClickTypeTab");
        tEvent1.parameters[0].value = _guildInfoTab;
        _guildInfoTab.onClick.Add(tEvent1);

        EventDelegate tEvent2 = new EventDelegate();
        tEvent2.Set(this, "onClickTypeTab");
        tEvent2.parameters[0].value = _guildMeTab;
        _guildMeTab.onClick.Add(tEvent2);
	}

	protected override void onStart()
	{
		base.onStart();

        // Opens on the rank tab, but no rank data is requested here; FinishMoveOn does that.
        onClickTypeTab(_guildRankTab);
	}

    protected override void onEnter()
	{
		base.onEnter();

        _AreaGuildShowRank.AreaGuildShowRankMaster.cachedGameObject.SetActive(false);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Guild"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT,true,
            Item.ENUM_ITEM_BUY_TYPE.GOLD,
            Item.ENUM_ITEM_BUY_TYPE.CASH,
            Item.ENUM_ITEM_BUY_TYPE.STAMINA);
        
        setBackGround();
    }

    protected override void FinishMoveOn()
    {
        base.FinishMoveOn();
        HideUI();

        // Runs only on the first completed up animation. Later re-entries rely on
        // Area_GuildShowRank.onEnter to reload the list.
        if (!isUpAnimationDone)
        {
            //최초 실행
            isUpAnimationDone = true;

            _AreaGuildShowRank.SetTabRank(Area_GuildShowRank.ENUM_GUILD_RANK.GUILD_GRADE_RANK);
        }
    }


    protected override void ResponseExit()
    {
        base.ResponseExit();
        SingleInstance<GuildManager>.Instance.GuildLobbyDataUpdate();
    }

    #endregion // Base Method

	#region Method

    /// <summary>
    /// 탭 클릭 시 이벤트
    /// </summary>
    /// <param name="button">탭</param>
    void onClickTypeTab(UIButton button)
    {
        TabType = (ENUM_GUILD_SHOW_TAB)GuildTypeTab.onClickEvent(button);

        switch (TabType)
        {
            case ENUM_GUILD_SHOW_TAB.GUILD_RANK:
                _AreaGuildShowRank.cachedGameObject.SetActive(true);
                _AreaGuildShowInfo.cachedGameObject.SetActive(false);
                _AreaGuildShowMyInfo.cachedGameObject.SetActive(false);
                break;
            case ENUM_GUILD_SHOW_TAB.GUILD_INFO:
                // The info tab does not switch areas right away. The switch happens in
                // GuildInfoNetworkCallBack, which SetGuildDataInfo is given as a callback.
                _AreaGuildShowInfo.SetGuildDataInfo(GuildInfoNetworkCallBack);
                break;
            case ENUM_GUILD_SHOW_TAB.GUILD_ME:
                _AreaGuildShowRank.cachedGameObject.SetActive(false);
                _AreaGuildShowInfo.cachedGameObject.SetActive(false);
                _AreaGuildShowMyInfo.cachedGameObject.SetActive(true);
                _AreaGuildShowMyInfo.SetUserData();
                break;
        }

        


    }

    void GuildInfoNetworkCallBack()
    {
        _AreaGuildShowRank.cachedGameObject.SetActive(false);
        _AreaGuildShowInfo.cachedGameObject.SetActive(true);
        _AreaGuildShowMyInfo.cachedGameObject.SetActive(false);
    }

	#endregion // Function



    #region EnumType
    enum ENUM_GUILD_SHOW_TAB
    {
        GUILD_RANK = 0,
        GUILD_INFO = 1,
        GUILD_ME = 2,

    }
    #endregion //
}
