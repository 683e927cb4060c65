/*
 * Runs the giant battle lobby. onInit builds thumbnail cells per team, finds the giant's name and
 * title labels, creates one kill-reward cell and sets the stamina price. Each UIUpdate resets
 * GiantBattleData, then fetches the giant view from the server only when no giant exists or its
 * time is negative, and otherwise redraws from cache. The view handler draws the giant and
 * restarts a countdown that fetches again once time runs out. Entering checks both PVE teams, a
 * creature count, resources and the giant before a battle request, whose reply runs a price
 * animation and then starts play.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

using UnityEngine;

public class Popup_GiantBattle : Popup_Battle<Popup_GiantBattle> 
{
    public SkeletonAnimation GiantSpine;
    //제한시간
    public UILabel TargetGiantRemainTimeLabel;

    /// <summary>
    /// Found by child object name in onInit, not set in the inspector.
    /// </summary>
    private UILabel TargetGiantNameLabel;
    private UILabel TargetGiantTitleLabel;

    public GameObject GiantNameObj;
    public GameObject GiantRemainTimeObj;

    //남은목숨Hp
    public UILabel TargetGiantHpLabel;
    public UISprite TargetGiantHpSprite;

    //사망시 부모
    public UIPanel UIParent;
    //배틀포인트
    public UILabel[] BattlePointLabels;
    //몹 레벨
    public UISprite GiantKillRewardBg;
    public UILabel GiantLevelLabel;
    /// <summary>
    /// Shows the chosen helper's mascot; every UIUpdate clears it.
    /// </summary>
    public Ctrl_Cell_CreatureThum f_creatureThum;
    //보상리스트
    List<Cell_ItemDefaultInfo> RewardCellList;
    //라우틴 (시간)갱신    
    bool IsEnableRoutine = false;
    /// <summary>
    /// Kept so a new countdown can stop the running one first.
    /// </summary>
    Coroutine timeRoutine;

    //코-오퍼 선택 콜라이더
    public BoxCollider f_colliderFriendPopup;
    //코-오퍼 닫기
    public Ctrl_MoveAnimation f_ctrl_moveAni;
    static Popup_GiantBattle()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_GiantBattle/Popup_GiantBattle";
    }

    public override bool IsEnablePopup
    {
        get
        {
            return MonoSingleInstance<AccountManager>.Instance.Player.IsOpenContent("GIANT_BATTLE");
        }
    }

    protected override void onInit()
    {
        base.onInit();

        IsAllTeamTypeBattlePoint = true;
        RewardCellList = new List<Cell_ItemDefaultInfo>();

        //Creature Cell
        GameObject obj = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;
        // Index i is cast to ENUM_TEAM_TYPE, so the order of CreatureTeamBg must match the enum
        // order from 0.
        for (int i = 0; i < CreatureTeamBg.Length; i++)
        {
            List<Cell_CreatureThum> cellList = InitCreatureTeam<Cell_CreatureThum>((ENUM_TEAM_TYPE)i, obj, CreatureTeamBg[i],
                new Vector3(-80f, 15f, 0f), new Vector3(136f, 0f, 0f), 3);

            for (int j = 0; j < cellList.Count; j++)
            {
                EventDelegate ed = new EventDelegate();
                cellList[j].ActiveButton(true);
                ed.Set(this, "onClickSquad");
                // parameters[0] carries the cell into onClickSquad, so that handler has to take
                // one parameter.
                ed.parameters[0].obj = cellList[j];
                cellList[j].button.onClick.Add(ed);
                cellList[j].cachedTransform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                cellList[j].AddGradeDepth = 20;
                cellList[j].GradeScale = 0.7f;
            }
        }

        Transform t = GiantNameObj.transform;

        // Every child must carry a UILabel; the two labels are told apart by their object names.
        for (int i = 0; i < t.childCount; i++)
        {
            UILabel wiget = t.GetChild(i).GetComponent<UILabel>();
            string wigetName = wiget.name;

            switch (wigetName)
            {
                case "Label_GiantTitle":
                TargetGiantTitleLabel = wiget;
                break;

                case "Label_GiantName":
                TargetGiantNameLabel = wiget;
                break;
            }
        }

        //보상정보 생성.
        GameObject obj2 = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;

        // One reward cell is made on the reward background, filled from entry 0 of the kill reward
        // list.
        for (int i = 0; i < 1; i++)
        {
            Cell_ItemDefaultInfo c = NGUITools.AddChild(GiantKillRewardBg.cachedGameObject, obj2).GetComponent<Cell_ItemDefaultInfo>();
            c.cachedTransform.localPosition = new Vector3(155, -1, 0);
            c.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 1f);
            RewardCellList.Add(c);
        }

        // The GiantBattleKillReward client data is parsed as JSON; the item amount set here is
        // later replaced by GiantPieceRewardCount.
        var KillReward = SimpleJSON.JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantBattleKillReward"));
        for (int i = 0; i < 1; i++)
        {
            var targetItem = SingleInstance<GameManager>.Instance.MakeObj(KillReward[i]);
            RewardCellList[i].UserObj = targetItem;
        }

        StageEnterPrice.setPrice(
        int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantBattleStamina")),
        Item.ENUM_ITEM_BUY_TYPE.STAMINA);
    }

    internal void SelectCoOperUser(User_Cooper m_UserData)
    {
        // Called when a cooperator cell is clicked; shows the user's mascot and stores the user in
        // GiantBattleData as the selected helper.
        f_creatureThum.SetCreature (m_UserData.m_user.Bag.MascotCreature);
        SingleInstance<GiantBattleData>.Instance.m_SelectedUser = m_UserData;
    }

    protected override void UIUpdate()
    {
        //코-오퍼 user/거인몹 초기화
        SingleInstance<GiantBattleData>.Instance.InitData();

        // Runs after GiantBattleData is reset, so the view starts with no helper and no giant
        // carried over.
        base.UIUpdate();
        // Lets onUse start the countdown; onClickExit clears it again.
        IsEnableRoutine = true;

        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("BattleModeTitle0"),
                                   GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[] { 
                                                                                                                Item.ENUM_ITEM_BUY_TYPE.GOLD,
                                                                                                                Item.ENUM_ITEM_BUY_TYPE.CASH,
                                                                                                                Item.ENUM_ITEM_BUY_TYPE.STAMINA,
                                                                                                                Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE});
        
        
        // Fetches from the server or redraws from cache, as UpdateGiantBattleData decides.
        requestBattleGiantData();


        // Clears the helper thumbnail to match the reset selection.
        f_creatureThum.SetCreature (null);
        HideUI();
    }

    public override void SceneUpdate()
    {
        base.SceneUpdate();

        // Runs the full UIUpdate again, which also resets the selected helper.
        UIUpdate();
    }

    protected override void onUse()
    {
        base.onUse();

        // Starts the countdown only between a UIUpdate and an exit.
        if (IsEnableRoutine == true)
        {
            // The running timer loop is stopped before a new one starts.
            if (timeRoutine != null) StopCoroutine(timeRoutine);
            timeRoutine = StartCoroutine(TimeCoroutine());
        }
    }

    //Popup_Battle 재정의
    protected override void onClickStageEnter()
    {
        //팀구성 체크
        if (CheckForTeamStatus(ENUM_TEAM_TYPE.PVE_1, true) && CheckForTeamStatus(ENUM_TEAM_TYPE.PVE_2, true))
        {
            //실제 구성 내용은 start에서 체크
            var creatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll(target =>target.IsParty(ENUM_TEAM_TYPE.PVE_1) || target.IsParty(ENUM_TEAM_TYPE.PVE_2));
           
            // Having fewer distinct creatures in PVE_1 or PVE_2 than the two join lists hold
            // together shows an error, e.g. 5 distinct creatures against 3 + 3 entries.
            int iSelectCount = getJoinCreatureInfoList(ENUM_TEAM_TYPE.PVE_1).Count + getJoinCreatureInfoList(ENUM_TEAM_TYPE.PVE_2).Count;
            if (creatureList.Count < iSelectCount)
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GiantBattleTeamError2"));
                return;
            }

            var giantInfo = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData;

            //에너지 체크
            if (MonoSingleInstance<AccountManager>.Instance.checkForResource(StageEnterPrice._type, StageEnterPrice._price) && CheckBuffPrice())
            {
                // A battle is requested only while time remains (0 or more) and HP is above zero;
                // zero HP shows the defeated-giant message, and otherwise time has run out and
                // confirming reloads the giant data.
                if (giantInfo.GiantRemainTime >= 0 && giantInfo.GiantNowHp > 0)
                {
                    var sendInfo = new Dictionary<string, string>();
					sendInfo.Add("buff_list", BuffNoParam());
                    // The chosen buffs and the helper number are sent as strings.
                    sendInfo.Add("coop_user_no", SingleInstance<GiantBattleData>.Instance.Cooper_No.ToString());
                    SingleInstance<NetworkManager>.Instance.requestApi("game_battle_giant/battle_giant_battle.php", sendInfo, responseGiantBattle);
                }
                else if (giantInfo.GiantNowHp <= 0)
                {
                    PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GiantBattleGiantError"));
                }
                else
                {
                    Popup_Confirm temppop = PopupInstance<Popup_Confirm>.Show();
                    temppop.setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("GiantBattleNewGiantNoti"),
                        SingleInstance<StringManager>.Instance.getString("Confirm"), requestBattleGiantData);
                }
            }
        }
        else
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GiantBattleTeamError1"));
            return;
        }
    }


    void responseGiantBattle(JSONNode data)
    {
        // The battle start data is stored first; the price animation then starts from the start
        // button and passes the same reply to BattleStart when done.
        SingleInstance<GiantBattleData>.Instance.SetJson_From_BattleStart(data);

        var Popup_Price = PopupInstance<Popup_PriceAnimation>.Show();
        Popup_Price.StartAnimation(BattleStartBtn.cachedTransform.position, data, BattleStart, new Popup_PriceAnimation.PriceData[] { new Popup_PriceAnimation.PriceData(StageEnterPrice._price, StageEnterPrice._type) });
    }


    void BattleStart(JSONNode data)
    {
        // The selected team type is saved on the player before play begins.
        MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType = SelectTeamType;
        SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.GIANT_BATTLE, data, BuffList);
    }



    void requestBattleGiantData()
    {
        // Both the server reply and the cached path end in responseBattleGiantView; only the
        // cached path also calls updatePopup.
        UpdateGiantBattleData(responseBattleGiantView, ResponseGiantBattleData);
    }


    void ResponseGiantBattleData()
    {
        responseBattleGiantView(null);
        updatePopup();
    }


    public static void UpdateGiantBattleData(Action<JSONNode> callback, Action NoneUpdateCallback)
    {
        // A missing giant or a negative remaining time counts as expired, so the view API is
        // called with no parameters; otherwise the cache callback runs if one is given.
        if (MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData == null || 
            MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.GiantRemainTime < 0)
        {
            SingleInstance<NetworkManager>.Instance.requestApi("game_battle_giant/battle_giant_view.php", null, callback);
        }
        else
        {
            if (NoneUpdateCallback != null)
                NoneUpdateCallback();
        }
    }


    private void responseBattleGiantView (JSONNode data)
    {
        // Reads the player's BattleGiantData, not the data argument, so it serves both the server
        // reply and the cached call with null.
        var battleGiant = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData;
        Giant giant = battleGiant.TargetGiant;
        SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(GiantSpine, giant.UserCreature);     
        int charno = giant.UserCreature.mInfo.CharNo;
        // Every other character number resets the spine to the origin, so an earlier shift does
        // not stay.
        switch(charno)
        {
            
            case 905: //크기가 큰 거인이라 중심에서 왼쪽으로 이동
                GiantSpine.SetLocalPos(-110,0,0);
                break;
            

            default:
                GiantSpine.SetLocalPos(0, 0, 0);            
            break;
       
        }

        GiantSpine.state.SetAnimation(0, "idle", true);

        if (giant != null)
        {
            GiantLevelLabel.text = string.Format("(Lv. {0})",battleGiant.GiantCurrentLevel.ToString());

            TargetGiantNameLabel.text = giant.GiantName;
            TargetGiantTitleLabel.text = giant.GiantTitle;

            // The fill is now / max as floats, e.g. 2500 of 10000 gives 0.25.
            TargetGiantHpSprite.fillAmount = (float)battleGiant.GiantNowHp / (float)battleGiant.GiantMaxHp;
            TargetGiantHpLabel.text = string.Format("{0}/{1}", battleGiant.GiantNowHp, battleGiant.GiantMaxHp);
            NGUIManager.WidgetsSort(GiantNameObj, 4, UIWidget.Pivot.Center);
        }

        //보상정보 갱신 생성.
        for (int i = 0; i < RewardCellList.Count; i++)
        {
            // Only cell 0, the kill reward, takes its amount from GiantPieceRewardCount; the item
            // is set back on the cell after the change.
            Item targetReward1 = RewardCellList[i].UserObj as Item;
            if (targetReward1 != null)
            {
                if (i == 0)
                {
                    targetReward1.ItemAmount = battleGiant.GiantPieceRewardCount;
                }
                RewardCellList[i].UserObj = targetReward1;
            }
        }
        // Each view response replaces the running timer loop with a new one.
        if (timeRoutine != null) StopCoroutine(timeRoutine);
        timeRoutine = StartCoroutine(TimeCoroutine());
        NGUIManager.WidgetsSort(GiantRemainTimeObj, 10, UIWidget.Pivot.Center);
    }

    System.Collections.IEnumerator TimeCoroutine()
    {
        var giant = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData;
        // Rewrites the label every 0.5 s from GiantRemainTime, which this loop does not change;
        // once it drops below 0 or data is missing, new data is requested. Example: 3725 s shows
        // 1:02:05.
        while(giant != null && giant.GiantRemainTime >= 0)
        {
            TimeSpan span = TimeSpan.FromSeconds(giant.GiantRemainTime);
            TargetGiantRemainTimeLabel.text = string.Format("{0}:{1}:{2}", (int)span.TotalHours, span.Minutes.ToString("00"), span.Seconds.ToString("00"));
            yield return new WaitForSeconds(0.5f);
        }
        requestBattleGiantData();

    }

    protected override void setBattlePointLabel(int Point, ENUM_TEAM_TYPE TeamType)
    {
        switch (TeamType)
        {
            case ENUM_TEAM_TYPE.PVE_1:
            // "#,#" groups thousands, so 12345 shows 12,345, and 0 gives an empty string; team
            // types other than PVE_1 and PVE_2 are ignored.
            BattlePointLabels[0].text = Point.ToString("#,#");
            break;

            case ENUM_TEAM_TYPE.PVE_2:
            BattlePointLabels[1].text = Point.ToString("#,#");
            break;

        }
                
    }


    protected override void onClickExit()
    {
        //친구선택창 닫기.
        if (f_colliderFriendPopup.enabled)
        {
            // While the picker's collider is enabled, exit only plays its close animation and the
            // popup stays open.
            f_ctrl_moveAni.StartAnimation_Once();
        }
        else
        {
            base.onClickExit();
            // Cleared so a later onUse does not restart the countdown.
            IsEnableRoutine = false;
        }
    }

    //거인공략 게이지 툴팁 
    public void OnClickTip()
    {
        // The tip string is a format whose {0} receives the giant's max level.
        var pop = PopupInstance<Popup_Confirm>.Show();
        pop.setMessage(string.Format(SingleInstance<StringManager>.Instance.getString("GiantBattleCurrentTip"), MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.GiantMaxLevel));
        pop.setTitle(SingleInstance<StringManager>.Instance.getString("GiantBattleCurrentTip_Title"));
    }
}
