/*
 * Builds the gate-defence popup. onInit turns client data into GateDefence and GateDefenceReward
 * models and creates a fixed set of cells. UIUpdate then redraws everything from the player's
 * account each time it runs, including from SceneUpdate. The gate and boss lists use
 * UltimateScroll with count and fill callbacks that read GateList and SelectedGate, so
 * SelectedGate must be set before the boss scroll refreshes. The battle button opens the battle
 * popup only for the gate in NOW status. The reset flow confirms a cash price, rechecks resources
 * and calls the reset API, and the response redraws the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_GateDefence : PopupInstance<Popup_GateDefence> {

    public UltimateScroll GateScroll;
    public UltimateScroll BossScroll;
    public UIButton GateDefenceBtn;
    public UIGrid RewardGrid;

    private Cell_ItemDefaultInfo WeekNowRewardCell;
    public UIGrid WeekRewardGrid;
    public UISprite WeekNextRewardSprite;
    public UILabel WeekCountLabel;
    private Cell_ItemDefaultInfo WeekNextRewardCell;



    /// <summary>
    /// Filled by GateScroll.setUltimateScroll on the first setGateList call. setGateCell addresses
    /// this list by CellIndex and GateList by index, so the two indices can differ.
    /// </summary>
    private List<Cell_GateInfo> GateCellList;
    private List<Cell_GateBossInfo> GateBossCellList;

    private List<Cell_ItemDefaultInfo> GateRewardCellList;
    private List<Cell_GateWeekReward> GateWeekRewardCellList;

    /// <summary>
    /// UIUpdate treats GateList index GateNo - 1 as the player's current gate.
    /// </summary>
    private List<GateDefence> GateList;
    private List<GateDefenceReward> GateRewardList;

    private GateDefence SelectedGate;

    /// <summary>
    /// These static settings are read by the PopupInstance base: the prefab path to load and the
    /// touch and background flags.
    /// </summary>
    static Popup_GateDefence()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_GateDefence/Popup_GateDefence";
    }

    public override bool IsEnablePopup
    {
        get
        {
            // The popup can be enabled only while the account reports the GATE_DEFENCE content as
            // open.
            return MonoSingleInstance<AccountManager>.Instance.Player.IsOpenContent("GATE_DEFENCE", true);
        }
    }


    protected override void onInit()
    {
        base.onInit();

        GateList = new List<GateDefence>();
        GateRewardList = new List<GateDefenceReward>();

        GateRewardCellList = new List<Cell_ItemDefaultInfo>();
        GateWeekRewardCellList = new List<Cell_GateWeekReward>();

        foreach (var item in SingleInstance<ClientDataManager>.Instance.getGateDefenceDicData())
        {
            GateDefence gate = new GateDefence(item.Value);
            GateList.Add(gate);
        }

        List<GateDefenceReward.InfoGateDefenceReward> rewardlist = SingleInstance<ClientDataManager>.Instance.getGateDefenceRewardData();

        for (int i = 0; i < rewardlist.Count; i++)
        {
            GateDefenceReward gatereward = new GateDefenceReward(rewardlist[i]);
            GateRewardList.Add(gatereward);
        }

        // One week-reward cell is created per reward tier. UIUpdate pairs
        // GateWeekRewardCellList[i] with GateRewardList[i] by index, so both lists must keep the
        // same length and order.
        GameObject goweek = Resources.Load("Prefabs/UI/Popup/Popup_GateDefence/Cell_GateWeekReward") as GameObject;

        for (int i = 0; i < GateRewardList.Count; i++)
        {
            Cell_GateWeekReward script = NGUITools.AddChild(WeekRewardGrid.cachedGameObject, goweek).GetComponent<Cell_GateWeekReward>();
            script.cachedTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            GateWeekRewardCellList.Add(script);
        }

        EventDelegate eventDelegate = new EventDelegate();
        // NGUI's EventDelegate binds by method name, so renaming onClickGateDefence would stop the
        // button from calling it.
        eventDelegate.Set(this,    "onClickGateDefence");
        GateDefenceBtn.onClick.Add(eventDelegate);


        GameObject go = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;

        // Exactly two reward cells are made. setSelectedGate fills at most the first two entries
        // of a gate's RewardList.
        for (int i = 0; i < 2; i++)
        {
            Cell_ItemDefaultInfo script = NGUITools.AddChild(RewardGrid.cachedGameObject, go).GetComponent<Cell_ItemDefaultInfo>();
            script.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            GateRewardCellList.Add(script);
        }



    }

    /// <summary>
    /// The default is replaced in onStart by client data. The reset cost is iPrice * (GateNo - 1),
    /// so iPrice 10 and GateNo 4 cost 30 cash.
    /// </summary>
    public int iPrice = 10;

    protected override void onStart()
    {
        base.onStart();

        GateDefenceBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_in"));
        // int.Parse throws if the client value is missing or not an integer.
        iPrice = int.Parse( SingleInstance<ClientDataManager>.Instance.getClientData("GateDefenceResetCostWeight"));


    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("GateDefenceTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);
        // The grid is repositioned before the loop reads cell positions, so the next-reward sprite
        // lands on laid-out positions.
        WeekRewardGrid.Reposition();

        // bJudge marks the first tier not yet reached, and the next-reward sprite moves onto that
        // cell. For example, with GateWeekCount 5 and tiers 3, 6 and 9, tier 3 is cleared and the
        // sprite sits on the tier 6 cell. If every tier is reached, the sprite is hidden.
        bool bJudge = false;
        for (int i = 0; i < GateWeekRewardCellList.Count; i++)
        {
            bool bClear = MonoSingleInstance<AccountManager>.Instance.Player.GateWeekCount >= GateRewardList[i].GateRewardCount;
            GateWeekRewardCellList[i].setUserWeekReward(GateRewardList[i], bClear);

            if (bJudge == false && bClear == false)
            {
                bJudge = true;
                WeekNextRewardSprite.cachedTransform.localPosition = GateWeekRewardCellList[i].cachedTransform.localPosition;
            } 
        }

        WeekNextRewardSprite.cachedGameObject.SetActive(bJudge);


        WeekCountLabel.text = CommonNew.StrBuilder.AppendFormat( SingleInstance<StringManager>.Instance.getString("GateDefenceWeekRewardNowGate"), MonoSingleInstance<AccountManager>.Instance.Player.GateWeekCount).ToString();

        HideUI();
        // The gate scroll moves to index GateNo - 1, the player's current gate.
        setGateList( MonoSingleInstance<AccountManager>.Instance.Player.GateNo - 1);

        // The index is clamped to 0..Count-1. With 10 gates, GateNo 11 selects index 9 and GateNo
        // 0 selects index 0.
        setSelectedGate(GateList[Mathf.Max(0, Mathf.Min(GateList.Count - 1,MonoSingleInstance<AccountManager>.Instance.Player.GateNo - 1))]);

        // Saved battle data is cleared for all three PVE teams on every redraw.
        List<Creature> tmpList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.PVE_1);

        for (int i = 0; i < tmpList.Count; i++)
        {
            tmpList[i].ClearSaveBattleDatas();
        }

        tmpList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.PVE_2);

        for (int i = 0; i < tmpList.Count; i++)
        {
            tmpList[i].ClearSaveBattleDatas();
        }

        tmpList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.PVE_3);
        for (int i = 0; i < tmpList.Count; i++)
        {
            tmpList[i].ClearSaveBattleDatas();
        }

        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing);
    }

    public override void SceneUpdate()
    {
        base.SceneUpdate();

        // Every scene update runs the full UIUpdate again.
        UIUpdate();
    }


    private void setSelectedGate(GateDefence gate)
    {
        SelectedGate = gate;

        // setBossList must run after SelectedGate is assigned, because getBossCount and
        // setBossCell read it.
        setBossList();

        for (int i = 0; i < GateRewardCellList.Count; i++)
        {
            // The first RewardList.Count cells are shown and the rest hidden. With one reward,
            // cell 0 shows it and cell 1 is hidden.
            if (SelectedGate.RewardList.Count > i)
            {
                GateRewardCellList[i].cachedGameObject.SetActive(true);
                GateRewardCellList[i].UserObj = SelectedGate.RewardList[i];
                continue;
            }
            GateRewardCellList[i].cachedGameObject.SetActive(false);
        }

        // Repositioning after the visibility changes lets the grid lay out only the active cells.
        RewardGrid.Reposition();

    }

    private int getGateCount()
    {
        return GateList.Count;
    }

    private void setGateCell(int CellIndex, int index)
    {
        GateCellList[CellIndex].UserGate = GateList[index];
    }

    private void setGateList(int Index)
    {

        // The first call creates the scroll cells with the count and fill callbacks. Later calls
        // only reposition and refresh.
        if (GateScroll.IsInit == false)
        {
            GameObject go = Resources.Load("Prefabs/UI/Popup/Popup_GateDefence/Cell_GateInfo") as GameObject;

            GateCellList = GateScroll.setUltimateScroll<Cell_GateInfo>(go, getGateCount, setGateCell);
        }

        GateScroll.ResetPosition(Index);
        // CallNotiAllCell refills the cells after the scroll jumps to Index.
        GateScroll.CallNotiAllCell();
    }

    private int getBossCount()
    {
        return SelectedGate.BossList.Count;
    }

    private void setBossCell(int CellIndex, int index)
    {
        GateBossCellList[CellIndex].UserCreature = SelectedGate.BossList[index];
    }

    private void setBossList()
    {
        if (BossScroll.IsInit == false)
        {
            GameObject go = Resources.Load("Prefabs/UI/Popup/Popup_GateDefence/Cell_GateBossInfo") as GameObject;

            GateBossCellList = BossScroll.setUltimateScroll<Cell_GateBossInfo>(go, getBossCount, setBossCell);
        }

        // The boss list returns to its first entry whenever a gate is selected.
        BossScroll.ResetPosition(0);
        BossScroll.CallNotiAllCell();
    }
      
    void onClickGateDefence()
    {

        // Only the gate in NOW status can be entered; any other selection shows an error message.
        if (SelectedGate.Status != GateDefence.ENUM_GATE_STATUS.NOW)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GateDefenceInErrorMessage"));
            return;
        }

        PopupInstance<Popup_GateDefenceBattle>.Show();
    }

    public void OnClickGateReset()
    {
        // When GateNo is 1, no gate has been passed, so there is nothing to reset.
        if ( MonoSingleInstance<AccountManager>.Instance.Player.GateNo - 1 == 0)
        {
            PopupInstance<Popup_Confirm>.Show().setMessage( SingleInstance<StringManager>.Instance.getString("NeedMoreGateDefence"));
            return;
        }

        if ( MonoSingleInstance<AccountManager>.Instance.Player.GateDefenceResetRemainCount == 0)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GateDefenceResetUnable"));
            return;
        }

        // The confirm popup shows the cost iPrice * (GateNo - 1) in cash and calls ResetGate on
        // confirmation.
        PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice( SingleInstance<StringManager>.Instance.getString("TITLE_MSG_RESET_GATEDEFENCE"), Color.white, SingleInstance<StringManager>.Instance.getString("MSG_GATEDEFENCE_RESET_CONFILRM", new string[] { MonoSingleInstance<AccountManager>.Instance.Player.GateDefenceResetRemainCount.ToString() }), SingleInstance<StringManager>.Instance.getString("Confirm"), ResetGate, Item.ENUM_ITEM_BUY_TYPE.CASH, iPrice * (MonoSingleInstance<AccountManager>.Instance.Player.GateNo-1),1);
    }
    void ResetGate()
    {
        // Resources are checked again before the reset API is called, which is sent with no
        // parameters.
        if (MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.CASH, iPrice * (MonoSingleInstance<AccountManager>.Instance.Player.GateNo - 1)))
            SingleInstance<NetworkManager>.Instance.requestApi("game_battle_gate_defence/gate_defence_reset.php", null, responeGateReset);
    }

    void responeGateReset(SimpleJSON.JSONNode obj)
    {
        // The response data is not read; the redraw reads the account's Player fields.
        UIUpdate();
    }

}
