/*
 * Prepares a gate-defence battle on top of Popup_Battle. onInit creates squad cells for three team
 * types under each team background, sets the stamina entry price from client data and lays out the
 * buff cells. setBattlePointLabel turns the selected team's battle point into a buff price tier
 * clamped by client data. Entering checks the team, stamina and gold, unless tutorial 6 is
 * running, then sends the chosen creature tags and buffs to the entry API. After the price
 * animation, BattleStart hands the response to PlayGameManager and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_GateDefenceBattle : Popup_Battle<Popup_GateDefenceBattle> {

    public UILabel TeamBattlePoint;
    public GameObject TeamBattlePointParent;

    SimpleJSON.JSONNode GateDefenceBuffPriceJson;

    /// <summary>
    /// These static settings are read by the base popup: the prefab path and the background and
    /// touch flags.
    /// </summary>
    static Popup_GateDefenceBattle()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_GateDefence/Popup_GateDefenceBattle";
    }

    protected override void onInit()
    {
        base.onInit();

        GameObject go = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureDetailInfo") as GameObject;

        for (int i = 0; i < CreatureTeamBg.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // j is cast to ENUM_TEAM_TYPE, so the first three values of that enum are the
                // teams created under each background.
                ENUM_TEAM_TYPE teamtype = (ENUM_TEAM_TYPE)j;
                List<Cell_CreatureDetailInfo> list = InitCreatureTeam<Cell_CreatureDetailInfo>(teamtype, go, CreatureTeamBg[i], new Vector3(-177, -30, 0), new Vector3(178, 0, 0), 3);

                for (int k = 0; k < list.Count; k++)
                {
                    EventDelegate eventDelegate = new EventDelegate();
                    eventDelegate.Set(this, "onClickSquad");
                    // The cell is bound as the delegate's first parameter, so onClickSquad
                    // receives the cell that was pressed.
                    eventDelegate.parameters[0].obj = list[k];

                    list[k].button.onClick.Add(eventDelegate);
                }
            }
        }

        // Parsed once; setBattlePointLabel reads entries 0, 1 and 2 as divisor, minimum and
        // maximum.
        GateDefenceBuffPriceJson = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GateDefenceBuffPriceBP"));
        StageEnterPrice.setPrice(int.Parse( SingleInstance<ClientDataManager>.Instance.getClientData("GateDefenceStamina")), Item.ENUM_ITEM_BUY_TYPE.STAMINA, false);

        float scale = 0.8f;

        int tmpPotionIndex = 0;
        int tmpSkillIndex = 0;
        // Cells whose type is neither POTION nor BUFF are only scaled and keep their position.
        for (int i = 0; i < BuffCellList.Count; i++)
        {
            // Buffs are laid out in two rows by type: potions start at x -50, stat buffs at x -150,
            // 100 units apart.
            BuffCellList[i].cachedTransform.localScale = new Vector3(scale, scale, 1);

            if (BuffCellList[i].UserBuff.BuffDetailType == Buff.ENUM_BUFF_DETAIL_TYPE.POTION)
            {
                Vector3 tmpPos = BuffCellList[i].cachedTransform.localPosition;
                tmpPos.y = -20;
                // The third potion (index 2) lands at x = -50 + 200 = 150.
                tmpPos.x = -50 + 100 * tmpPotionIndex;
                BuffCellList[i].cachedTransform.localPosition = tmpPos;
                tmpPotionIndex++;
            }

            if (BuffCellList[i].UserBuff.BuffDetailType == Buff.ENUM_BUFF_DETAIL_TYPE.BUFF)
            {
                Vector3 tmpPos = BuffCellList[i].cachedTransform.localPosition;
                tmpPos.y = -20;
                tmpPos.x = -150 + 100 * tmpSkillIndex;
                BuffCellList[i].cachedTransform.localPosition = tmpPos;
                tmpSkillIndex++;
            }
        }
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();
        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("GateDefenceTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);
        updatePopup();
        HideUI();
        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing);
    }

    protected override void onClickStageEnter()
    {
        if (CheckForTeamStatusWithMessage() == false)
            return;

        // While tutorial 6 runs, the stamina and gold checks are skipped. Otherwise both the entry
        // price and BuffAllPrice in gold must be affordable.
        if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(6) || (MonoSingleInstance<AccountManager>.Instance.checkForResource(StageEnterPrice._type, StageEnterPrice._price) && MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.GOLD, BuffAllPrice())))
        {
            // A GateNo beyond the total gate count shows the entry error message instead of a
            // request.
            if (MonoSingleInstance<AccountManager>.Instance.Player.GateNo <= SingleInstance<ClientDataManager>.Instance.getGateDefenceTotalCount())
            {
                // Stage, sub-stage and wave numbers are reset to 1 before the entry request.
                SingleInstance<BattleStageManager>.Instance.BigStageNo = 1;
                SingleInstance<BattleStageManager>.Instance.SubStageNo = 1;
                SingleInstance<BattleStageManager>.Instance.BattleWaveNo = 1;

                Dictionary<string, string> paramData = new Dictionary<string, string>();
                SimpleJSON.JSONArray jsonArray = new SimpleJSON.JSONArray();
                List<Cell_CreatureRarity> tmpCreatureCellList = JoinCreatureInfoList;
                for (int i = 0; i < tmpCreatureCellList.Count; i++)
                {
                    // Empty slots are skipped, so creature_tags lists only the occupied cells, as
                    // a JSON array string.
                    if (tmpCreatureCellList[i].UserCreature != null)
                        jsonArray.Add(new SimpleJSON.JSONData(tmpCreatureCellList[i].UserCreature.CharTag));
                }
                paramData.Add("buff_list", BuffNoParam());
                paramData.Add("creature_tags", jsonArray.ToString());
                SingleInstance<NetworkManager>.Instance.requestApi("game_battle_gate_defence/gate_defence_in.php", paramData, responseGateDefenceBattle);
            }
            else
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GateDefenceInErrorMessage"));
            }
            
        }
    }

    void responseGateDefenceBattle(SimpleJSON.JSONNode data)
    {
        // The price animation plays from the battle button, then calls BattleStart with the server
        // response.
        PopupInstance<Popup_PriceAnimation>.Show().StartAnimation(BattleStartBtn.cachedTransform.position, data, BattleStart, new Popup_PriceAnimation.PriceData(StageEnterPrice._price, StageEnterPrice._type));
    }

    void BattleStart(SimpleJSON.JSONNode data)
    {
        // The chosen team and the gate auto-skill flag are stored before ReadyPlayGame starts the
        // GATE_DEFENSE mode.
        MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = SelectTeamType;
        SingleInstance<PlayGameManager>.Instance.IsEnableGateAutoSkill = MonoSingleInstance<AccountManager>.Instance.Player.GateAutoSkill.IsEnable;
        SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.GATE_DEFENSE, data, BuffList, true);
        onClickExit();
    }

    protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
    {
        // Only the selected team's point updates the label and the buff price.
        if (TeamType != SelectTeamType)
            return;

        // The "#,#" format turns 12345 into "12,345", and turns 0 into an empty string.
        TeamBattlePoint.text = Point.ToString("#,#");

        NGUIManager.WidgetsSort(TeamBattlePointParent, 5, UIWidget.Pivot.Center);

        // The tier is Point divided by entry 0, using integer division, then clamped between entry
        // 1 and entry 2. With [1000, 5, 50], Point 23000 gives 23, and Point 2000 gives 2, which
        // is raised to 5.
        int iTemp = Mathf.Max( GateDefenceBuffPriceJson[1].AsInt, Mathf.Min( GateDefenceBuffPriceJson[2].AsInt, Point / GateDefenceBuffPriceJson[0].AsInt));

        UpdateBuffPrice(iTemp);
    }


    public void OnClickResetGate()
    {

    }
}
