/*
 * Chat popup for a socket chat service, with channel and guild tabs. onInit wires the tabs, toggle
 * buttons and close button through NGUI EventDelegates. Each UIUpdate activates the chat manager,
 * refreshes the toggle sprites, selects a tab and registers this popup with the manager. It then
 * either connects or, if already connected, announces any guild change and rebuilds the list.
 * Messages live in the manager's AllChatDic under the current tab type, and the scroll view reads
 * them through getChatCount and setChatCell. Visibility mode fades panel and background alpha with
 * unscaled-time coroutines.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_Chat : Popup_UpDownAnimation<Popup_Chat>
{
    /// <summary>
    /// The static constructor sets this popup type's options and prefab path before first use.
    /// </summary>
    static Popup_Chat()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Chat/Popup_Chat";
    }

    private UIButton _FirstSelectTab = null;

    [HideInInspector]
    public UIButton FirstSelectTab
    {
        get
        {
            return _FirstSelectTab;
        }
        // Assigning a non-null tab selects it at once; assigning null only clears it, as
        // onClickExit does.
        set
        {
            _FirstSelectTab = value;
            if (FirstSelectTab != null)
            {
                onClickTab(FirstSelectTab);
            }
        }
    }

    /// <summary>
    /// Resting background alpha while chat is visible; background fades return to this value.
    /// </summary>
    const float BgInitAlphs = 0.78f;

    [SerializeField]
    UILabel ChatVisibilityLabel;

    [SerializeField]
    UISprite ChatVisibilitySprite;

    [SerializeField]
    UISprite ChatNotiSprite;

    [SerializeField]
    UISprite ChatSystemSprite;

    [SerializeField]
    UILabel ChannelLabel;

    public UIButton ChanelTab;
    public UIButton GuildTab;


    [SerializeField]
    UIButton ChannelButton;

    [SerializeField]
    UIInput InputText;
    BoxCollider _inputTextCol;
    public BoxCollider InputTextCol
    {
        get
        {
            // The collider is fetched from the input on first access and then cached.
            if (_inputTextCol == null)
            {
                _inputTextCol = InputText.GetComponent<BoxCollider>();
            }
            return _inputTextCol;
        }
    }

    [SerializeField]
    UltimateScroll ChatScroll;
    List<Cell_Chat> ChannelChatList;

    [SerializeField]
    UIPanel PopupPanel;
    [SerializeField]
    UISprite BgSprite;

    [SerializeField]
    UIButton VisibilityButton;

    [SerializeField]
    UIButton NotiButton;
    [SerializeField]
    UIButton SystemButton;
    [SerializeField]
    UIButton MyNotiButton;

    [SerializeField]
    UILabel GuildNullLabel;

    TabList Tabs;

    // PC버전에서 X버튼 누를 시 팝업닫기
    [SerializeField]
    UIButton CloseBtn;
    #region 처음 시작시

    protected override void onInit()
    {
        base.onInit();
        BgSprite.alpha = BgInitAlphs;

        // 기본 초기화
        ChannelChatList = new List<Cell_Chat>();

        // Tab order matters: index 0 is the channel tab and index 1 the guild tab, and onClickTab,
        // UpdateGuildNullLabel and InputEnter all rely on it.
        Tabs = new TabList();
        Tabs.AddTab(ChanelTab);
        Tabs.AddTab(GuildTab);

        // The guild tab starts hidden.
        GuildTab.cachedGameObject.SetActive(false);

        // 외부 이벤트 등록
        EventDelegate tEventDelegate;
        tEventDelegate = new EventDelegate();
        tEventDelegate.Set(this, "onClickTab");
        // Each delegate binds its handler by method name and passes the clicked button as the
        // single argument, so one handler serves several buttons.
        tEventDelegate.parameters[0].value = ChanelTab;
        ChanelTab.onClick.Add(tEventDelegate);

        tEventDelegate = new EventDelegate();
        tEventDelegate.Set(this, "onClickTab");
        tEventDelegate.parameters[0].value = GuildTab;
        GuildTab.onClick.Add(tEventDelegate);



        tEventDelegate = new EventDelegate();
        tEventDelegate.Set(this, "OnClickButton");
        tEventDelegate.parameters[0].value = ChannelButton;
        ChannelButton.onClick.Add(tEventDelegate);

        tEventDelegate = new EventDelegate();
        tEventDelegate.Set(this, "OnClickButton");
        tEventDelegate.parameters[0].value = VisibilityButton;
        VisibilityButton.onClick.Add(tEventDelegate);

        tEventDelegate = new EventDelegate();
        tEventDelegate.Set(this, "OnClickButton");
        tEventDelegate.parameters[0].value = NotiButton;
        NotiButton.onClick.Add(tEventDelegate);

        tEventDelegate = new EventDelegate();
        tEventDelegate.Set(this, "OnClickButton");
        tEventDelegate.parameters[0].value = SystemButton;
        SystemButton.onClick.Add(tEventDelegate);

        tEventDelegate = new EventDelegate();
        tEventDelegate.Set(this, "OnClickButton");
        tEventDelegate.parameters[0].value = MyNotiButton;
        MyNotiButton.onClick.Add(tEventDelegate);

        // PC버전에서 X버튼 누를 시 팝업닫기
        tEventDelegate = new EventDelegate();
        tEventDelegate.Set(this, "onClickExit");
        CloseBtn.onClick.Add(tEventDelegate);

        InputText.defaultText = string.Empty;
        InputText.activeTextColor = new Color(0.48f, 0.48f, 0.48f);
        // Submitting the input, such as pressing Enter, calls InputEnter.
        EventDelegate.Set(InputText.onSubmit, InputEnter);
    }

    protected override void onStart()
    {
        base.onStart();
        IsPreventHide = true;
    }
    #endregion

    protected override void UIUpdate()
    {
        // The chat manager object is activated first because the rest of this method calls into
        // it.
        SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.cachedGameObject.SetActive(true);

        base.UIUpdate();

        SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.UpdateButtonStatusData();

        UpdateDbButton(NotiButton);
        UpdateDbButton(SystemButton);
        UpdateDbButton(MyNotiButton);

        bool isTutorialScene = true;
        if (Scene.FocusSceneName.CompareTo("PlayGameScene") == 0)
            isTutorialScene = false;

        // Selects the preset tab if one was given, otherwise the channel tab; selecting a tab sets
        // the manager's tab type and loads the list.
        if (FirstSelectTab == null)
        {
            onClickTab(ChanelTab);
        }
        else
        {
            onClickTab(FirstSelectTab);
        }

        SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.PopupChat = this;

        string strSelTab = string.Empty;
        switch (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatTabType)
        {
            case SocketIO.ChatTabType.Channel:
                strSelTab = "Tab_Chanel";
                break;
            case SocketIO.ChatTabType.Guild:
                strSelTab = "Tab_Guild";
                break;
        }

        if (string.IsNullOrEmpty(strSelTab) == false)
        {
            SetTab(strSelTab);
        }

        // When not connected, only Connect is called; the channel title and list are not refreshed
        // in this branch.
        if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsConnected == false)
        {
            SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.Connect();
        }
        else
        {
            // A pending guild change is announced with a "guild" emit carrying empty args, and the
            // flag is cleared so it is sent only once.
            if (MonoSingleInstance<AccountManager>.Instance.Player.IsGuildChange)
            {
                var args = new Dictionary<string, string>();

                SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.SetEmit("guild", args);
                MonoSingleInstance<AccountManager>.Instance.Player.IsGuildChange = false;
            }

            UpdatelChannelTitle(SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.LastChannel);
            setChatList();
        }

        // A zero duration takes the immediate branch of UpdateInvisibleMode.
        UpdateInvisibleMode(0f);
    }

    void SetTab(string strTab)
    {
    }
    void onClickTab(UIButton button)
    {
        // Tab clicks are ignored while a connection attempt is in progress.
        if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsConnectIng)
            return;

        // Tabs maps the clicked button to its index; any index other than 0 or 1 leaves the tab
        // type unchanged.
        int iTabIndex = Tabs.onClickEvent(button);

        switch (iTabIndex)
        {
            case 0:
                SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatTabType = SocketIO.ChatTabType.Channel;
                break;
            case 1:
                SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatTabType = SocketIO.ChatTabType.Guild;
                break;
        }

        UpdateGuildNullLabel();

        setChatList();
    }

    public void UpdateGuildNullLabel()
    {
        bool bEnable = false;
        // The notice shows only on the guild tab, and only when Player.IsGuildDrop() is true.
        if (Tabs.SelectedIndex == 1)
        {
            bEnable = MonoSingleInstance<AccountManager>.Instance.Player.IsGuildDrop();
        }

        GuildNullLabel.cachedGameObject.SetActive(bEnable);
    }

    protected override void onClickExit()
    {
        base.onClickExit();

        // Clearing the preset makes the next open default to the channel tab.
        FirstSelectTab = null;
    }

    #region 인풋

    public void InputEnter()
    {
        string sendMsg = InputText.label.text;

        // The input is cleared before the flood check, so a blocked message is discarded rather
        // than kept for a retry.
        InputText.label.text = string.Empty;
        InputText.Set(string.Empty);

        // While the block flag is set, sends are refused until 300 s of real time have passed
        // since ChatFastTextStartTime; then the flag clears and the clock restarts. Example: with
        // the clock at 1000 s, a send at 1200 s is dropped and one at 1301 s goes through.
        if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatFastPreventStatus)
        {
            // 광고채팅
            if ((Time.realtimeSinceStartup - SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatFastTextStartTime) > 300)
            {
                SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatFastPreventStatus = false;
                SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatFastTextStartTime = Time.realtimeSinceStartup;
            }
            else
            {
                return;
            }
        }


        if (string.IsNullOrEmpty(sendMsg) == false)
        {
            if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsConnected)
            {
                // The first Substring removes the literal's first character and the second removes
                // its last, so a 7-character literal becomes 5 characters. A result shorter than 2
                // characters makes Substring throw.
                string literalMsg = SocketIO.ChatManager.ToLiteral(sendMsg);
                literalMsg = literalMsg.Substring(1, literalMsg.Length - 1);
                literalMsg = literalMsg.Substring(0, literalMsg.Length - 1);

                var args = new Dictionary<string, string>();

                // The channel tab emits "msg" and the guild tab emits "guild_msg", both with the
                // text under "msg". Any other index sends nothing but still restarts the timer
                // below.
                switch (Tabs.SelectedIndex)
                {
                    case 0:
                        args["msg"] = literalMsg;
                        SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.SetEmit("msg", args);
                        break;
                    case 1:
                        args["msg"] = literalMsg;
                        SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.SetEmit("guild_msg", args);
                        break;
                }
                // Each send restarts the timer that the flood check measures from.
                SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatFastTextStartTime = Time.realtimeSinceStartup;
            }
        }
    }

    public void InputChange()
    {

    }
    #endregion

    #region 버튼 클릭 이벤트
    void OnClickButton(UIButton targetButton)
    {
        // All button clicks are ignored while a connection attempt is in progress.
        if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsConnectIng)
            return;

        if (targetButton == ChannelButton)
        {
            PopupInstance<Popup_ChannelChange>.Show();
        }
        else if (targetButton == VisibilityButton)
        {
            // Flips see-through mode and animates the change over 0.3 s.
            SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsInvisibleMove = !SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsInvisibleMove;

            UpdateInvisibleMode(0.3f);
        }
        else if (targetButton == NotiButton)
        {
            // Each toggle flips its flag on the chat manager, then redraws only that button's
            // sprite.
            if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatNotiDBStatus)
            {
                SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatNotiDBStatus = false;
            }
            else
            {
                SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatNotiDBStatus = true;
            }

            UpdateDbButton(NotiButton);
        }
        else if (targetButton == SystemButton)
        {
            if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatSystemDBStatus)
            {
                SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatSystemDBStatus = false;
            }
            else
            {
                SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatSystemDBStatus = true;
            }

            UpdateDbButton(SystemButton);
        }
        else if (targetButton == MyNotiButton)
        {
            // The personal-notice toggle goes through the server; its sprite updates in the
            // response handler.
            ChagenNoti();
        }
    }

    /// <summary>
    /// Picks the on or off sprite for one of three toggle buttons from the current state; any other
    /// button does nothing.
    /// </summary>
    void UpdateDbButton(UIButton targetButton)
    {
        if (targetButton == NotiButton)
        {
            if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatNotiDBStatus)
            {
                NotiButton.normalSprite = "pre_msg_on";
            }
            else
            {
                NotiButton.normalSprite = "pre_msg_off";
            }
        }
        else if (targetButton == SystemButton)
        {
            if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatSystemDBStatus)
            {
                SystemButton.normalSprite = "system_msg_on";
            }
            else
            {
                SystemButton.normalSprite = "system_msg_off";
            }
        }
        else if (targetButton == MyNotiButton)
        {
            MyNotiButton.normalSprite = MonoSingleInstance<AccountManager>.Instance.Player.Chat.IsNoti == false ? "system_me_msg_off" : "system_me_msg_on";
        }
    }
    #endregion

    /// <summary>
    /// Panel alpha while in see-through mode.
    /// </summary>
    const float PopupAlphs = 0.7f;

    void UpdateInvisibleMode(float duration = 0.3f)
    {
        string strText = string.Empty;
        if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsInvisibleMove == false)
        {
            strText = SingleInstance<StringManager>.Instance.getString("ChatVisibility");
            ChatVisibilitySprite.spriteName = "icon_transpa_on";
        }
        else
        {
            strText = SingleInstance<StringManager>.Instance.getString("ChatInVisibility");
            ChatVisibilitySprite.spriteName = "icon_transpa_normal";
        }
        ChatVisibilityLabel.text = strText;

        // Durations of 0.1 s or less skip the panel fade. See-through mode sets the panel to 0.7
        // and the background to 0 at once. Normal mode sets the panel to 1 and fades the
        // background from 0 to 0.78 over 0.5 s. Longer durations fade both over the given time.
        if (duration <= 0.1f)
        {
            if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsInvisibleMove)
            {
                PopupPanel.alpha = PopupAlphs;
                BgSprite.alpha = 0.0f;
            }
            else
            {
                PopupPanel.alpha = 1.0f;
                BgSprite.alpha = 0.0f;

                // Stopping first keeps two fades of the same sprite from running at once.
                StopCoroutine("toAlphsBgRator");
                StartCoroutine("toAlphsBgRator", 0.5f);
            }
        }
        else
        {
            StopCoroutine("toAlphsBgRator");
            StartCoroutine("toAlphsBgRator", duration);

            StopCoroutine("toAlphsRator");
            StartCoroutine("toAlphsRator", duration);
        }
    }

    System.Collections.IEnumerator toAlphsRator(float duration)
    {
        // The fade starts from the current alpha, so an interrupted fade carries on from where it
        // stopped. The timer is clamped so the last frame lands exactly on the target; with
        // duration 0.3, a timer of 0.15 gives the halfway value.
        float startValue = PopupPanel.alpha;
        float endValue = 0f;
        if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsInvisibleMove)
        {
            endValue = PopupAlphs;
        }
        else
        {
            endValue = 1.0f;
        }

        float timer = 0;
        while (true)
        {
            // Unscaled time keeps the fade running even when timeScale is 0.
            timer += Time.unscaledDeltaTime;

            bool isFinish = false;
            if (timer >= duration)
            {
                timer = duration;
                isFinish = true;
            }

            float t = timer / duration;
            PopupPanel.alpha = Mathf.Lerp(startValue, endValue, t);

            if (isFinish)
                break;

            yield return null;
        }
    }

    System.Collections.IEnumerator toAlphsBgRator(float duration)
    {
        float startValue = BgSprite.alpha;
        float endValue = 0f;
        // The background target is 0 in see-through mode, otherwise the resting 0.78.
        if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.IsInvisibleMove)
        {
            endValue = 0f;
        }
        else
        {
            endValue = BgInitAlphs;
        }

        float timer = 0;
        while (true)
        {
            timer += Time.unscaledDeltaTime;

            bool isFinish = false;
            if (timer >= duration)
            {
                timer = duration;
                isFinish = true;
            }

            float t = timer / duration;
            BgSprite.alpha = Mathf.Lerp(startValue, endValue, t);

            if (isFinish)
                break;

            yield return null;
        }
    }

    System.Collections.IEnumerator toAlphaFinishRator(float duration)
    {
        // Fades the background to 0 from its current alpha; onExitMoveEvent starts it when the
        // popup exits.
        float startValue = BgSprite.alpha;
        float endValue = 0f;

        float timer = 0;
        while (true)
        {
            timer += Time.unscaledDeltaTime;

            bool isFinish = false;
            if (timer >= duration)
            {
                timer = duration;
                isFinish = true;
            }

            float t = timer / duration;
            BgSprite.alpha = Mathf.Lerp(startValue, endValue, t);

            if (isFinish)
                break;

            yield return null;
        }
    }

    #region 스크롤뷰 함수들
    int getChatCount()
    {
        // Message count for the current tab; indexing throws KeyNotFoundException if AllChatDic
        // has no entry for that tab type.
        return SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.AllChatDic[SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatTabType].Count;
    }

    void setChatCell(int CellIndex, int index)
    {
        // CellIndex picks a pooled cell and index picks the message it shows; the scroll supplies
        // both.
        ChannelChatList[CellIndex].TargetChat = SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.AllChatDic[SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatTabType][index];
    }
    #endregion

    #region 채팅방 체팅 박스
    public void setChatList(bool IsReposition = true)
    {
        // The cell pool is built once, on first use; later calls only re-sort and refresh.
        if (ChatScroll.IsInit == false)
        {
            GameObject tPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Chat/Cell_Chat") as GameObject;
            ChannelChatList = ChatScroll.setUltimateScroll<Cell_Chat>(tPrefab, getChatCount, setChatCell);
            for (int i = 0; i < ChannelChatList.Count; ++i)
            {
                Cell_Chat mCell_Chat = ChannelChatList[i];
            }
        }

        // Sorts the shared list in place by descending ChetNo, highest first.
        SortChat();

        ChatScroll.CallNotiAllCell();

        // With fewer than 10 messages the view resets to its normal start; otherwise it resets to
        // the reversed end.
        if (SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.AllChatDic[SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatTabType].Count < 10)
        {
            ChatScroll.ScrollView.ResetPosition();
        }
        else
        {
            ChatScroll.ScrollView.ResetPositionReverse();
        }
    }

    void SortChat()
    {
        SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.AllChatDic[SocketIO.SocketMonoInstance<SocketIO.ChatManager>.Instance.ChatTabType].Sort((x, y) => { return y.ChetNo.CompareTo(x.ChetNo); });
    }
    #endregion

    #region 방 타이틀 설정
    public void UpdatelChannelTitle(string strChannel)
    {
        // StrBuilder2 is shared; its getter empties it, so the title holds only this text.
        ChannelLabel.text = CommonNew.StrBuilder2.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("ChatChannel"), strChannel).ToString();
    }
    #endregion

    protected virtual void onExitMoveEvent()
    {
        base.onExitMoveEvent();

        StopCoroutine("toAlphaFinishRator");
        // Exiting fades the background out over 0.3 s.
        StartCoroutine("toAlphaFinishRator", 0.3f);
    }

    public void ChagenNoti()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        // Sends the inverse of the current notice flag: "1" when it is off now and "0" when it is
        // on.
        param.Add("is_noti", (MonoSingleInstance<AccountManager>.Instance.Player.Chat.IsNoti == false) ? "1" : "0");

        SingleInstance<NetworkManager>.Instance.requestApi("game_chat/chat_change_noti_status.php", param, ResponseChangeNoti, Popup_Loading.LoadingType.Basic);
    }

    private void ResponseChangeNoti(SimpleJSON.JSONNode data)
    {
        // Only the sprite is redrawn, from Player.Chat.IsNoti; the response data is not read here.
        UpdateDbButton(MyNotiButton);
    }
}
