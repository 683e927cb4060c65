/*
 * The stage selection popup for one dungeon. It shows the difficulty tabs, a scrolling stage list,
 * and the selected stage's monsters, clear progress, bonus and rewards. Assigning UserDungeon
 * picks a stage for the selected level and refreshes the list. Assigning UserStage refreshes every
 * stage panel and records the stage as the player's last selection. The opening sequence runs in
 * order: UIUpdate resets the tweens and shows the touch-blocking popup. StartMoveEvent plays the
 * tweens. The list tween's finish slides the reward panel in. When that slide completes, scenario
 * and tutorial checks run and the blocker is hidden. Reward buttons open the quest popup or
 * request the area all-star reward from the server.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_StageInfo : PopupInstance<Popup_StageInfo>
{
    /// <summary>
    /// A recycling list. Its pooled cells are filled through getStageListCount and
    /// setStageListCell.
    /// </summary>
    UltimateScroll StageListScroll = null;

    public GameObject StageNameObj = null;
    public System.Action ExitAnimationCallback = null;
    
    public UILabel StageNameLabel = null;
    public UILabel StageAreaLabel = null;
    public UILabel BossNameLabel = null;
    public UIWidget RewardInfoContainer = null;
    public UISprite IllustSprite = null;
    public UISprite GetIconSpriteCreature = null;
    public UISprite GetIconSpriteItem = null;
    public UIWidget GetConditionSprite = null;
    public GameObject StageInfoBg = null;
    public UISprite StageListBg = null;
    public UISprite StageLevelLine = null;
    
    TweenPosition StageBgTween = null;
    TweenPosition StageListBgTween = null;

    public UIButton StageInBtn = null;

    public UISprite StageBonusBg = null;
    public UISprite StageBonusIcon = null;
    public UILabel StageBonusLabel = null;
    
    public UISprite StageClearRewardBg = null;
    Cell_StageClearReward ClearReward = null;
    public UILabel ClearCountLabel = null;
    public UISprite ClearGaugeSprite = null;
    
    public UIGrid StageLevelTabGrid = null;
    /// <summary>
    /// One tab per difficulty level. The tab index is the level number used by onClickLevelTab.
    /// </summary>
    TabList StageLevelTabs = null;

    public UIGrid StageMonsterGrid = null;
    public UIGrid StageMinionGrid = null;
    public Cell_StageMonster BossMonsterCell = null;
    /// <summary>
    /// Taken from the grid's children in onInit. Cells beyond a stage's monster count are hidden.
    /// </summary>
    Cell_StageMonster[] MonsterCells = null;
    Cell_StageMonster[] MinionCells = null;
    
    public GameObject GetConditionObj = null;
    public UILabel GetConditionActLabel = null;
    public UILabel GetLabel = null;
    [SerializeField]
    private UIWidget GetDifficultInfoObj = null;
    [SerializeField]
    private UILabel GetDifficultActLabel = null;
    [SerializeField]
    private UIButton getRewardButton1 = null;
    [SerializeField]
    private UIButton getRewardButton2 = null;
    [SerializeField]
    private UIWidget DifficultRewardItemContainer = null;
    [SerializeField]
    private UISprite DifficultRewardItemIcon = null;
    [SerializeField]
    private UILabel DifficultRewardItemLabel = null;

    public UISprite BgSprite = null;

    List<Cell_StageInfo> StageInfoCellList = null;
    /// <summary>
    /// Indexed by difficulty level, in the same order as the tabs in StageLevelTabs.
    /// </summary>
    List<Cell_StageLevel> StageLevelList = null;

    static Popup_StageInfo()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_StageInfo/Popup_StageInfo";
    }

    /// <summary>
    /// Stored on the player, so the last selected stage carries over between openings of this
    /// popup.
    /// </summary>
    Stage SelectedLastStage
    {
        get { return MonoSingleInstance<AccountManager>.Instance.Player.SelectedLastStage; }
    }

    Dungeon _UserDungeon = null;
    public Dungeon UserDungeon
    {
        get { return _UserDungeon; }
        set
        {
            _UserDungeon = value;
            if (UserDungeon != null)
            {
                StageLevelLine.spriteName = CommonNew.StrBuilder.AppendFormat("scale_line_0{0}", UserDungeon.SelectLevel + 1).ToString();

                // The stored stage is reused only when it exists, the level was not changed, and
                // it belongs to this dungeon. Otherwise a stage is picked from the player's stage
                // data for the dungeon.
                if (SelectedLastStage == null || UserDungeon.IsLevelChange || SelectedLastStage.MainNo != UserDungeon.DungeonNo)
                {
                    Dictionary<int, List<int>> NowStageData = MonoSingleInstance<AccountManager>.Instance.Player.StageData;
                    if (NowStageData.ContainsKey(UserDungeon.DungeonNo) == true)
                    {
                        List<int> StageInfo = NowStageData[UserDungeon.DungeonNo];
                        // Entry value [1] is compared as a level, and value [0] is used as a
                        // 1-based stage number. Example with entry [4,1]: SelectLevel 1 picks
                        // StageList[3], 2 picks StageList[0], and 0 picks the last stage.
                        if (UserDungeon.SelectLevel > StageInfo[1])
                        {
                            UserStage = UserDungeon.StageList[0];
                        }
                        else if (UserDungeon.SelectLevel == StageInfo[1])
                        {
                            UserStage = UserDungeon.StageList[StageInfo[0] - 1];
                        }
                        else
                        {
                            UserStage = UserDungeon.StageList[UserDungeon.StageList.Count - 1];
                        }
                    }
                    else
                    { 
                        UserStage = UserDungeon.StageList[0];
                    }
                }
                else
                {
                    UserStage = SelectedLastStage;
                }
                
                // Relies on StageLevelList holding one cell per level index, 0 to StageMaxLevel.
                for (int i = 0; i < StageLevelList.Count; ++i)
                {
                    StageLevelList[i].IsOpen = Stage.IsStageLevelOpen(UserDungeon.DungeonNo, i);
                }

                // UserStage has already been set, which updated SelectedLastStage. The reposition
                // in setStageList therefore scrolls to the stage just chosen.
                setStageList(true);
            }
        }
    }

    Stage _UserStage = null;
    public Stage UserStage
    {
        get { return _UserStage; }
        set
        {
            _UserStage = value;
            if (UserStage != null)
            {
                // Runs first, and reads _UserStage's quest for the difficulty reward button and
                // icon.
                refreshClearRewardState();

                // The background atlas name is built from the stage's map value, and the atlas is
                // loaded from an asset bundle.
                string StrBgAtlasName = CommonNew.StrBuilder.AppendFormat("UI_StageEnter_{0}_Bg_Atlas",UserStage.StageMap).ToString();
                BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(StrBgAtlasName, StrBgAtlasName);

                MonoSingleInstance<AccountManager>.Instance.Player.SelectedLastStage = UserStage;

                BossMonsterCell.UserCreature = UserStage.Boss;
                BossNameLabel.text = UserStage.Boss.ObjectName;
                for (int i = 0; i < MonsterCells.Length; ++i)
                {
                    if (UserStage.NormalList.Count > i)
                    {
                        MonsterCells[i].cachedGameObject.SetActive(true);
                        MonsterCells[i].UserCreature = UserStage.NormalList[i];
                    }
                    else
                    {
                        MonsterCells[i].cachedGameObject.SetActive(false);
                    }
                }
                for (int i = 0; i < MinionCells.Length; ++i)
                {
                    if (UserStage.MinionList.Count > i)
                    {
                        MinionCells[i].cachedGameObject.SetActive(true);
                        MinionCells[i].UserCreature = UserStage.MinionList[i];
                    }
                    else
                    {
                        MinionCells[i].cachedGameObject.SetActive(false);
                    }
                }

                int ClearCount = 0;
                // The history count is clamped to the required count. Example: 7 clears with 5
                // needed shows 5/5, a full gauge, and the clear marker.
                if (UserStage.History != null) ClearCount = Mathf.Min(UserStage.History.StageClearCount, UserStage.StageClearCount);
                ClearCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}: {1}/{2}", SingleInstance<StringManager>.Instance.getString("StageInfoClearCount"), ClearCount, UserStage.StageClearCount).ToString();
                ClearGaugeSprite.fillAmount = (float)ClearCount / (float)UserStage.StageClearCount;
                ClearReward.UserObj = UserStage.StageClearReward;
                ClearReward.IsClear = (ClearCount == UserStage.StageClearCount);

                // Only stages of type IN can be entered. onClickStageIn repeats this check.
                StageInBtn.isEnabled = (UserStage.StageType == Stage.ENUM_STAGE_TYPE.IN);

                StageNameLabel.text = UserStage.StageName;
                StageAreaLabel.text = CommonNew.StrBuilder.AppendFormat("Act. {0}-{1}", UserStage.MainNo, UserStage.StageNo).ToString();
                NGUIManager.WidgetsSort(StageNameObj, 10f, UIWidget.Pivot.Right);

                // The bonus badge shows only when the stage has a bonus type and is of type IN.
                // Every other case hides it.
                if (UserStage.BonusType != Stage.ENUM_STAGE_BONUS_TYPE.NONE)
                {
                    if (UserStage.StageType == Stage.ENUM_STAGE_TYPE.IN)
                    {
                        StageBonusBg.cachedGameObject.SetActive(true);
                        StageBonusIcon.spriteName = Stage.BonusTypeString(UserStage.BonusType);
                        StageBonusLabel.text = Stage.BonusTypeText(UserStage.BonusType);
                        SingleInstance<GameManager>.Instance.setSpriteOriginSize(StageBonusIcon);
                    }
                    else
                    {
                        StageBonusBg.cachedGameObject.SetActive(false);
                    }
                }
                else
                { 
                    StageBonusBg.cachedGameObject.SetActive(false);
                }

                // Re-adds the navigation bar title and the gold, cash and stamina displays each
                // time a stage is set.
                popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Adventure"),
                    GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
                    Item.ENUM_ITEM_BUY_TYPE.GOLD,
                    Item.ENUM_ITEM_BUY_TYPE.CASH,
                    Item.ENUM_ITEM_BUY_TYPE.STAMINA);
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();

        // Builds the level tabs, finds the monster cells, adds the clear reward cell and wires
        // every button once. The setters above need these lists and cells to exist.
        StageLevelTabs = new TabList();
        StageLevelList = new List<Cell_StageLevel>();
        StageBgTween = StageInfoBg.GetComponent<TweenPosition>();
        StageListBgTween = StageListBg.GetComponent<TweenPosition>();
        StageListScroll = StageListBg.GetComponentInChildren<UltimateScroll>();

        GameObject StageLevelCell = Resources.Load("Prefabs/UI/Popup/Popup_StageEnter/Cell_StageLevel") as GameObject;
        GameObject LevelTabObj = StageLevelTabGrid.cachedGameObject;
        // Makes StageMaxLevel + 1 tabs, so levels 0 to StageMaxLevel each get one.
        for (int i = 0; i < Dungeon.StageMaxLevel + 1; ++i)
        {
            GameObject LevelTabCell = NGUITools.AddChild(LevelTabObj, StageLevelCell);
            Cell_StageLevel Level_Script = LevelTabCell.GetComponent<Cell_StageLevel>();

            EventDelegate LevelEvent = new EventDelegate();
            LevelEvent.Set(this, "onClickLevelTab");
            // The tab's own button is passed as the handler's argument, so onClickLevelTab can
            // find its index through StageLevelTabs.
            LevelEvent.parameters[0].value = Level_Script.StageTabButton;
            Level_Script.StageTabButton.onClick.Add(LevelEvent);

            StageLevelTabs.AddTab(Level_Script.StageTabButton);
            Level_Script.StageLevel = i;

            StageLevelList.Add(Level_Script);
        }
        StageLevelTabGrid.Reposition();

        MonsterCells = StageMonsterGrid.GetComponentsInChildren<Cell_StageMonster>();
        MinionCells = StageMinionGrid.GetComponentsInChildren<Cell_StageMonster>();

        GameObject ClearRewardObj = Resources.Load("Prefabs/UI/Popup/Popup_StageInfo/Cell_StageClearReward") as GameObject;
        ClearReward = NGUITools.AddChild(StageClearRewardBg.cachedGameObject, ClearRewardObj).GetComponent<Cell_StageClearReward>();
        ClearReward.cachedTransform.localPosition = new Vector3(196f, 0f, 0f);
        ClearReward.setItemInfo(true);
        ClearReward.ButtonActive(true);


        EventDelegate StageInEvent = new EventDelegate();
        StageInEvent.Set(this, "onClickStageIn");
        StageInBtn.onClick.Add(StageInEvent);

        // Raises the grade-icon depth of every monster cell and the reward cell by 20.
        BossMonsterCell.AddGradeDepth = 20;
        for (int i = 0; i < MonsterCells.Length; ++i)
        { 
            MonsterCells[i].AddGradeDepth = 20;
        }
        for (int i = 0; i < MinionCells.Length; ++i)
        {
            MinionCells[i].AddGradeDepth = 20;
        }
        ClearReward.AddGradeDepth = 20;

        // Starts the chain that slides the reward panel in and ends the opening sequence.
        StageListBgTween.SetOnFinished(onFinishMoveEvent);

        EventDelegate AllStarGetEvent = new EventDelegate(this, "onClickAllStarReward");
        getRewardButton1.onClick.Add(AllStarGetEvent);

        EventDelegate ClearGetEvent = new EventDelegate(this, "onClickGetReward");
        getRewardButton2.onClick.Add(ClearGetEvent);
    }

    protected override void onStart()
    {
        base.onStart();

    }

    protected override void updatePopup()
    {
        base.updatePopup();

        refreshClearRewardState();
    }

    public override void SceneUpdate()
    {
        base.SceneUpdate();

        setStageList(false);
        UpdateStageClearGet();
        // Self-assignment re-runs the UserStage setter so every stage panel refreshes with current
        // data.
        UserStage = UserStage;
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        // Blocks touches during the opening animation. onFinishIllustMoveEvent hides it again.
        PopupInstance<Popup_Prevent>.Show();
        // Parks the reward panel off screen. onFinishMoveEvent later slides it to x = -696.
        RewardInfoContainer.cachedTransform.localPosition = new Vector3(-1400f, 0f, 0f);

        StageBgTween.ResetToBeginning();
        StageListBgTween.ResetToBeginning();

        BgSprite.alpha = 0f;
    }

    private void UpdateStageClearGet()
    {
        // Star totals assume 3 stars per stage. Example: a level with 10 stages has a maximum of
        // 30, and the grade counts of stages with history are summed. Levels with no entry in
        // AllStageList keep their old label.
        for (int i = 0; i < StageLevelList.Count; ++i)
        {
            int MaxStarCount = 0;
            int NowStarCount = 0;
            if (UserStage.Parent.AllStageList.Count > i)
            {
                List<Stage> NowStageList = UserStage.Parent.AllStageList[i];

                MaxStarCount = NowStageList.Count * 3;
                for (int j = 0; j < NowStageList.Count; ++j)
                {
                    if (NowStageList[j].History != null)
                    {
                        NowStarCount += NowStageList[j].History.StageGradeCount;
                    }
                }

                StageLevelList[i].setStageStar(NowStarCount, MaxStarCount);
            }
        }

        SingleInstance<GameManager>.Instance.setIllustBattleImage(IllustSprite, UserStage.Parent.AllStarClearRewardCreature);

        // Once the area reward has been taken, the got icon shows and the claim button hides. The
        // button is enabled only when every stage in the dungeon has all stars.
        bool IsGetAccontArea = MonoSingleInstance<AccountManager>.Instance.Player.IsGetAreaAllClearReward(UserStage.MainNo);
        GetIconSpriteCreature.cachedGameObject.SetActive(IsGetAccontArea);
        getRewardButton1.cachedGameObject.SetActive(!IsGetAccontArea);
        setGetRewardButtonEnable(getRewardButton1, _UserStage.Parent.IsAllStar);


        GetConditionActLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("StageInfoGetConditionAct"), UserStage.MainNo).ToString();
        GetLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("StageInfoGet"), UserStage.Parent.AllStarClearRewardCreature.ObjectName).ToString();
        NGUIManager.WidgetsSort(GetConditionObj, 5f, UIWidget.Pivot.Left);

        refreshGetClearRewardInfo();
    }

    
    public void StartBgEvent(float value)
    {
        BgSprite.alpha = value;
    }

    public void StartMoveEvent()
    {
        HideUI();
        UpdateStageClearGet();
        // Selecting the current stage's level tab re-runs the UserDungeon setter, which picks the
        // stage and fills the list before the tweens play.
        onClickLevelTab(StageLevelTabs.Tabs[UserStage.StageLevel]);

        StageBgTween.Play();
        StageListBgTween.Play();
    }

    private void onFinishMoveEvent()
    {
        // Slides the reward panel in over 0.3 seconds, ignoring time scale. It then calls
        // onFinishIllustMoveEvent on this popup's object.
        iTween.MoveTo(RewardInfoContainer.cachedGameObject, iTween.Hash("looptype", iTween.LoopType.none, "islocal", true, "easetype", iTween.EaseType.easeOutCubic, "time", 0.3f, "ignoretimescale", true, "position", new Vector3(-696f, 0f, 0f), "oncomplete", "onFinishIllustMoveEvent", "oncompletetarget", cachedGameObject));
    }

    private void onFinishIllustMoveEvent()
    {
        MonoSingleInstance<ScenarioManager>.Instance.CheckScenario();
        SingleInstance<TutorialManager>.Instance.CheckTutorial();

        PopupInstance<Popup_Prevent>.Hide();
        setQuestBeginer();
    }

    private void onClickLevelTab(UIButton button)
    {
        // TabList returns the index of the clicked tab, which is used as the difficulty level.
        int NowLevel = StageLevelTabs.onClickEvent(button);
        UserDungeon.SelectLevel = NowLevel;
        // Self-assignment re-runs the setter, so the stage pick and list refresh use the new
        // level.
        UserDungeon = UserDungeon;
        refreshGetClearRewardInfo();
    }

    private void onClickStage(Cell_StageInfo cell)
    {
        // Clicking the selected stage again does nothing: no sound and no tween replay.
        if (UserStage == cell.UserStage) return;

        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_StageInfo", "stage_in", true, 1f);

        UserStage = cell.UserStage;

        StageBgTween.ResetToBeginning();
        StageBgTween.Play();
        // Refreshes the visible cells, so setStageListCell moves the selection highlight to the
        // new stage.
        StageListScroll.CallNotiAllCell();
    }

    int getStageListCount()
    {
        if (UserDungeon != null)
        {
            return UserDungeon.StageList.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// CellIndex picks the pooled cell and index picks the stage in UserDungeon.StageList.
    /// Selection is found by reference equality with UserStage.
    /// </summary>
    void setStageListCell(int CellIndex, int index)
    {
        Cell_StageInfo StageCell = StageInfoCellList[CellIndex];
        StageCell.UserStage = UserDungeon.StageList[index];

        if (UserStage == StageCell.UserStage)
        {
            StageCell.setSelectBg(true);
        }
        else
        {
            StageCell.setSelectBg(false);
        }
    }

    private void setStageList(bool IsReposition = true)
    {
        // Scroll setup and click wiring happen only the first time. Later calls only reposition
        // and refresh.
        if (StageListScroll.IsInit == false)
        {
            GameObject StageInfoCell = Resources.Load("Prefabs/UI/Popup/Popup_StageEnter/Cell_StageInfo") as GameObject;
            StageInfoCellList = StageListScroll.setUltimateScroll<Cell_StageInfo>(StageInfoCell, getStageListCount, setStageListCell);

            for (int i = 0; i < StageInfoCellList.Count; ++i)
            {
                Cell_StageInfo StageCell = StageInfoCellList[i];
                EventDelegate StageEvent = new EventDelegate();
                StageEvent.Set(this, "onClickStage");
                StageEvent.parameters[0].value = StageCell;
                StageCell.Button.onClick.Add(StageEvent);
            }
        }

        // StageNo is 1-based, so stage 1 scrolls to row 0.
        if(IsReposition) StageListScroll.ResetPosition(SelectedLastStage.StageNo - 1);

        StageListScroll.CallNotiAllCell();
    }

    private void onClickStageIn()
    {
        if (UserStage.StageType != Stage.ENUM_STAGE_TYPE.IN)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("StageInfoEnterError"));
            return;
        }

        bool IsTutorial6_Stage_1_6 = false;
        // Special case for stage 1-6 on level 0. During scenario 1 step 11, an image message shows
        // first, and its confirm opens the stage enter popup through setShowStageEnter.
        if (UserStage.MainNo == 1 && UserStage.StageNo == 6 && UserStage.StageLevel == 0)
        {
            IsTutorial6_Stage_1_6 = true;
        }

        if (IsTutorial6_Stage_1_6 && MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo == 1 &&
            MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo == 11)
        {
            Popup_MessageWithSprite MessagePopup = PopupInstance<Popup_MessageWithSprite>.Show();
            UIAtlas WarningAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>("BoxItem9Atlas", "BoxItem9Atlas");

            MessagePopup.setPopupConfirm(SingleInstance<StringManager>.Instance.getString("SDM2"), WarningAtlas, "image", 0.7f, setShowStageEnter);
        }
        else if (MonoSingleInstance<ScenarioManager>.Instance.IsAbleScenarioStage(UserStage) == true)
        {
            PopupInstance<Popup_StageEnter>.Show().UserStage = UserStage;
        }
    }

    private void setShowStageEnter()
    {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Scenario_Stage_1_6", "1_6_1");
        PopupInstance<Popup_StageEnter>.Show().UserStage = UserStage;
    }

    protected override void onClickExit()
    {
        // With an exit animation callback set, the callback runs and the UI is shown again instead
        // of the popup closing.
        if (ExitAnimationCallback != null)
        {
            ExitAnimationCallback();
            ShowUI();
        }
        else
        {
            base.onClickExit();
        }
    }

    private void refreshGetClearRewardInfo()
    {
        // Fills the format with the area number and the localized name of the selected level, key
        // StageInfoLevel plus the level.
        GetDifficultActLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("StageInfoGetConditionDifficultAct"),
            UserStage.MainNo,
            SingleInstance<StringManager>.Instance.getString("StageInfoLevel" + UserDungeon.SelectLevel)
            )
            .ToString();
        NGUIManager.WidgetsSort(GetDifficultInfoObj.cachedGameObject, 5f, UIWidget.Pivot.Left);
    }

    private void refreshClearRewardState()
    {
        // The claim button is enabled only when the stage quest is COMPLETE and hidden once it is
        // END. The got icon shows only at END.
        setGetRewardButtonEnable(getRewardButton2, _UserStage.StageQuest.QuestStatus == Quest.ENUM_QUEST_STATUS.COMPLETE);
        getRewardButton2.cachedGameObject.SetActive(_UserStage.StageQuest.QuestStatus != Quest.ENUM_QUEST_STATUS.END);

        DifficultRewardItemIcon.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(_UserStage.StageQuest.QuestReward.ObjectAtlas, _UserStage.StageQuest.QuestReward.ObjectAtlas);
        DifficultRewardItemIcon.spriteName = _UserStage.StageQuest.QuestReward.ObjectImage;
        DifficultRewardItemIcon.MakePixelPerfect();
        DifficultRewardItemIcon.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        DifficultRewardItemLabel.text = CommonNew.StrBuilder.AppendFormat("x{0}", _UserStage.StageQuest.QuestReward.ObjectAmount).ToString();
        // Shrinks the amount label to fit 130 units. Example: width 260 gives scale 0.5, and width
        // 100 stays at 1.
        float labelScale = Mathf.Min(1f, 130f / (float)DifficultRewardItemLabel.width);
        DifficultRewardItemLabel.cachedTransform.localScale = new Vector3(labelScale, labelScale, labelScale);
        GetIconSpriteItem.cachedGameObject.SetActive(_UserStage.StageQuest.QuestStatus == Quest.ENUM_QUEST_STATUS.END);

        NGUIManager.WidgetsSort(DifficultRewardItemContainer.cachedGameObject, 5f, UIWidget.Pivot.Center);
    }

    private void setGetRewardButtonEnable(UIButton button, bool isEnable)
    { 
        button.isEnabled = isEnable;
        // Disabled buttons get a black sprite and white title. Enabled buttons get the reverse.
        button.BtnSprite.color = (isEnable == true) ? Color.white : Color.black;
        button.titlelabel.color = (isEnable == true) ? Color.black : Color.white;

    }

    private void onClickGetReward()
    {
        Popup_Quest Instance = PopupInstance<Popup_Quest>.Show();
        Instance.FocusQuest = _UserStage.StageQuest;
    }

    private void onClickAllStarReward()
    {
        Dictionary<string, string> SendData = new Dictionary<string, string>();
        SendData.Add("area_no", UserStage.MainNo.ToString());
        // The server response triggers ResponseAllStarRewardApi, which shows received mail items
        // and refreshes the reward section.
        SingleInstance<NetworkManager>.Instance.requestApi("game_battle/battle_stage_allstar_reward.php", SendData, ResponseAllStarRewardApi);
    }

    private void ResponseAllStarRewardApi(SimpleJSON.JSONNode data)
    {
        MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow();
        UpdateStageClearGet();
    }
}
