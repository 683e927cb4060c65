/*
 * Drives the lobby screen, either the player's own lobby or a visited friend's, showing up to
 * three team creatures on one of two sliding pages, a small banner carousel with dot indicators,
 * and a night overlay that fades with the local clock. The SceneObj hooks run in order: onInit
 * wires the buttons and places the pages, onStart builds three creature cells per page, fills them
 * through updatePopup and registers two repeating status requests, and onEnter starts the chat
 * connection, the overlay coroutine and the banner chain. The page buttons change the selected PVE
 * team and swap which page is focused, tracked together by FocusSpineGrid, FocusSpineList and
 * FocusNullBtn. After the banners, SetAttendEvent re-enters itself through callbacks until
 * StartLobbyEvent ends the chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class LobbyObj : SceneObj
{
    /// <summary>
    /// USER shows the player's own selected team and wires the page and squad buttons; FRIEND shows
    /// the visited player's creatures and leaves those buttons unwired.
    /// </summary>
    public enum ENUM_LOBBY_CREATURE_TYPE{USER,FRIEND};

    public NewContentsOpen m_newContents;
    /// <summary>
    /// Read in onInit, onStart, updatePopup, SetAttendEvent and UpdatePageBtn, so it has to be set
    /// before onInit runs, since button wiring depends on it.
    /// </summary>
    public ENUM_LOBBY_CREATURE_TYPE Type;

    float deltaTime;

    /// <summary>
    /// Horizontal offset of the on-screen page; an off-screen page sits one max screen width to
    /// either side of this offset.
    /// </summary>
    public int CreatureSpineObjGapX;
    public UIParent NaviParent;
    public UIButton OneSpineNullBtn;
    public UIButton TwoSpineNullBtn;
    public UIGrid OneSpineGrid;
    public UIGrid TwoSpineGrid;
    /// <summary>
    /// OneSpineObj and TwoSpineObj are the objects that slide during a page change; each holds its
    /// own grid of creature cells.
    /// </summary>
    public Common_Cached OneSpineObj;
    public Common_Cached TwoSpineObj;
    public UIButton WorldMapBtn; 
    public UIButton LeftMenuBtn;
    public UIButton LeftPageBtn;
    public UIButton RightPageBtn;
    public UISprite LobbyBg;
    public UIButton AchieveBtn;
    public UIButton GuildBtn;
    public GameObject WorldMapFocusObj;
    public LobbyMiniSpine GiantMiniSpine;
    /// <summary>
    /// Overlay whose visibility and alpha AlphaRoutine drives from the local time of day.
    /// </summary>
    public UISprite LobbyNightBg;

    public GameObject CouponBtnObj;

    public UIButton[] LeftBtns;

    [SerializeField]
    private UIButton LobbyDoorButton;
    [SerializeField]
    private UIButton LobbyDoorNightButton;
    
    Vector3 SlideStartPos;
    /// <summary>
    /// These three are always assigned together to the same page, One or Two, and name the page
    /// currently on screen; they stay null until updatePopup defaults them to page One.
    /// </summary>
    UIGrid FocusSpineGrid;
    UIButton FocusNullBtn;
    List<CreatureSpineInfo> OneSpineList;
    List<CreatureSpineInfo> TwoSpineList;
    List<CreatureSpineInfo> FocusSpineList;

    /// <summary>
    /// Copied from AccountManager.IsLogin in ShowBanner and cleared in StartLobbyEvent, so the
    /// guest warning shows at most once until ShowBanner copies the flag again.
    /// </summary>
    bool IsFirstLogin;

    [SerializeField]
    UltimateScrollForPrefab bannerScroll;

    [SerializeField]
    UIWidget smallBannerContainer;
    [SerializeField]
    UIGrid smallBannerScrollDotGrid;
    [SerializeField]
    UICenterOnChild smallBannerScrollCenterOnChild;

    /// <summary>
    /// Created lazily in showSmallBanner; dot i stands for NoticeBannerList[i].
    /// </summary>
    List<UISprite> smallBannerScrollDotList;
    
    #region implemented abstract members of SceneObj


    protected override void onInit()
    {
        base.onInit();

        // EventDelegate.Set binds by method name, so renaming onClickGuild breaks this binding
        // without a compile error; parameters[0] supplies the UIButton argument that onClickGuild
        // takes.
        if (LobbyDoorButton != null)
        {
            EventDelegate Event = new EventDelegate();
            Event.Set(this, "onClickGuild");
            Event.parameters[0].value = LobbyDoorButton;
            LobbyDoorButton.onClick.Add(Event);
        }

        // The night door opens the same guild flow as the day door.
        if (LobbyDoorNightButton != null)
        {
            EventDelegate Event = new EventDelegate();
            Event.Set(this, "onClickGuild");
            Event.parameters[0].value = LobbyDoorNightButton;
            LobbyDoorNightButton.onClick.Add(Event);
        }

        OneSpineList = new List<CreatureSpineInfo>();
        TwoSpineList = new List<CreatureSpineInfo>();

        // Page One starts on screen at the gap and page Two one screen width to the right; for
        // example, width 1280 and gap 100 put One at x 100 and Two at x 1380.
        OneSpineObj.cachedTransform.localPosition = new Vector3(CreatureSpineObjGapX, OneSpineObj.cachedTransform.localPosition.y, 0);
        TwoSpineObj.cachedTransform.localPosition = new Vector3(SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth + CreatureSpineObjGapX, TwoSpineObj.cachedTransform.localPosition.y, 0);

        // Only the player's own lobby can flip teams or open the squad popup; the null buttons are
        // the ones shown when a page has no creatures.
        if (Type == ENUM_LOBBY_CREATURE_TYPE.USER)
        {
            EventDelegate PageBtn_OnClick_Event1 = new EventDelegate();
            PageBtn_OnClick_Event1.Set(this, "onClickPage");
            PageBtn_OnClick_Event1.parameters[0].value = LeftPageBtn;
            LeftPageBtn.onClick.Add(PageBtn_OnClick_Event1);
            
            EventDelegate PageBtn_OnClick_Event2 = new EventDelegate();
            PageBtn_OnClick_Event2.Set(this, "onClickPage");
            PageBtn_OnClick_Event2.parameters[0].value = RightPageBtn;
            RightPageBtn.onClick.Add(PageBtn_OnClick_Event2);

            EventDelegate NullBtn_OnClick_Event = new EventDelegate();
            NullBtn_OnClick_Event.Set(this, "onClickSquad");
            OneSpineNullBtn.onClick.Add(NullBtn_OnClick_Event);

            EventDelegate NullBtn2_OnClick_Event = new EventDelegate();
            NullBtn2_OnClick_Event.Set(this, "onClickSquad");
            TwoSpineNullBtn.onClick.Add(NullBtn2_OnClick_Event);
        }

        // Indexes 0 to 3 directly, so LeftBtns needs at least four entries whenever it is
        // non-empty.
        if (LeftBtns != null && LeftBtns.Length > 0)
        {
            LeftBtns[0].cachedGameObject.SetActive(true);
            LeftBtns[1].cachedGameObject.SetActive(true);
            LeftBtns[2].cachedGameObject.SetActive(true);
            LeftBtns[3].cachedGameObject.SetActive(true);
        }
        

        if(AchieveBtn!=null)
        {
            AchieveBtn.cachedGameObject.SetActive(false);
            if (AchieveBtn.cachedGameObject.activeSelf)
            {
                EventDelegate AchieveBtn_OnClick_Event = new EventDelegate();
                AchieveBtn_OnClick_Event.Set(this, "onClickAchieve");
                AchieveBtn.onClick.Add(AchieveBtn_OnClick_Event);
            }
        }
        
    }

    protected override void onStart()
    {
        base.onStart();

        // Each grid gets one prefab instance per slot, so three slots per page cap how many
        // creatures the lobby shows.
        GameObject Obj = Resources.Load("Prefabs/UI/Common/CreatureSpineInfo") as GameObject;

        for (int i = 0; i < 3; i++)
        {            
            GameObject SpineObj = NGUITools.AddChild(OneSpineGrid.cachedGameObject, Obj);
            CreatureSpineInfo script = SpineObj.GetComponent<CreatureSpineInfo>();
            OneSpineList.Add(script);

            GameObject Spine2Obj = NGUITools.AddChild(TwoSpineGrid.cachedGameObject, Obj);
            CreatureSpineInfo script2 = Spine2Obj.GetComponent<CreatureSpineInfo>();
            TwoSpineList.Add(script2);
        }

        // Has to run after the cell lists are filled, because updatePopup walks FocusSpineList by
        // its count.
        updatePopup();
        // The navigation bar shows the player's profile or the visited friend's, with the same
        // four currency types in both cases.
        switch (Type)
        {
            case ENUM_LOBBY_CREATURE_TYPE.USER: 
                GlobalNavigation.AddParent(NaviParent, GlobalNavigation.ENUM_NAVI_TYPE.PROFILE, true, false, false, new Item.ENUM_ITEM_BUY_TYPE[]{ Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GARNET, Item.ENUM_ITEM_BUY_TYPE.STAMINA});

                if (WorldMapBtn != null)
                {               
                    WorldMapBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_2"));
                }

                if (LeftMenuBtn != null)
                {
                    LeftMenuBtn.IsPlayButtonEffect = false;
                }
                
                break;
            case ENUM_LOBBY_CREATURE_TYPE.FRIEND: GlobalNavigation.AddParent(NaviParent, GlobalNavigation.ENUM_NAVI_TYPE.FRIENDPROFILE, true, false, false, new Item.ENUM_ITEM_BUY_TYPE[]{ Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GARNET, Item.ENUM_ITEM_BUY_TYPE.STAMINA}); break;
        }

        // Registered under a fixed key and sent with no response callback, so nothing here reacts
        // to the result.
        MonoSingleInstance<TimerManager>.Instance.PushTimerData("DAILY_TIMER", new TimerManager.TimerData(0, TimerManager.TimerData.ENUM_TIMER_TYPE.REPEAT, () =>
        {
            Dictionary<string, string> statusData = new Dictionary<string, string>();
            statusData.Add("is_detail", "1");

            SingleInstance<NetworkManager>.Instance.requestGameApi("game_user/user_status.php", statusData, null, false, Popup_Loading.LoadingType.Background);
        }, 60 * 60 * 24));   // 하루에 한번


        
        // Polls user status with the 120 interval and sends the last special-quest update stamp
        // held by ClientDataManager.
        MonoSingleInstance<TimerManager>.Instance.PushTimerData("REPEAT_TIMER", new TimerManager.TimerData(0, TimerManager.TimerData.ENUM_TIMER_TYPE.REPEAT, ()=>
        {
            // Returns early while the battle scene has focus, so no background status request goes
            // out during a battle.
            if(Scene.FocusSceneName.CompareTo(Scene.BattleSceneName) == 0)
            {
                return;
            }
            Dictionary<string, string> statusData = new Dictionary<string, string>();
            statusData.Add("special_quest_last_updated", SingleInstance<ClientDataManager>.Instance.InfoSpecialQuestListLastUpdated);

            // 지령 안내 배지때문에 파라미터 추가 (지령에서 던전이 열리면 던전 알림만 켜져있으므로)
            statusData.Add("advent_dungeon", "1");

            SingleInstance<NetworkManager>.Instance.requestGameApi("game_user/user_status.php", statusData, null, false, Popup_Loading.LoadingType.Background);
        }, 120));

        // 스몰 배너 설정
        if (smallBannerScrollCenterOnChild != null)
        {
            // Lights the matching dot whenever the carousel centers on a banner.
            smallBannerScrollCenterOnChild.onCenter = SmallBannerScrollOnCenter;
        }
    }

    /// <summary>
    /// Shows the carousel only when notice banners exist and the lobby has focus; the images are
    /// downloaded first, and the list, dots and centering are built in the completion callback.
    /// </summary>
    private void showSmallBanner()
    {
        if (AccountManager.Instance.Player.NoticeBannerList.Count > 0)
        {
            // When banners exist but another scene has focus, the container keeps whatever active
            // state it already had.
            if (Scene.FocusSceneName.CompareTo("LobbyScene") == 0)
            {
                SingleInstance<GameManager>.Instance.DownloadBannerImage(AccountManager.Instance.Player.NoticeBannerList, "SmallBanner", () =>
                {
                    smallBannerContainer.cachedGameObject.SetActive(true);

                    bannerScroll.InvalidateList(AccountManager.Instance.Player.NoticeBannerList, true);

                    if (smallBannerScrollDotList == null)
                    {
                        smallBannerScrollDotList = new List<UISprite>();
                    }

                    // Starts at the existing dot count, so a later entry only adds the missing
                    // dots; for example, 2 existing dots and 4 banners create dots 2 and 3.
                    for (int i = smallBannerScrollDotList.Count; i < AccountManager.Instance.Player.NoticeBannerList.Count; i++)
                    {
                        UIAtlas globalAltas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>("UI_GlobalNavi_Atlas", "UI_GlobalNavi_Atlas", true, false);
                        UISprite sprite = NGUITools.AddSprite(smallBannerScrollDotGrid.cachedGameObject, globalAltas, "navi_dot", 0);
                        sprite.MakePixelPerfect();

                        smallBannerScrollDotList.Add(sprite);
                    }

                    // Reposition lays out the new dots, then Recenter snaps to a cell, which
                    // raises onCenter and sets the dot alphas.
                    smallBannerScrollDotGrid.Reposition();
                    smallBannerScrollCenterOnChild.Recenter();
                });
            }
        }
        else
        {
            smallBannerContainer.cachedGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps the centered cell back to its banner's position in NoticeBannerList through the cell's
    /// banner instead of using the cell index, then dims every other dot.
    /// </summary>
    private void SmallBannerScrollOnCenter(GameObject centerObj)
    {
        // Stays 0 when no cell matches, so the first dot is lit; if IndexOf returns -1, no dot is
        // lit.
        int bannerIndex = 0;

        for (int i = 0; i < bannerScroll.m_GenericList.Count; i++)
        {
            if (bannerScroll.m_GenericList[i].cachedGameObject == centerObj)
            {
                bannerIndex = AccountManager.Instance.Player.NoticeBannerList.IndexOf((bannerScroll.m_GenericList[i] as Cell_LobbySmallBanner).banner);
                break;
            }
        }

        for (int i = 0; i < smallBannerScrollDotList.Count; i++)
        {
            if (i == bannerIndex)
            {
                // For example, with 3 dots and bannerIndex 1 the alphas become 0.5, 1 and 0.5.
                smallBannerScrollDotList[i].alpha = 1f;
            }
            else
            {
                smallBannerScrollDotList[i].alpha = 0.5f;
            }
        }
    }

    protected override void onEnter()
    {
        base.onEnter();

        // Connects only when chat is not already connected, so entering again does not reconnect.
        if (!SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsConnected)
        {
            SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.Connect();
        }

        // The overlay loop runs for as long as this MonoBehaviour stays active.
        StartCoroutine(AlphaRoutine());

        MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty, false);
        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.LobbyStart, false);

 
        // Lobby music is skipped only when scenario 0 is at step 11; any other scenario number or
        // step plays it.
        if (MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo != 0 || MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo != 11)
        {
            SingleInstance<SoundManager>.Instance.PlayLobbyBgm();
        }

        // Runs as a coroutine because the first-login path waits one second before opening the
        // notice view.
        StartCoroutine(ShowBanner());

        showSmallBanner();
    }

    /// <summary>
    /// Swaps the door sprites by player level against Guild.GuildUseLimitLevel; setting
    /// normalSprite as well keeps the chosen sprite after the button returns to its normal state.
    /// </summary>
    private void ShowGuildDoor()
    {
        if(MonoSingleInstance<AccountManager>.Instance.Player.Level.Value >= Guild.GuildUseLimitLevel)
        {
            if (LobbyDoorButton != null)
            {
                LobbyDoorButton.BtnSprite.spriteName = "btn_guild_on_day";
                LobbyDoorButton.normalSprite = "btn_guild_on_day";
            }

            if (LobbyDoorNightButton != null)
            {
                LobbyDoorNightButton.BtnSprite.spriteName = "btn_guild_on_night";
                LobbyDoorNightButton.normalSprite = "btn_guild_on_night";
            }
        }
        else
        {
            if (LobbyDoorButton != null)
            {
                LobbyDoorButton.BtnSprite.spriteName = "btn_guild_off_day";
                LobbyDoorButton.normalSprite = "btn_guild_off_day";
            }

            if (LobbyDoorNightButton != null)
            {
                LobbyDoorNightButton.BtnSprite.spriteName = "btn_guild_off_night";
                LobbyDoorNightButton.normalSprite = "btn_guild_off_night";
            }
        }
    }

    IEnumerator ShowBanner()
    {
        
        // No banner, attendance or guest-warning step starts while the scenario tutorial is on.
        if (!SingleInstance<GameManager>.Instance.IsScenarioTutorialOn)
        {
            // 로비 이동시 배너가 정상적으로 호출되지 않는 현상 발생 처리 (1회만)
            IsFirstLogin = MonoSingleInstance<AccountManager>.Instance.IsLogin;

            if (IsFirstLogin)
            {
                PopupInstance<Popup_Prevent>.Show();
                // The blocking popup stays up for one second before the notice web view opens.
                yield return new WaitForSeconds(1f);
                PopupInstance<Popup_Prevent>.Hide();
                string Url = SingleInstance<ClientDataManager>.Instance.getFlexibleClientData("ServiceNoticeUrl");
                PLServiceManager.WebView.startWebView(Url, null, PLWebViewPlugin.PLWebViewType.TITLE_BAR_01);
            }

            // If ShowBanner returns false, SetAttendEvent runs here directly; otherwise
            // SetAttendEvent was handed over as the callback.
            if (!MonoSingleInstance<AccountManager>.Instance.ShowBanner(Banner.ENUM_VIEW_TYPE.LOBBY, SetAttendEvent))
            {
                SetAttendEvent();
            }
        }
    }

    /// <summary>
    /// Checks pending lobby events in a fixed order: attendance reward, new contents, cleared
    /// quests, then billing restore. Each step that fires receives SetAttendEvent as its callback,
    /// so when that step calls back, the checks restart from the top and move on to the next
    /// pending step. Only the last step hands over StartLobbyEvent instead.
    /// </summary>
    void SetAttendEvent()
    {
        if (!SingleInstance<GameManager>.Instance.IsScenarioTutorialOn && Type == ENUM_LOBBY_CREATURE_TYPE.USER)
        {
            if (MonoSingleInstance<AccountManager>.Instance.Player.IsAttend && !MonoSingleInstance<AccountManager>.Instance.Player.IsViewAttend)
            {
                // The reward popup calls SetAttendEvent again through its animation callback.
                var popupAttendReward = PopupInstance<Popup_AttendReward>.Show();
                popupAttendReward.setAttend(true);
                popupAttendReward.AnimationCallback = SetAttendEvent;
            }
            else if (m_newContents.CheckContents(SetAttendEvent))
            {

            }
            else if (MonoSingleInstance<AccountManager>.Instance.CallClearQuestList(SetAttendEvent))
            {

            }
            else if (!MonoSingleInstance<AccountManager>.Instance.Billing.Restore(StartLobbyEvent))
            {
                // When Billing.Restore returns false, StartLobbyEvent runs at once instead of
                // through the callback.
                StartLobbyEvent();
            }
        }
    }

    void StartLobbyEvent()
    {
        if (IsFirstLogin)
        {
            // The flag is cleared first, so any later call does nothing until ShowBanner sets it
            // again.
            IsFirstLogin = false;
            // Guest accounts get a warning whose confirm button opens the settings popup; cancel
            // has no action.
            if (SingleInstance<GameManager>.Instance.LoginType == GameManager.ENUM_LOGIN_PLATFORM.GUEST)
            {
                PopupInstance<Popup_Message>.Show()
                                                .setPopupConfirm(SingleInstance<StringManager>.Instance.getString("MessageGuestWarning"),
                 () =>
                 { 
                    PopupInstance<Popup_Setting>.Show(); 
                 },
                null, SingleInstance<StringManager>.Instance.getString("GuestWarningConfirm"), SingleInstance<StringManager>.Instance.getString("GuestWarningCancel"),null);

            }
        }
    }

    void onClickGuild(UIButton target)
    {
        // The button argument is not used; every door click requests fresh guild info.
        SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_info.php", new Dictionary<string, string>(), responseGuildInfo);
    }

    void responseGuildInfo(JSONNode data)
    {
        // Blocks input while the response is processed; focusScene is captured before ShowScene
        // can change Scene.FocusSceneName, so Hide targets the scene that showed the block.
        Popup_Prevent popupprevent = PopupInstance<Popup_Prevent>.Show();
        string focusScene = Scene.FocusSceneName;

        // When ResponseGuildJson returns false, nothing opens, but the block is still hidden
        // below.
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(data))
        {
            MonoSingleInstance<AccountManager>.Instance.Player.GuildData.setGuildTopUser(data["guild_top"]);
            SingleInstance<GuildManager>.Instance.SetGuildLobbyMasterUser(data);

            SingleInstance<GuildManager>.Instance.CheckGuildJson(data);

            // Guild members go to the guild lobby scene; everyone else gets the guild ready popup.
            if (MonoSingleInstance<AccountManager>.Instance.Player.UserGuildData.IsJoinGuild)
            {
                Scene.ShowScene("GuildLobbyScene", true, false, -1);
            }
            else
            {
                PopupInstance<Popup_GuildReady>.Show();
            }
        }

        PopupInstance<Popup_Prevent>.Hide(focusScene);


    }

    /// <summary>
    /// Steps the selected PVE team by one and slides the pages. Left moves the focused page out to
    /// +width and brings the other in from -width; right does the mirror. Then it refills the
    /// incoming page from the new team.
    /// </summary>
    void onClickPage(UIButton button)
    {
        // Both pages are activated because onFinishMoveEvent deactivated whichever page slid out
        // last.
        OneSpineObj.cachedGameObject.SetActive(true);
        TwoSpineObj.cachedGameObject.SetActive(true);

        if (LeftPageBtn == button) //left -> right
        {
            //현재 팀 타입 읽어오기
            ENUM_TEAM_TYPE CurTypy = MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType;

            switch (CurTypy)
            {
                // At an end team the method returns before any slide, so no blocking popup is
                // shown.
                case ENUM_TEAM_TYPE.PVE_1: return; //이게 맨 앞의 팀이면 그냥 리턴
                case ENUM_TEAM_TYPE.PVE_2: CurTypy = ENUM_TEAM_TYPE.PVE_1; break; // 중간 2번 팀이면 1번으로 넘어간다.
                case ENUM_TEAM_TYPE.PVE_3: CurTypy = ENUM_TEAM_TYPE.PVE_2; break; // 마지막 팀은 2번으로 넘어간다.
            }

            //팀 타입 변경
            MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = CurTypy;
            

            // Example with width 1280 and gap 100 while One is focused: Two jumps to x -1180, then
            // over 0.5 seconds One slides to 1380 and Two slides to 100.
            if (FocusSpineGrid == OneSpineGrid)
            {
                //각 오브젝트 위치 조사
                TwoSpineObj.cachedTransform.localPosition = new Vector3(-SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth + CreatureSpineObjGapX, TwoSpineObj.cachedTransform.localPosition.y, 0);

                Hashtable Param = new Hashtable();
                Param.Add("islocal", true);
                Param.Add("time", 0.5f);
                Param.Add("easetype", iTween.EaseType.easeOutQuart);
                Param.Add("position", new Vector3(SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth + CreatureSpineObjGapX, OneSpineObj.cachedTransform.localPosition.y, 0f));
                // Only the outgoing page's tween reports completion, and it passes that page so
                // onFinishMoveEvent can hide it.
                Param.Add("oncompletetarget", cachedGameObject);
                Param.Add("oncomplete", "onFinishMoveEvent");
                Param.Add("oncompleteparams", OneSpineObj.cachedGameObject);
                iTween.MoveTo(OneSpineObj.cachedGameObject, Param);

                Hashtable Param2 = new Hashtable();
                Param2.Add("islocal", true);
                Param2.Add("time", 0.5f);
                Param2.Add("easetype", iTween.EaseType.easeOutQuart);
                Param2.Add("position", new Vector3(CreatureSpineObjGapX, TwoSpineObj.cachedTransform.localPosition.y, 0f));
                iTween.MoveTo(TwoSpineObj.cachedGameObject, Param2);

                // Focus switches right away, before the tween ends, so the team refill below
                // targets the incoming page.
                FocusSpineGrid = TwoSpineGrid;
                FocusSpineList = TwoSpineList;
                FocusNullBtn = TwoSpineNullBtn;
            }
            else
            {
                //각 오브젝트 위치 조사
                OneSpineObj.cachedTransform.localPosition = new Vector3(-SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth + CreatureSpineObjGapX, OneSpineObj.cachedTransform.localPosition.y, 0);

                Hashtable Param = new Hashtable();
                Param.Add("islocal", true);
                Param.Add("time", 0.5f);
                Param.Add("easetype", iTween.EaseType.easeOutQuart);
                Param.Add("position", new Vector3(SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth + CreatureSpineObjGapX, TwoSpineObj.cachedTransform.localPosition.y, 0f));
                Param.Add("oncompletetarget", cachedGameObject);
                Param.Add("oncomplete", "onFinishMoveEvent");
                Param.Add("oncompleteparams", TwoSpineObj.cachedGameObject);
                iTween.MoveTo(TwoSpineObj.cachedGameObject, Param);

                Hashtable Param2 = new Hashtable();
                Param2.Add("islocal", true);
                Param2.Add("time", 0.5f);
                Param2.Add("easetype", iTween.EaseType.easeOutQuart);
                Param2.Add("position", new Vector3(CreatureSpineObjGapX, OneSpineObj.cachedTransform.localPosition.y, 0f));
                iTween.MoveTo(OneSpineObj.cachedGameObject, Param2);

                FocusSpineGrid = OneSpineGrid;
                FocusSpineList = OneSpineList;
                FocusNullBtn = OneSpineNullBtn;
            }
        }
        else //Right -> Left
        {
            //현재 팀 타입 읽어오기
            ENUM_TEAM_TYPE CurTypy = MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType;
            switch (CurTypy)
            {
                case ENUM_TEAM_TYPE.PVE_1: CurTypy = ENUM_TEAM_TYPE.PVE_2; break;
                case ENUM_TEAM_TYPE.PVE_2: CurTypy = ENUM_TEAM_TYPE.PVE_3; break;
                case ENUM_TEAM_TYPE.PVE_3: return;
            }

            //팀 타입 변경
            MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = CurTypy;

            

            // Mirror of the left case: the incoming page is placed one width to the right and the
            // outgoing page slides to -width plus the gap.
            if (FocusSpineGrid == OneSpineGrid)
            {
                TwoSpineObj.cachedTransform.localPosition = new Vector3(SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth + CreatureSpineObjGapX, TwoSpineObj.cachedTransform.localPosition.y, 0);

                Hashtable Param = new Hashtable();
                Param.Add("islocal", true);
                Param.Add("time", 0.5f);
                Param.Add("easetype", iTween.EaseType.easeOutQuart);
                Param.Add("position", new Vector3(-SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth + CreatureSpineObjGapX, OneSpineObj.cachedTransform.localPosition.y, 0f));
                Param.Add("oncompletetarget", cachedGameObject);
                Param.Add("oncomplete", "onFinishMoveEvent");
                Param.Add("oncompleteparams", OneSpineObj.cachedGameObject);
                iTween.MoveTo(OneSpineObj.cachedGameObject, Param);

                Hashtable Param2 = new Hashtable();
                Param2.Add("islocal", true);
                Param2.Add("time", 0.5f);
                Param2.Add("easetype", iTween.EaseType.easeOutQuart);
                Param2.Add("position", new Vector3(CreatureSpineObjGapX, TwoSpineObj.cachedTransform.localPosition.y, 0f));
                iTween.MoveTo(TwoSpineObj.cachedGameObject, Param2);

                FocusSpineGrid = TwoSpineGrid;
                FocusSpineList = TwoSpineList;
                FocusNullBtn = TwoSpineNullBtn;
            }
            else
            {
                OneSpineObj.cachedTransform.localPosition = new Vector3(SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth + CreatureSpineObjGapX, OneSpineObj.cachedTransform.localPosition.y, 0);

                Hashtable Param = new Hashtable();
                Param.Add("islocal", true);
                Param.Add("time", 0.5f);
                Param.Add("easetype", iTween.EaseType.easeOutQuart);
                Param.Add("position", new Vector3(-SingleInstance<PopupManager>.Instance.DefineMaxScreenWidth + CreatureSpineObjGapX, TwoSpineObj.cachedTransform.localPosition.y, 0f));
                Param.Add("oncompletetarget", cachedGameObject);
                Param.Add("oncomplete", "onFinishMoveEvent");
                Param.Add("oncompleteparams", TwoSpineObj.cachedGameObject);
                iTween.MoveTo(TwoSpineObj.cachedGameObject, Param);

                Hashtable Param2 = new Hashtable();
                Param2.Add("islocal", true);
                Param2.Add("time", 0.5f);
                Param2.Add("easetype", iTween.EaseType.easeOutQuart);
                Param2.Add("position", new Vector3(CreatureSpineObjGapX, OneSpineObj.cachedTransform.localPosition.y, 0f));
                iTween.MoveTo(OneSpineObj.cachedGameObject, Param2);

                FocusSpineGrid = OneSpineGrid;
                FocusSpineList = OneSpineList;
                FocusNullBtn = OneSpineNullBtn;
            }
        }

        //해당팀의 캐릭터를 구한다.
        List<Creature> BagList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType);

        //팀 정보를 갱신.
        for (int i = 0; i < FocusSpineList.Count; i++)
        {
            // Cells beyond the team size are hidden; with three cells and two creatures, the third
            // cell is hidden.
            if (BagList.Count > i)
            {
                FocusSpineList[i].cachedGameObject.SetActive(true);
                FocusSpineList[i].UserCreature = BagList[i];
                FocusSpineList[i].CreatureView = CreatureSpineInfo.ENUM_CREATURE_VIEW.RIGHT;
                FocusSpineList[i].setCreatureWin();
            }
            else
            {
                FocusSpineList[i].cachedGameObject.SetActive(false);
            }
        }

        // The empty-team button shows only when the team has no creatures.
        FocusNullBtn.cachedGameObject.SetActive((BagList.Count == 0));
        FocusSpineGrid.Reposition();

        // Blocks input for the slide; onFinishMoveEvent hides the block when the outgoing tween
        // completes.
        PopupInstance<Popup_Prevent>.Show();

        // 여자 거인 추가에 따른 변경.
        GlobalNavigation.NaviObj.UpdateUserStatus();
    }

    /// <summary>
    /// Fills the focused page from the current team: the player's selected PVE team for USER, or,
    /// for FRIEND, every visited creature with a PVE_1 position above 0.
    /// </summary>
    protected override void updatePopup()
    {
        base.updatePopup();

        List<Creature> SelectCharacterList = null;

        switch (Type)
        {
            case ENUM_LOBBY_CREATURE_TYPE.USER:
                SelectCharacterList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType);
                GiantMiniSpine.UserGiant = MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant;
                break;

            case ENUM_LOBBY_CREATURE_TYPE.FRIEND:

                SelectCharacterList = MonoSingleInstance<AccountManager>.Instance.VisitPlayer.Bag.CreatureList.FindAll((Creature character) =>
                {
                    return character.CharPos.PVE_1_Pos > 0;
                });
                GiantMiniSpine.UserGiant = MonoSingleInstance<AccountManager>.Instance.VisitPlayer.SelectedGiant;
                break;
        }

        // Both modes sort by getCreatureTeamPos for the player's selected team type; for example,
        // positions 3, 1 and 2 fill the cells with the creatures at 1, 2 and 3.
        SelectCharacterList.Sort((Creature x, Creature y) =>
        {
            return x.getCreatureTeamPos(MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType).CompareTo(y.getCreatureTeamPos(MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType));
        });

        //default는 OneSpine 이다.
        if (FocusSpineList == null)
        {
            // The first call selects page One, which matches the on-screen placement set in
            // onInit.
            FocusSpineList = OneSpineList;
            FocusSpineGrid = OneSpineGrid;
            FocusNullBtn = OneSpineNullBtn;
        }

        for (int i = 0; i < FocusSpineList.Count; i++)
        {
            if (SelectCharacterList.Count > i)
            {
                bool isUpdate = false;
                // In USER mode, a cell whose creature changes releases the old creature's spine
                // from permanent loading and, after assignment, marks the new creature's spine
                // permanent; FRIEND cells skip both steps.
                if (Type == ENUM_LOBBY_CREATURE_TYPE.USER && FocusSpineList[i].UserCreature != SelectCharacterList[i])
                {
                    isUpdate = true;

                    if (FocusSpineList[i].UserCreature != null)
                    {
                        string beforeSpine = SingleInstance<SpineManager>.Instance.getSpinePath(FocusSpineList[i].UserCreature);
                        SingleInstance<SpineManager>.Instance.UpdateSpinePermanent(beforeSpine, false);
                    }
                }

                FocusSpineList[i].cachedGameObject.SetActive(true);
                FocusSpineList[i].UserCreature = SelectCharacterList[i];
                FocusSpineList[i].CreatureView = CreatureSpineInfo.ENUM_CREATURE_VIEW.RIGHT;
                FocusSpineList[i].setCreatureWin();

                if (isUpdate && SelectCharacterList[i] != null)
                {
                    string afterSpine = SingleInstance<SpineManager>.Instance.getSpinePath(SelectCharacterList[i]);
                    SingleInstance<SpineManager>.Instance.UpdateSpinePermanent(afterSpine, true);
                }
            }
            else
            {
                FocusSpineList[i].cachedGameObject.SetActive(false);
            }
        }

        // The page buttons are refreshed on every fill so they match the selected team.
        UpdatePageBtn();
        FocusNullBtn.cachedGameObject.SetActive((SelectCharacterList.Count == 0));
        FocusSpineGrid.Reposition();
    }

    /// <summary>
    /// iTween calls this by name when the outgoing page's tween completes; it hides that page,
    /// refreshes the page buttons and removes the input block shown in onClickPage.
    /// </summary>
    void onFinishMoveEvent(GameObject GridObj)
    {
        GridObj.SetActive(false);
        UpdatePageBtn();

        PopupInstance<Popup_Prevent>.Hide();
    }

    void UpdatePageBtn()
    {
        // Hides the left button on the first team and the right button on the last, so only moves
        // that exist are offered.
        if (Type == ENUM_LOBBY_CREATURE_TYPE.USER)
        {
            switch (MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType)
            {
                case ENUM_TEAM_TYPE.PVE_1: RightPageBtn.cachedGameObject.SetActive(true); LeftPageBtn.cachedGameObject.SetActive(false); break;
                case ENUM_TEAM_TYPE.PVE_2: LeftPageBtn.cachedGameObject.SetActive(true); RightPageBtn.cachedGameObject.SetActive(true); break;
                case ENUM_TEAM_TYPE.PVE_3: LeftPageBtn.cachedGameObject.SetActive(true); RightPageBtn.cachedGameObject.SetActive(false); break;
            }
        }
    }

    void onClickSquad()
    {
        // Opened from either page's empty-team button.
        PopupInstance<Popup_Squad>.Show();
    }

    /// <summary>
    /// Re-evaluates the overlay every 5 seconds from local time: it fades out from 05:00 to 08:00,
    /// fades in from 17:00 to 19:00, stays full from 19:00 to 05:00, and is hidden otherwise.
    /// </summary>
    IEnumerator AlphaRoutine()
    {
        while (true)
        {
            System.DateTime Now = System.DateTime.Now.ToLocalTime();

            if (Now.Hour >= 5 && Now.Hour < 8)
            {
                LobbyNightBg.cachedGameObject.SetActive(true);
                // 18000 seconds is 05:00 and 10800 seconds is three hours, so alpha falls from 1
                // toward 0; at 06:30, 23400 seconds gives 1 - 5400/10800 = 0.5.
                LobbyNightBg.alpha = 1.0f - (float)(Now.TimeOfDay.TotalSeconds-18000) / 10800;
            }
            else if (Now.Hour >= 17 && Now.Hour < 19)
            {
                LobbyNightBg.cachedGameObject.SetActive(true);
                // 61200 seconds is 17:00 and 7200 seconds is two hours, so alpha rises from 0
                // toward 1; at 18:00, 64800 seconds gives 3600/7200 = 0.5.
                LobbyNightBg.alpha = (float)(Now.TimeOfDay.TotalSeconds - 61200) / 7200;
            }
            else if ((Now.Hour >= 19 && Now.Hour <= 24) || (Now.Hour >= 0 && Now.Hour < 5))
            {
                LobbyNightBg.cachedGameObject.SetActive(true);
                LobbyNightBg.alpha = 1.0f;
            }
            else
            {
                LobbyNightBg.cachedGameObject.SetActive(false);
            }

            yield return new WaitForSeconds(5f);
        }
    }

    void onClickAchieve()
    {
    }


    #endregion
}
