/*
 * Pre-battle screen for the day dungeon level held in
 * SpecialDungeonMgr.Instance.m_SelectedDungeonLevel. onInit loads the stage-difficulty
 * multipliers, builds creature cells for each team background and three team types, and lays out
 * the buff cells. UIUpdate prices entry in stamina, applying any discount event. onClickStageEnter
 * runs resource, bag, entry and team checks and then sends the battle request; the response either
 * reports an invalid dungeon or plays the price animation, whose callback BattleStart hands the
 * stage and team to PlayGameManager.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class Popup_DayDungeonEnterScene : Popup_Battle<Popup_DayDungeonEnterScene>
{
    public UILabel TeamBattlePoint;
    public GameObject TeamBattlePointParent;
    JSONNode GateDefenceBuffPriceJson;

    public UILabel StageLevelLabel;
    public UISprite StageLevelBgSprite;
    /// <summary>
    /// Four multipliers read from the client data keys StageLevel1 to StageLevel4; UpdateStageLevel
    /// compares the team's battle point against them.
    /// </summary>
    List<float> StageLevelList;

    public SpecialDungeon.DungeonLevel DungeonLevel
    {
        get
        {
            return SpecialDungeonMgr.Instance.m_SelectedDungeonLevel;
        }
    }

    static Popup_DayDungeonEnterScene()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_DayDungeon/Popup_DayDungeonEnterScene";
    }

    protected override void onInit()
    {
        base.onInit();

        // Loaded only on the first init and then reused; float.Parse throws if a stored value is
        // not a number.
        if(StageLevelList == null)
        {
            StageLevelList = new List<float>();
            for (int i = 0; i < 4; ++i)
            {
                float _value = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData(CommonNew.StrBuilder.AppendFormat("StageLevel{0}", i + 1).ToString()));
                StageLevelList.Add(_value);
            }
        }

        GameObject prefab = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureDetailInfo") as GameObject;

        for (int i = 0; i < CreatureTeamBg.Length; ++i)
        {
            // Team types 0 to 2 are built inside each background in CreatureTeamBg.
            for (int j = 0; j < 3; ++j)
            {
                ENUM_TEAM_TYPE _type = (ENUM_TEAM_TYPE)j;

                List<Cell_CreatureDetailInfo> _l = InitCreatureTeam<Cell_CreatureDetailInfo>(_type, prefab, CreatureTeamBg[i], new Vector3(-177, -30, 0), new Vector3(178, 0, 0), 3);

                for (int l = 0; l < _l.Count; ++l)
                {
                    // Each creature cell's button calls onClickSquad by name, with that cell
                    // passed as the parameter.
                    EventDelegate _delegate = new EventDelegate();
                    _delegate.Set(this, "onClickSquad");
                    _delegate.parameters[0].obj = _l[l];
                    _l[l].button.onClick.Add(_delegate);
                }
            }
        }

        GateDefenceBuffPriceJson = JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GateDefenceBuffPriceBP"));

        const float Scale = 0.8f;
        int Count = 0;
        int bufCnt = 0;
        // Every buff cell is scaled to 0.8; potions and stat buffs keep separate counters, so the
        // second potion sits at x = 50 and the second stat buff at x = -50, while other detail
        // types keep their positions.
        for (int i = 0; i < BuffCellList.Count; ++i)
        {
            BuffCellList[i].cachedTransform.localScale = new Vector3(Scale, Scale, 1);
            if (BuffCellList[i].UserBuff.BuffDetailType == Buff.ENUM_BUFF_DETAIL_TYPE.POTION) 
            {
                Vector3 temp = BuffCellList[i].cachedTransform.localPosition;
                temp.y = -20;
                // Potion buffs are laid out from x = -50 in 100-unit steps, stat buffs from x =
                // -150, both at y = -20.
                temp.x = -50 + 100 * Count;
                BuffCellList[i].cachedTransform.localPosition = temp;
                Count++;
            }

            if (BuffCellList[i].UserBuff.BuffDetailType == Buff.ENUM_BUFF_DETAIL_TYPE.BUFF)
            {
                Vector3 temp = BuffCellList[i].cachedTransform.localPosition;
                temp.y = -20;
                temp.x = -150 + 100 * bufCnt;
                BuffCellList[i].cachedTransform.localPosition = temp;
                bufCnt++;
            }
        }
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        GameEvent _event = AccountManager.Instance.GameEventData.getEvent(GameEvent.ENUM_EVENT_TYPE.DAYDUNGEON_DISCOUNT_STAMINA);

        float _rate = 1;
        if (_event != null)
        {
            // For example, a 25% event gives a rate of 0.75, so a cost of 12 becomes 9 and a cost
            // of 10 becomes 7.5, which rounds up to 8.
            _rate = (100 - _event.Rate) / 100f;
        }

        int _stamina = Mathf.CeilToInt(DungeonLevel.costStamina * _rate);
        StageEnterPrice.setPrice(_stamina, Item.ENUM_ITEM_BUY_TYPE.STAMINA);
        popupScript.AddGlobalNavi(StringManager.Instance.getString("DayDungeon"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
            new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA }
            );
        updatePopup();
        HideUI();
        TutorialManager.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
    }

    protected override void onClickStageEnter()
    {
        // The checks run in this order and the first failure stops entry: resource, buff price,
        // full creature bag, full equipment bag, entry allowed, then team status.
        if (!AccountManager.Instance.checkForResource(StageEnterPrice._type, StageEnterPrice._price))
            return;

        if (!CheckBuffPrice())
            return;

        // 칸이 꽉차있으면 .
        if (AccountManager.Instance.Player.Bag.CreatureList.Count >= AccountManager.Instance.Player.Bag.CreatureMax)
        {
            Popup_SlotFull.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.CREATURE);
            return;
        }

        if (AccountManager.Instance.Player.Bag.EquipAllList.Count >= AccountManager.Instance.Player.Bag.EquipMax)
        {
            Popup_SlotFull.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.EQUIP);
            return;
        }

        if(!Popup_DayDungeon.m_SelectedContainer.IsAbleToEnter(false))
        {
            // When entry is not allowed, a message is shown and this popup closes as well.
            Popup_Message.Show().setMessage(StringManager.Instance.getString("MSG_NOT_ENOUGH_RESOURCE_CHELENGE"));
            onClickExit();
            return;
        }

        if (CheckForTeamStatusWithMessage(false))
        {
            // The request carries the dungeon id, the level, the selected buffs and the chosen
            // team's creature tags as a JSON array string.
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("dungeon_id", DungeonLevel.dungeonObject.id.ToString());
            param.Add("dungeon_level", DungeonLevel.level.ToString());

            param.Add("buff_list", BuffNoParam());

            List<Creature> _list = AccountManager.Instance.Player.Bag.SelectCreatureList(SelectTeamType);

            JSONArray CharTags = new JSONArray();
            for (int i = 0; i < _list.Count; ++i)
            {
                CharTags.Add(new JSONData(_list[i].CharTag));
            }
            param.Add("battle_creatures", CharTags.ToString());

            // The player's bought-buff list is rebuilt from the selected buffs, but it stays empty
            // during the scenario tutorial.
            AccountManager.Instance.Player.BuyBuffList.Clear();

            if (!GameManager.Instance.IsScenarioTutorialOn) {
                for (int i = 0; i < BuffList.Count; ++i)
                {
                    AccountManager.Instance.Player.BuyBuffList.Add(BuffList[i].ItemNo);
                }
            }
                

            NetworkManager.Instance.requestApi("game_daydungeon/game_daydungeon_battle.php", param, responeseBattleIn);
        }
    }

    void responeseBattleIn(JSONNode data)
    {
        // When the server answers INVALID_DUNGEON, both this popup and the day dungeon list close,
        // because the dungeon is no longer available.
        if (data["error"] != null && data["error"].Value == "INVALID_DUNGEON")
        {
            Popup_Message.Show().setMessage(StringManager.Instance.getString("MSG_ERROR_DAYDUNGEONOUT"));
            onClickExit();
            Popup_DayDungeon.Hide();
            return;
        }


        // The battle starts only after the price animation from the start button finishes, because
        // BattleStart is passed as its callback.
        Popup_PriceAnimation.Show().StartAnimation(BattleStartBtn.cachedTransform.position, data, BattleStart, new Popup_PriceAnimation.PriceData(StageEnterPrice._price, StageEnterPrice._type));
    }

    void BattleStart(JSONNode data)
    {
        AccountManager.Instance.Player.SelectPveTeamType = SelectTeamType;
        // Stage data is indexed by the response's main_no and then sub_no, and the first entry
        // becomes the target stage.
        PlayGameManager.Instance.TargetStage = SingleInstance<ClientDataManager>.Instance.getStageData(data["stage"]["scene"]["main_no"].AsInt)[data["stage"]["scene"]["sub_no"].AsInt][0];
        PlayGameManager.Instance.ReadyPlayGame(BattleStageMode.DAY_DUNGEON_BATTLE, data, BuffList, true, true);
        SceneControl.m_TeamData = getTeamJsonArray(SelectTeamType).ToString();

        onClickExit();
    }
    
    protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
    {
        // Only the selected team updates the label; with the "#,#" format a point of 1234567 shows
        // as 1,234,567, and 0 shows as an empty string.
        if (TeamType != SelectTeamType)
            return;

        TeamBattlePoint.text = Point.ToString("#,#");
        NGUIManager.WidgetsSort(TeamBattlePointParent, 5f, UIWidget.Pivot.Center);
        int Level = DungeonLevel.buffLevel;

        UpdateStageLevel(Point);
        UpdateBuffPrice(Level);
    }

    /// <summary>
    /// Result starts at 1 and rises by one for each multiplier, in list order, until one is reached
    /// where point times the multiplier covers the level's power, so it ranges from 1 to 5; with
    /// multipliers 0.6, 0.8, 1.0, 1.5, power 1000 and point 900, the products 540, 720 and 900 fall
    /// short, 1350 covers it, and the result is 4.
    /// </summary>
    private void UpdateStageLevel(int Point)
    {
        int Result = 1;
        for (int i = 0; i < StageLevelList.Count; ++i)
        {
            if (DungeonLevel.power <= Point * StageLevelList[i])
                break;
            Result++;
        }

        switch (Result) 
        {
            case 1:
                StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel1");
                StageLevelLabel.color = new Color(0, 228 / 255f, 1);
                StageLevelBgSprite.spriteName = "1";
                break;

            case 2:
                StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel2");
                StageLevelLabel.color = new Color(145 / 255f, 1, 56/255f);
                StageLevelBgSprite.spriteName = "2";
                break;

            case 3:
                StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel3");
                StageLevelLabel.color = new Color(1, 234 / 255f, 56 / 255f);
                StageLevelBgSprite.spriteName = "3";
                break;

            case 4:
                StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel4");
                StageLevelLabel.color = new Color(1, 121 / 255f, 48 / 255f);
                StageLevelBgSprite.spriteName = "4";
                break;

            case 5:
                StageLevelLabel.text = SingleInstance<StringManager>.Instance.getString("StageEnterLevel5");
                StageLevelLabel.color = new Color(1, 56 / 255f, 56 / 255f);
                StageLevelBgSprite.spriteName = "5";
                break;
        }
    }
}
