/*
 * The stage entry popup. Assigning UserStage loads the background, stamina entry price, buff
 * prices, navigation title and stage level, and reselects the buffs bought on the last entry.
 * onInit builds the squad cells and lays out the buff cells. Entry runs onClickStageEnter, then an
 * optional cash-buff confirmation, then StartStageEnter, which checks team, repeat goals,
 * resources and bag space before sending battle_stage. responseStage plays the price animation,
 * and BattleStart launches the battle and closes the popup. Repeat settings move between
 * PlayGameManager.StageRepeatData and SaveRepeatData, and UIUpdate opens the auto popup whenever
 * that data is present.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using static CommonNew;

public class Popup_StageEnter : Popup_Battle<Popup_StageEnter>
{
    public UISprite         BgSprite;

	public UILabel TeamBattlePoint;
	public GameObject TeamBattlePointParent;

    // 스테이지 레벨
    public UILabel		StageLevelLabel;
    public UISprite		StageLevelBgSprite;

    //반복
    public UIButton		StageRepeatBtn;
	public UILabel		StageRepeatCountLabel;

    /// <summary>
    /// Static, so the four coefficients are parsed once and shared by every instance.
    /// </summary>
    static List<float>  StageLevelList;		// 스테이지 레벨 경계 계수 리스트

    public UISprite BuffLockSprite;
    public UISprite PotionLockSprite;
    public UISprite RepeatLockSprite;


    /// <summary>
    /// The last point from setBattlePointLabel for the selected team, reused when a new stage is
    /// assigned; it is 0 until then.
    /// </summary>
    private int SaveTeamBattlePoint{get;set;}
	/// <summary>
	/// Repeat settings held while the battle request is pending. They are put back into
	/// PlayGameManager on success and cleared on exit.
	/// </summary>
	StageRepeat SaveRepeatData;
	/// <summary>
	/// Sent as userFocusItemNo when set; cleared in onNotUse.
	/// </summary>
	public Item  FocusItem { get;set; }
	
	//---------- property
    private Stage _UserStage;
    public Stage	UserStage
    {
		get { return _UserStage; }
		set
        {
			_UserStage = value;
			if (UserStage != null)
			{

                IsBuffLock = true;
				MonoSingleInstance<AccountManager>.Instance.Player.SelectedLastStage = UserStage;
				// bg atlas
                string atlasName = StrBuilder.AppendFormat("UI_StageEnter_{0}_Bg_Atlas", UserStage.StageMap).ToString();
				BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasName,atlasName);

				StageEnterPrice.setPrice(UserStage.StageStamina, Item.ENUM_ITEM_BUY_TYPE.STAMINA,false);

				//UIBgManager에 등록
                MonoSingleInstance<UIBgManager>.Instance.PushBg(this, new UIBgManager.BackGround(BgSprite.atlas, BgSprite.spriteName));
                //buff list
                UpdateBuffPrice(UserStage.BuffLevel);
				popupScript.AddGlobalNavi(StrBuilder.AppendFormat("{0}-{1}",UserStage.MainNo,UserStage.StageNo).ToString(), GlobalNavigation.ENUM_NAVI_TYPE.TEXT,true,new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA});
				//Stage Level

				UpdateStageLevel(SaveTeamBattlePoint);
                
				// After the reset, buffs whose item numbers StartStageEnter stored in BuyBuffList
				// on the previous entry are passed to onClickBuff again, restoring that choice.
				BuffReset();
				for (int i = 0; i < BuffCellList.Count; i++)
				{
					if (MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Contains(BuffCellList[i].UserBuff.ItemNo) == true)
					{
						onClickBuff(BuffCellList[i]);
					}
				}

				// Every assignment hides the lock sprites and enables the repeat button.
				BuffLockSprite.cachedGameObject.SetActive(false);
				PotionLockSprite.cachedGameObject.SetActive(false);
				RepeatLockSprite.cachedGameObject.SetActive(false);

				StageRepeatBtn.isEnabled = true;

				for (int i = 0; i < BuffCellList.Count; i++)
				{
					BuffCellList[i].cachedGameObject.SetActive(true);
				}
			}
        }
    }
    //----------
    static Popup_StageEnter()
    {
		_IsBg = false;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_StageEnter/Popup_StageEnter";
    }
    protected override void onInit()
    {
		BuffType = Buff.ENUM_BUFF_CONTENT_TYPE.STAGE_ADVENTURE;
        base.onInit();

        // Filled only on the first onInit, since the list is static.
        if (StageLevelList == null)
        {
            StageLevelList = new List<float>();
            for (int i = 0; i < 4; i++)
            {
                float Level = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData(StrBuilder.AppendFormat("StageLevel{0}", i + 1).ToString()));
                StageLevelList.Add(Level);
            }
        }
		GameObject cell = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureDetailInfo") as GameObject;
        // For each team background and each of the three team types, InitCreatureTeam creates
        // cells from the detail-info prefab. Each cell's button gets an onClickSquad delegate
        // whose first parameter is that cell, so the handler receives the pressed cell.
        for (int Iter_TeamBg = 0; Iter_TeamBg < CreatureTeamBg.Length; Iter_TeamBg++)
        {
            for (int Iter_TeamType = 0; Iter_TeamType < 3; Iter_TeamType++)
            {
				List<Cell_CreatureDetailInfo> createList = InitCreatureTeam<Cell_CreatureDetailInfo>((ENUM_TEAM_TYPE)Iter_TeamType, cell, CreatureTeamBg[Iter_TeamBg], new Vector3(-177, -45f), new Vector3(178, 0), 3);
				for (int Iter_Cell = 0; Iter_Cell < createList.Count; Iter_Cell++)
				{
					EventDelegate onClick = new EventDelegate();
					onClick.Set(this, "onClickSquad");
					onClick.parameters[0].obj = createList[Iter_Cell];		// 첫번째 파라메타를 Cell로 전달.
					createList[Iter_Cell].button.onClick.Add(onClick);

				}



            }
        }
		EventDelegate onClickStageRepeat = new EventDelegate();
		onClickStageRepeat.Set(this, "onClickStageRepeat");
		StageRepeatBtn.onClick.Add(onClickStageRepeat);

        //보유 포션 보유 버프 크기 변경 호출
        float BuffPotionScale = 0.8f;
        int PotionOrder = 0;
        int BuffOrder = 0;
        // All buff cells shrink to 0.8. Potions and buffs are laid out in separate rows at y -20,
        // 100 apart: potions from x -50 (-50, 50, ...) and buffs from x -150 (-150, -50, 50, ...).
        // Cells of other detail types keep their position.
        for (int Iter_Buff = 0; Iter_Buff < BuffCellList.Count; Iter_Buff++)
        {
            BuffCellList[Iter_Buff].cachedTransform.localScale = new Vector3(BuffPotionScale,BuffPotionScale,1);
            if (BuffCellList[Iter_Buff].UserBuff.BuffDetailType == Buff.ENUM_BUFF_DETAIL_TYPE.POTION)
            {
				Vector3 LocalPos = BuffCellList[Iter_Buff].cachedTransform.localPosition;
                LocalPos.y = -20;
                LocalPos.x = -50f + 100*PotionOrder;
				BuffCellList[Iter_Buff].cachedTransform.localPosition = LocalPos;
                PotionOrder++;
            }
            if (BuffCellList[Iter_Buff].UserBuff.BuffDetailType == Buff.ENUM_BUFF_DETAIL_TYPE.BUFF)
            {
                Vector3 LocalPos = BuffCellList[Iter_Buff].cachedTransform.localPosition;
                LocalPos.y = -20;
                LocalPos.x = -150f + 100 * BuffOrder;
                BuffCellList[Iter_Buff].cachedTransform.localPosition = LocalPos;
                BuffOrder++;
            }
        }
    }

    /// <summary>
    /// After the base refresh, this updates the repeat counter, hides UI and runs the scenario and
    /// tutorial checks. If repeat data is waiting, the auto popup starts with StartStageEnter as
    /// its action. It then preloads bundles for every normal and minion creature of the stage, so
    /// UserStage must be set.
    /// </summary>
    protected override void UIUpdate()
    {
        base.UIUpdate();
        updatePopup();
		HideUI();
		MonoSingleInstance<ScenarioManager>.Instance.CheckScenario(string.Empty);
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);

		if (SingleInstance<PlayGameManager>.Instance.StageRepeatData != null)
			PopupInstance<Popup_StageEnterAuto>.Show().StartAuto(StartStageEnter);

        //전투에 필요한 크리쳐 프리로딩
        for (int Iter_Normal = 0; Iter_Normal < UserStage.NormalList.Count; Iter_Normal++)
        {
            SingleInstance<PlayGameManager>.Instance.setCommonCreaturePreloadBundle(UserStage.NormalList[Iter_Normal].mInfo.CharNo);
        }
        for (int Iter_Minion = 0; Iter_Minion < UserStage.MinionList.Count; Iter_Minion++)
        {
            SingleInstance<PlayGameManager>.Instance.setCommonCreaturePreloadBundle(UserStage.MinionList[Iter_Minion].mInfo.CharNo);
        }
    }

    protected override void onNotUse()
    {
        base.onNotUse();
		FocusItem = null;
    }

	/// <summary>
	/// Shows the repeat guide instead of the repeat popup in four cases: StageData has no key 1;
	/// that entry's first value is below 7 and its second below 1; the stage has no History; or the
	/// stage is not cleared with all stars.
	/// </summary>
	void onClickStageRepeat()
	{
        if( MonoSingleInstance<AccountManager>.Instance.Player.StageData.ContainsKey(1) == false ||
            (MonoSingleInstance<AccountManager>.Instance.Player.StageData.ContainsKey(1) == true && MonoSingleInstance<AccountManager>.Instance.Player.StageData[1][0] < 7 && MonoSingleInstance<AccountManager>.Instance.Player.StageData[1][1] < 1) ||
            UserStage.History == null ||
            UserStage.History.IsAllStarClear == false)
        {
            PopupInstance<Popup_StageRepeatGuide>.Show();
            return;
        }
        
		PopupInstance<Popup_StageRepeat>.Show().setCallback(ResponseStageRepeat);
	}
	/// <summary>
	/// Stores the chosen settings where StartStageEnter and UIUpdate look for them, then enters
	/// through the normal path, including the cash-buff confirmation.
	/// </summary>
	void ResponseStageRepeat(StageRepeat repeat)
	{
		SingleInstance<PlayGameManager>.Instance.StageRepeatData = repeat;
		onClickStageEnter();
	}

	/// <summary>
	/// The first selected cash-priced buff opens a confirmation whose confirm action is
	/// StartStageEnter. If there is no such buff, entry starts at once.
	/// </summary>
	protected override void onClickStageEnter()
	{
		bool IsMessage = false;
		for (int i = 0; i < BuffCellList.Count; i++)
		{
			if (BuffCellList[i].IsSelect == true && BuffCellList[i].UserBuff.ItemBuyType == Item.ENUM_ITEM_BUY_TYPE.CASH)
			{
				IsMessage = true;
				PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getString("StageEnterCashBuff"), StartStageEnter);
				break;
			}
		}
		if(IsMessage == false)
			StartStageEnter();
	}

	private void StartStageEnter()
	{
        if(CheckForTeamStatusWithMessage(false))
        {
			//반복 체크
            bool IsRepeatStart = true;
            // The repeat data is taken out of PlayGameManager here, so a UIUpdate during this
            // entry finds none. responseStage puts it back only on success.
            SaveRepeatData = SingleInstance<PlayGameManager>.Instance.StageRepeatData;
            SingleInstance<PlayGameManager>.Instance.StageRepeatData = null;
            string errorMessage = null;
			if (SaveRepeatData != null)
			{
				foreach (var item in SaveRepeatData.TypeList)
				{
					switch (item.Key)
					{
						// With this goal off, if the selected buffs cannot be paid for,
						// BuyBuffList is cleared and each selected cell is passed to onClickBuff.
						case StageRepeat.ENUM_REPEAT_GOAL_TYPE.BUFF_POTION_LEAK:
							if (item.Value == false)
							{
								if(CheckBuffPrice(false) == false)
								{
									for (int i = 0; i < BuffCellList.Count; i++)
									{
										MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Clear();
										if (BuffCellList[i].IsSelect)
											this.onClickBuff(BuffCellList[i]);
									}
								}
							}
							break;
						// Stops the repeat only when every cell holds a creature at or above its
						// max level. Three maxed cells stop it, but two maxed plus one empty (2 of
						// 3) do not. An empty list gives 0 of 0 and also stops it.
						case StageRepeat.ENUM_REPEAT_GOAL_TYPE.CREATURE_MAX_LEVEL:
							if (item.Value == true)
							{
								//크리쳐 모두 최고 레벨 체크
								int LevelLimitCount = 0;
								List<Cell_CreatureRarity> CreatureList = JoinCreatureInfoList;
								for (int i = 0; i < CreatureList.Count; i++)
								{
									if (CreatureList[i].UserCreature != null && CreatureList[i].UserCreature.mLevel.NowLevel >= CreatureList[i].UserCreature.CharMaxLevel)
									{
										LevelLimitCount++;
									}
								}
								if (LevelLimitCount == CreatureList.Count)
								{
									IsRepeatStart = false;
									errorMessage = SingleInstance<StringManager>.Instance.getString("StageRepeatMaxLevelComplete");
								}
							}
							break;
						// Stops when History.IsRepeatReward is already true.
						case StageRepeat.ENUM_REPEAT_GOAL_TYPE.STAGE_REPEAT_REWARD:
							if (item.Value == true)
							{
                                if (UserStage.History.IsRepeatReward == true)
								{
									IsRepeatStart = false;
									errorMessage = SingleInstance<StringManager>.Instance.getString("StageRepeatRepeatRewardComplete");
								}
							}
							break;
						// Stops when the player's repeat count has reached the configured maximum.
						case StageRepeat.ENUM_REPEAT_GOAL_TYPE.STAGE_REPEAT_COUNT_MAX:
							if (item.Value == true)
							{
								if (MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount >= SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount)
								{
									IsRepeatStart = false;
									errorMessage = SingleInstance<StringManager>.Instance.getString("StageRepeatRepeatCountComplete");
								}
							}
							break;
						default:
							break;
					}
				}
			}

            // Entry requires a stage, enough of the entry price's resource and a passing
            // CheckBuffPrice(true). A full creature or equipment bag opens the slot-full popup
            // instead.
            if (UserStage != null && MonoSingleInstance<AccountManager>.Instance.checkForResource(StageEnterPrice._type, StageEnterPrice._price) && CheckBuffPrice(true))
            {
                if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Count >= MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax)
                {
                    PopupInstance<Popup_SlotFull>.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.CREATURE);
                }
                else if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipAllList.Count >= MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipMax)
                {
                    PopupInstance<Popup_SlotFull>.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.EQUIP);
                }
                else
                {
                    if (IsRepeatStart)
                    {
                        SingleInstance<BattleStageManager>.Instance.BigStageNo = UserStage.MainNo;
                        SingleInstance<BattleStageManager>.Instance.SubStageNo = UserStage.StageNo;
                        SingleInstance<BattleStageManager>.Instance.BattleWaveNo = 1;

                        Dictionary<string, string> param = new Dictionary<string, string>();
                        param.Add("stage_main_no", SingleInstance<BattleStageManager>.Instance.BigStageNo.ToString());
                        param.Add("stage_sub_no", SingleInstance<BattleStageManager>.Instance.SubStageNo.ToString());
                        param.Add("stage_level", UserStage.StageLevel.ToString());
						param.Add("team_creatures", getTeam(Popup_SquadSetting<Popup_StageEnter>.ENUM_TEAM_OPTION_TYPE.TEAM, SelectTeamType).ToString());
                        param.Add("buff_list", BuffNoParam());
                        param.Add("stage_auto", SaveRepeatData == null ? "0" : "1");

						// BuyBuffList is rebuilt from this entry's buffs so the next UserStage
						// assignment reselects them. During the scenario tutorial it stays empty.
						MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Clear();
						if (SingleInstance<GameManager>.Instance.IsScenarioTutorialOn == false)
						{
							for (int i = 0; i < BuffList.Count; i++)
							{
								MonoSingleInstance<AccountManager>.Instance.Player.BuyBuffList.Add(BuffList[i].ItemNo);
							}
						}
						SingleInstance<PlayGameManager>.Instance.TargetStage = UserStage;
						if(FocusItem != null)
							SingleInstance<PlayGameManager>.Instance.userFocusItemNo = FocusItem.ItemNo;
						// The return skips the vibration below, which then runs on every path that
						// did not send the request.
						SingleInstance<NetworkManager>.Instance.requestApi("game_battle/battle_stage.php", param, responseStage);
						return;
                    }
                    else
                    {
                        // When several goals fail, the message of the last failing goal in
                        // TypeList order is the one shown.
                        if (string.IsNullOrEmpty(errorMessage) == false)
                        {
                            PopupInstance<Popup_Message>.Show().setMessage(errorMessage);
                        }
                    }
                }
            }
        }
		SingleInstance<SoundManager>.Instance.Vibrate();
	}
    void responseStage(SimpleJSON.JSONNode data)
    {
        // On success the repeat data goes back to PlayGameManager and the price animation starts
        // at the battle button, calling BattleStart when it ends. A response with an error node
        // does nothing here and leaves the repeat data cleared.
        SimpleJSON.JSONNode errorNode = data["error"];
        if (errorNode == null)
        {
			SingleInstance<PlayGameManager>.Instance.StageRepeatData = SaveRepeatData;
            PopupInstance<Popup_PriceAnimation>.Show().StartAnimation(BattleStartBtn.cachedTransform.position, data, BattleStart, new Popup_PriceAnimation.PriceData(StageEnterPrice._price, StageEnterPrice._type));
        }
    }
    /// <summary>
    /// Records the team type and hands the response and chosen buffs to ReadyPlayGame in adventure
    /// mode. It then closes through onClickExit, which also clears SaveRepeatData and pops the
    /// background.
    /// </summary>
    void BattleStart(JSONNode data)
    {
		MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = SelectTeamType;
        SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.ADVENTURE, data, BuffList,true);
        this.onClickExit();
    }
	/// <summary>
	/// Points for teams other than the selected one are ignored. The "#,#" format adds group
	/// separators, so 12345 shows as 12,345, while 0 shows as an empty string.
	/// </summary>
	protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
	{
		if (TeamType != SelectTeamType)
		{
            return;
		}
		TeamBattlePoint.text = Point.ToString("#,#");
		NGUIManager.WidgetsSort(TeamBattlePointParent, 5, UIWidget.Pivot.Right);

        //스테이지 레벨 변화
        SaveTeamBattlePoint = Point;
        UpdateStageLevel(Point);
	}
    /// <summary>
    /// Uses the same banding as Cell_StageLevelLabel, with the stage's StageBattlePoint as the
    /// requirement. The level is 1 when that value is at most Point times the first coefficient,
    /// and rises by one for each coefficient it exceeds, up to 5. Nothing changes while UserStage
    /// is null.
    /// </summary>
    void UpdateStageLevel(int Point)
    {
        if (UserStage != null)
        {
            int StageLevel = 1;
            for (int i = 0; i < StageLevelList.Count; i++)
            {
                if (UserStage.StageBattlePoint <= Point * StageLevelList[i])
                    break;
                StageLevel++;
            }
            switch (StageLevel)
            {
                case 1:
                    StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel1");
                    StageLevelLabel.color = new Color(0, 0.8941177f, 1);
                    StageLevelBgSprite.spriteName = "1";
                    break;
                case 2:
                    StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel2");
                    StageLevelLabel.color = new Color(0.5686275f, 1, 0.2196078f);
                    StageLevelBgSprite.spriteName = "2";
                    break;
                case 3:
                    StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel3");
                    StageLevelLabel.color = new Color(1, 0.9176471f, 0.2196078f);
                    StageLevelBgSprite.spriteName = "3";
                    break;
                case 4:
                    StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel4");
                    StageLevelLabel.color = new Color(1, 0.4745098f, 0.1882353f);
                    StageLevelBgSprite.spriteName = "4";
                    break;
                case 5:
                    StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel5");
                    StageLevelLabel.color = new Color(1, 0.2196078f, 0.2196078f);
                    StageLevelBgSprite.spriteName = "5";
                    break;
            }
        }
    }
	/// <summary>
	/// The count is white while at or under the maximum and red above it. The NGUI color tag colors
	/// only the count, giving text such as "(3/10)".
	/// </summary>
	protected override void updatePopup()
	{
		base.updatePopup();
		Color tempColor = MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount <= SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount ? Color.white : Color.red;
		StageRepeatCountLabel.text = StrBuilder.AppendFormat("([{0}]{1}[-]/{2})", NGUIText.EncodeColor24(tempColor), MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount, SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount).ToString();
	}
    protected override void onClickExit()
    {
        base.onClickExit();
		SaveRepeatData = null;
        MonoSingleInstance<UIBgManager>.Instance.PopBg(this);
    }
}
