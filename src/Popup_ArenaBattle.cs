/*
 * Runs the pre-fight screen of an arena round. The player fills three ARENA_BATTLE slots from a
 * seven-cell ARENA_SEVEN_KNIGHT roster, sees the opponent's drafted three and the win and lose
 * rewards, then starts the fight or abandons the run. setJsonData supplies the opponent and base
 * rewards, and assigning TargetUser fills the opponent row. UIUpdate refreshes the player's rows
 * and starts an intro: the two banners slide in, then the reward panels scale up, with
 * Popup_Prevent shown until the win panel finishes. Squad changes flow through UpdateSquad into
 * CheckForReady, which gates the battle button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class Popup_ArenaBattle : Popup_SquadSetting<Popup_ArenaBattle> 
{
    public UIButton BattleBtn;
    UISprite BattleBtnSprite;
    UILabel BattleLabel;

    public GameObject BattleTeamBg;
    GameObject MyBattlePointObj;
    public UISprite MyTeamFlagBg;
    public UISprite TargetTeamFlagBg;
    public GameObject MyTeamBg;
    public GameObject TargetTeamBg;
    public UILabel TargetNickLabel;
    public UILabel TargetBattlePointLabel;

    public UIPanel ParticlePanel;

    public UILabel TeamBattlePoint;
    public GameObject TeamBattlePointParent;

    public UISprite WinRewardBgSprite;
    public UISprite LoseRewardBgSprite;
    public UILabel WinRewardCountLabel;
    public UILabel LoseRewardCountLabel;
    Cell_ItemDefaultInfo WinRewardCell;
    Cell_ItemDefaultInfo LoseRewardCell;

    /// <summary>
    /// Base reward amounts from the arena_reward array, with index 0 for a win and index 1 for a
    /// loss. UpdateReward adds the event bonus on top when it draws the shown counts.
    /// </summary>
    int WinReward;
    int LoseReward;

    public Cell_GameEvent GameEventCell;

    GameObject TargetBattlePointObj;

    ParticleControl EletricParticle;
    /// <summary>
    /// Seven cells showing the ARENA_SEVEN_KNIGHT roster, the pool the three player slots draw
    /// from. CheckForReady counts the living members of this list.
    /// </summary>
    List<Cell_CreatureArenaThum> ArenaKnightList;
    List<Cell_CreatureThum> TargetDraftList;
    List<Cell_CreatureThum> MyCreatureThumList;

    /// <summary>
    /// Settings shared by every instance of this popup: no background, a background tap does not
    /// close it, _IsPreventTouch is set, and the prefab path the popup loads from.
    /// </summary>
    static Popup_ArenaBattle()
    {
        _IsBgExit = false;
        _IsBg = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_ArenaBattle";
    }

    User _TargetUser;
    /// <summary>
    /// Setting a non-null user refreshes the opponent row at once. Setting null only clears the
    /// field and leaves the previous opponent's cells and labels on screen.
    /// </summary>
    User TargetUser
    {
        get
        {
            return _TargetUser;
        }
        set
        {
            _TargetUser = value;
            if( TargetUser != null )
            {
                UpdateTargetUser();
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();

        SelectTeamType = ENUM_TEAM_TYPE.ARENA_BATTLE;
        SelectSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;

        ArenaKnightList = new List<Cell_CreatureArenaThum>();
        TargetDraftList = new List<Cell_CreatureThum>();

        BattleLabel = BattleBtn.GetComponentInChildren<UILabel>();
        BattleBtnSprite = BattleBtn.GetComponent<UISprite>();

        MyBattlePointObj = TeamBattlePoint.cachedTransform.parent.gameObject;
        TargetBattlePointObj = TargetBattlePointLabel.cachedTransform.parent.gameObject;

        // Builds the seven roster cells in two rows. The first three sit at y=120 with x -116, 0,
        // 116; at i==3 the position jumps to (-174,-68), giving a row of four at x -174, -58, 58,
        // 174.
        GameObject DraftCell = Resources.Load( "Prefabs/UI/Popup/Popup_Arena/Cell_CreatureArenaThum" ) as GameObject;
        Vector3 TargetPos = new Vector3(-116f, 120f, 0f);
        Vector3 AddPos = new Vector3(116f, 0f, 0f);
        for(int i = 0; i < 7; i++)
        {
            Cell_CreatureArenaThum ArenaKnight = NGUITools.AddChild(BattleTeamBg, DraftCell).GetComponent<Cell_CreatureArenaThum>();
            
            // Each cell gets its own delegate whose first parameter is the cell itself, so
            // onClickSquad receives whichever cell was tapped.
            EventDelegate SquadCallback = new EventDelegate();
            SquadCallback.Set(this, "onClickSquad");
            SquadCallback.parameters[0].obj = ArenaKnight;
            ArenaKnight.button.IsPlayButtonEffect = false;
            ArenaKnight.button.onClick.Add( SquadCallback );

            ArenaKnight.TeamType = ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT;

            if( i == 3)
            {
                TargetPos = new Vector3(-174f, -68f, 0f);
            }
            ArenaKnight.cachedTransform.localPosition = TargetPos;
            TargetPos += AddPos;

            ArenaKnightList.Add( ArenaKnight );
        }

        GameObject MyCell = Resources.Load( "Prefabs/UI/Popup/Common/Cell_CreatureThum" ) as GameObject;
        // Three player battle slots, built by the base class from x=-116 in steps of 116 at y=30.
        // They get the same per-cell click routing as the roster cells.
        MyCreatureThumList = InitCreatureTeam<Cell_CreatureThum>( SelectTeamType, MyCell, MyTeamBg, new Vector3(-116f, 30f, 0f), new Vector3(116f, 0f, 0f), 3 );
        for(int i = 0; i < MyCreatureThumList.Count; i++)
        {
            EventDelegate SquadCallback = new EventDelegate();
            SquadCallback.Set(this, "onClickSquad");
            SquadCallback.parameters[0].obj = MyCreatureThumList[i];
            MyCreatureThumList[i].button.IsPlayButtonEffect = false;
            MyCreatureThumList[i].button.onClick.Add( SquadCallback );
        }

        Vector3 PosArea = new Vector3(-116f, 0f, 0f);
        Vector3 AddArea = new Vector3(116f, 0f, 0f);
        // Three opponent cells at y=0 with x -116, 0, 116; only the third is flagged IsLastCell.
        // Taps on them reach onClickSquad, which opens Popup_CreatureBook for creatures the player
        // does not own.
        for(int i = 0; i < 3; ++i)
        {
            Cell_CreatureThum Cell = NGUITools.AddChild(TargetTeamBg, MyCell).GetComponent<Cell_CreatureThum>();
            Cell.TeamType = ENUM_TEAM_TYPE.ARENA_DRAFT;
            Cell.IsLastCell = (i + 1) == 3;

            EventDelegate SquadCallback = new EventDelegate();
            SquadCallback.Set(this, "onClickSquad");
            SquadCallback.parameters[0].obj = Cell;
            Cell.button.onClick.Add( SquadCallback );

            Cell.cachedTransform.localPosition = PosArea;
            PosArea += AddArea;

            TargetDraftList.Add( Cell );
        }

        {
            EventDelegate StartCallback = new EventDelegate();
            StartCallback.Set(this, "onClickStart");
            BattleBtn.onClick.Add( StartCallback );
        }
        
        GameObject EletricParticleObj = Resources.Load("Prefabs/Particle/UserBattleElectricEffect") as GameObject;
        EletricParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, EletricParticleObj).GetComponent<ParticleControl>();
        EletricParticle.cachedTransform.localPosition = new Vector3(288f, 0f, 0f);

        // The win and lose reward icons share one prefab, offset and 0.7 scale. The count on each
        // icon is turned off because the amounts are written to the separate count labels.
        GameObject ItemCell = Resources.Load( "Prefabs/UI/Common/Cell_ItemDefault" ) as GameObject;
        WinRewardCell = NGUITools.AddChild(WinRewardBgSprite.cachedGameObject, ItemCell).GetComponent<Cell_ItemDefaultInfo>();
        WinRewardCell.cachedTransform.localPosition = new Vector3(-44f, -14f, 0f);
        WinRewardCell.cachedTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        WinRewardCell.IsActiveCount = false;


        ItemCell = Resources.Load( "Prefabs/UI/Common/Cell_ItemDefault" ) as GameObject;
        LoseRewardCell = NGUITools.AddChild(LoseRewardBgSprite.cachedGameObject, ItemCell).GetComponent<Cell_ItemDefaultInfo>();
        LoseRewardCell.cachedTransform.localPosition = new Vector3(-44f, -14f, 0f);
        LoseRewardCell.cachedTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        LoseRewardCell.IsActiveCount = false;


        // Subscribes to the reward-up event; the callback stores the rate and redraws the rewards.
        GameEventCell.EventType = GameEvent.ENUM_EVENT_TYPE.BATTLE_MODE_REWARD_UP;
        GameEventCell.EventCallback = GameEventRate;
    }

    protected override void onStart()
    {
        base.onStart();

        BattleBtn.setEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_1"));
        BattleBtn.PushEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_battle_in_2"));
    }

    float EventRate;
    /// <summary>
    /// Receives the event multiplier. EventRate stays 0 until this runs, so rewards show their base
    /// amounts before the event reports a rate.
    /// </summary>
    void GameEventRate( float rate )
    {
        EventRate = rate;

        UpdateReward();
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        // Stops the spark effect so it plays only when the banners land in onFinishMoveEvent. It
        // is also set to the particle panel's sorting order so it draws at that panel's depth.
        EletricParticle.Stop();
        EletricParticle.SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

        bool IsChange = false;
        // Each removal sets IsChange, so the team is re-laid once after the loop rather than once
        // per creature.
        for(int i = 0; i < MyCreatureThumList.Count; ++i)
        {
            // HP 0 은 출진명단에서 제외
            if( MyCreatureThumList[i].UserCreature != null && MyCreatureThumList[i].UserCreature.NowHpPercent <= 0 )
            {
                TeamChangeCreature(MyCreatureThumList[i].UserCreature, SelectTeamType, false, true);
                IsChange = true;
            }
        }

        // Refills all seven roster cells in list order; cells beyond the roster's size are cleared
        // to null.
        List<Creature> CreatureList = AccountManager.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT);
        for(int i = 0; i < ArenaKnightList.Count; ++i)
        {
            if( CreatureList.Count > i )
            {
                ArenaKnightList[i].UserCreature = CreatureList[i];
            }
            else
            {
                ArenaKnightList[i].UserCreature = null;
            }
        }

        popupScript.AddGlobalNavi(StringManager.Instance.getString("ArenaTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, false, false, false,
                                  Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA );

        if( IsChange )
        {
            setTeamCreature();
        }

        // The reward panels start at zero scale and grow only after the banner slide, so they are
        // invisible during the first part of the intro.
        WinRewardBgSprite.cachedTransform.localScale = Vector3.zero;
        LoseRewardBgSprite.cachedTransform.localScale = Vector3.zero;
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UserBattle", "scroll");

        // The opponent banner starts at y=-584 and slides to -384, and the player banner starts at
        // 584 and slides to 374, both in 0.5 s with easeInExpo.
        Transform TargetTeamFlagBgTrans = TargetTeamFlagBg.cachedTransform;
        TargetTeamFlagBgTrans.localPosition = new Vector3( TargetTeamFlagBgTrans.localPosition.x, -584f, TargetTeamFlagBgTrans.localPosition.z );

        Hashtable TargetTeamFlagBgParam = new Hashtable();
        {
            TargetTeamFlagBgParam.Add("looptype", iTween.LoopType.none);
            TargetTeamFlagBgParam.Add("islocal", true);
            TargetTeamFlagBgParam.Add("easetype", iTween.EaseType.easeInExpo);
            TargetTeamFlagBgParam.Add("delay", 0f);
            TargetTeamFlagBgParam.Add("time", 0.5f);
            TargetTeamFlagBgParam.Add("position", new Vector3(TargetTeamFlagBgTrans.localPosition.x, -384f, TargetTeamFlagBgTrans.localPosition.z));
        }
        iTween.MoveTo(TargetTeamFlagBg.cachedGameObject, TargetTeamFlagBgParam);

        Transform MyTeamFlagBgTrans = MyTeamFlagBg.cachedTransform;
        MyTeamFlagBgTrans.localPosition = new Vector3( MyTeamFlagBgTrans.localPosition.x, 584f, MyTeamFlagBgTrans.localPosition.z );

        Hashtable MyTeamFlagBgParam = new Hashtable();
        {
            MyTeamFlagBgParam.Add("looptype", iTween.LoopType.none);
            MyTeamFlagBgParam.Add("islocal", true);
            MyTeamFlagBgParam.Add("easetype", iTween.EaseType.easeInExpo);
            MyTeamFlagBgParam.Add("delay", 0f);
            MyTeamFlagBgParam.Add("time", 0.5f);
            MyTeamFlagBgParam.Add("position", new Vector3(MyTeamFlagBgTrans.localPosition.x, 374f, MyTeamFlagBgTrans.localPosition.z));
            // Only the player banner's tween has a completion callback. When it ends, iTween sends
            // onFinishMoveEvent to this popup's object, which starts the next intro step.
            MyTeamFlagBgParam.Add( "oncompletetarget", cachedGameObject);
            MyTeamFlagBgParam.Add( "oncomplete", "onFinishMoveEvent");
        }
        iTween.MoveTo(MyTeamFlagBg.cachedGameObject, MyTeamFlagBgParam);

        UpdateReward();

        // Shown here and hidden in onFinishScaleEvent, so it spans the whole intro of about one
        // second: a 0.5 s slide plus a 0.5 s scale.
        PopupInstance<Popup_Prevent>.Show();

        UpdateSquad();

        HideUI();

        SingleInstance<SoundManager>.Instance.PlayLobbyBgm();
    }

    /// <summary>
    /// Expects an arena_user object and an arena_reward array with at least two numbers, win first.
    /// Assigning TargetUser fills the opponent row through its setter, and the rewards are then
    /// redrawn with the new base amounts.
    /// </summary>
    public void setJsonData( JSONNode data )
    {
        User targetUser = new User();
        targetUser.setJsonData( data["arena_user"] );
        TargetUser = targetUser;


        JSONNode Reward = data["arena_reward"];
        WinReward = Reward[0].AsInt;
        LoseReward = Reward[1].AsInt;

        UpdateReward();
    }

    /// <summary>
    /// Second intro step: both reward panels grow to full scale over 0.5 s with an easeOutBack
    /// overshoot while the sound and spark effect play. Only the win panel's tween calls back to
    /// end the intro in onFinishScaleEvent; both tweens have the same length.
    /// </summary>
    void onFinishMoveEvent()
    {
        Hashtable RewardScaleParam = new Hashtable();
        {
            RewardScaleParam.Add("looptype", iTween.LoopType.none);
            RewardScaleParam.Add("islocal", true);
            RewardScaleParam.Add("easetype", iTween.EaseType.easeOutBack);
            RewardScaleParam.Add("delay", 0f);
            RewardScaleParam.Add("time", 0.5f);
            RewardScaleParam.Add("scale", Vector3.one);
            RewardScaleParam.Add( "oncompletetarget", cachedGameObject);
            RewardScaleParam.Add( "oncomplete", "onFinishScaleEvent");
        }
        iTween.ScaleTo(WinRewardBgSprite.cachedGameObject, RewardScaleParam);

        Hashtable LoseRewardScaleParam = new Hashtable();
        {
            LoseRewardScaleParam.Add("looptype", iTween.LoopType.none);
            LoseRewardScaleParam.Add("islocal", true);
            LoseRewardScaleParam.Add("easetype", iTween.EaseType.easeOutBack);
            LoseRewardScaleParam.Add("delay", 0f);
            LoseRewardScaleParam.Add("time", 0.5f);
            LoseRewardScaleParam.Add("scale", Vector3.one);
        }
        iTween.ScaleTo(LoseRewardBgSprite.cachedGameObject, LoseRewardScaleParam);

        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_UserBattle", "bomb");
        EletricParticle.Play();
    }

    void onFinishScaleEvent()
    {
        PopupInstance<Popup_Prevent>.Hide();
    }

    protected override void onClickSquad(Cell_Creature obj)
    {
        // Taps do nothing on empty cells or on the player's own creatures at 0 HP or below. The
        // opponent's creatures can still be inspected at any HP.
        if( obj.UserCreature == null || ( obj.UserCreature.NowHpPercent <= 0 && obj.UserCreature.TargetUser == AccountManager.Instance.Player ) )
        {
            return;
        }

        Creature CreatureObj = obj.UserCreature;
        if( obj.UserCreature.TargetUser != AccountManager.Instance.Player )
        {
            PopupInstance<Popup_CreatureBook>.Show().setPopup( CreatureObj, null, false) ;
        }
        else
        {
            base.onClickSquad(obj);
        }
    }

    void UpdateTargetUser()
    {
        // Fills the three opponent cells from the opponent's ARENA_DRAFT team. It also copies each
        // creature's draft position into its ARENA_BATTLE position, so the opponent's battle
        // lineup follows its draft order.
        List<Creature> TargetCreatureList = TargetUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_DRAFT);

        for(int i = 0; i < TargetDraftList.Count; ++i)
        {
            if( TargetCreatureList.Count > i )
            {
                TargetDraftList[i].UserCreature = TargetCreatureList[i];

                TargetCreatureList[i].setCreatureTeamPos( ENUM_TEAM_TYPE.ARENA_BATTLE, TargetCreatureList[i].getCreatureTeamPos(ENUM_TEAM_TYPE.ARENA_DRAFT) );
            }
            else
            {
                TargetDraftList[i].UserCreature = null;
            }
        }

        // The opponent's draft-team battle point is shown with group separators, so 12345 becomes
        // 12,345 and 0 gives an empty string under the #,# format. The label row is then re-laid
        // with 3-unit gaps.
        TargetBattlePointLabel.text = UserBag.getBattlePointCreatureList(  TargetCreatureList, -1 ).ToString("#,#");
        NGUIManager.WidgetsSort( TargetBattlePointObj, 3f, UIWidget.Pivot.Left );

        TargetNickLabel.text = TargetUser.NickName;
    }

    protected override bool IsCompareTeam(ENUM_TEAM_TYPE TeamType)
    {
        return true;
    }

    protected override void onClickExit ()
    {
        // Exit only asks for confirmation; the teardown happens in ResponseExitCallback once the
        // player confirms.
        PopupInstance<Popup_Confirm>.Show().setPopupConfirm(null, Color.white, StringManager.Instance.getString("ArenaBattleStopMessage"), StringManager.Instance.getString("Confirm"), ResponseExitCallback );
    }

    void ResponseExitCallback()
    {
        // Abandoning the run clears every roster creature's saved battle data and sets each
        // ARENA_BATTLE member to team position 0.
        List<Creature> MyCreatureList = AccountManager.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT);
        for(int i = 0; i < MyCreatureList.Count; ++i)
        {
            MyCreatureList[i].ClearSaveBattleDatas();
        }

        List<Creature> DraftCreatureList = AccountManager.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_BATTLE);
        for( int i = 0; i < DraftCreatureList.Count; ++i)
        {
            DraftCreatureList[i].setCreatureTeamPos( ENUM_TEAM_TYPE.ARENA_BATTLE, 0);
        }

        // Inside PlayGameScene, a run past round 1 is closed on the server and ends on the result
        // popup, while a run still in round 1 just pops the scene. Elsewhere the popup closes
        // through the base exit.
        if( Scene.FocusSceneName.CompareTo("PlayGameScene") == 0 )
        {
            if( AccountManager.Instance.Player.ArenaData.UserArenaRound > 1 )
            {
                SingleInstance<NetworkManager>.Instance.requestApi("game_battle_arena/battle_arena_end.php", null, ResponseArenaEnd, Popup_Loading.LoadingType.Basic);

                return;
            }
            else
            {
                Scene.PopScene();
            }
        }
        else
        {
            base.onClickExit();
        }
    }

    void ResponseArenaEnd( JSONNode data )
    {
        // Shows the results from the player's stored ArenaBattleHistory; the response body itself
        // is not read.
        PopupInstance<Popup_ArenaBattleResult>.Show().setBattleHistory( AccountManager.Instance.Player.ArenaBattleHistory );
    }

    void ResponseBattleEnd( JSONNode data )
    {

    }

    /// <summary>
    /// After the base refresh, each roster cell is assigned its own creature again. The battle
    /// button is then re-checked and the battle-point row is re-laid with 3-unit gaps.
    /// </summary>
    protected override void UpdateSquad()
    {
        base.UpdateSquad();

        for(int i = 0; i < ArenaKnightList.Count; ++i)
        {
            ArenaKnightList[i].UserCreature = ArenaKnightList[i].UserCreature;
        }

        CheckForReady();

        NGUIManager.WidgetsSort( MyBattlePointObj, 3f, UIWidget.Pivot.Left );
    }

    /// <summary>
    /// Enables battle only when the squad holds as many creatures as can be filled. Living roster
    /// members are counted up to the slot count of 3, then one is subtracted per filled slot. With
    /// 5 living and 3 filled, 3-3=0 enables it; with 2 living and 1 filled, 2-1=1 keeps it
    /// disabled.
    /// </summary>
    void CheckForReady()
    {
        int ReadyCount = 0;
        for(int i = 0; i < ArenaKnightList.Count; ++i)
        {
            if( ArenaKnightList[i].UserCreature != null && ArenaKnightList[i].UserCreature.NowHpPercent > 0 )
            {
                ++ReadyCount;
                
                if( ReadyCount == MyCreatureThumList.Count )
                {
                    break;
                }
            }
        }

        for(int i = 0; i < MyCreatureThumList.Count; ++i)
        {
            if( MyCreatureThumList[i].UserCreature != null )
            {
                --ReadyCount;
            }
        }

        if( ReadyCount == 0 )
        {
            // The current round number is formatted into the button text. The ready and waiting
            // states differ in text, sprite and whether the button takes clicks.
            BattleLabel.text = CommonNew.StrBuilder.AppendFormat(StringManager.Instance.getString("ArenaBattleFight"), AccountManager.Instance.Player.ArenaData.UserArenaRound).ToString();
            BattleBtnSprite.spriteName = "scale_enter_btn_bg";
            BattleBtn.normalSprite = BattleBtnSprite.spriteName;
            BattleBtn.enabled = true;
        }
        else
        {
            BattleLabel.text = CommonNew.StrBuilder.AppendFormat(StringManager.Instance.getString("ArenaBattleWait"), AccountManager.Instance.Player.ArenaData.UserArenaRound).ToString();
            BattleBtnSprite.spriteName = "scale_enter_btn_bg2";
            BattleBtn.normalSprite = BattleBtnSprite.spriteName;
            BattleBtn.enabled = false;
        }
    }

    void onClickStart()
    {
        // A battle needs at least one ARENA_BATTLE creature; without one, an error message appears
        // and the popup stays open.
        if( AccountManager.Instance.Player.Bag.SelectCreatureList( ENUM_TEAM_TYPE.ARENA_BATTLE ).Count == 0)
        {
            PopupInstance<Popup_Message>.Show().setMessage(StringManager.Instance.getString("ArenaBattleError"), null);
            return;
        }

        // Battle data is prepared against the opponent only when one was set, but the popup closes
        // either way.
        if( TargetUser != null )
        {
            SingleInstance<PlayGameManager>.Instance.ReadyBattleDataForUser( BattleStageMode.ARENA_BATTLE, TargetUser );
        }

        base.onClickExit();
    }

    protected override void setBattlePointLabel( int Point, ENUM_TEAM_TYPE TeamType)
    {
        // Only the ARENA_BATTLE team's battle point is shown; reports for other team types are
        // ignored.
        if( TeamType != SelectTeamType )
        {
            return;
        }

        TeamBattlePoint.text = Point.ToString("#,#");
    }

    /// <summary>
    /// Each shown count is base plus floor(base × EventRate). A win reward of 10 with rate 0.25
    /// gives 10 + floor(2.5) = x12, and with rate 0 it shows the base. Both cells show the same
    /// reward item from ArenaData.
    /// </summary>
    void UpdateReward()
    {
        Arena ArenaData = AccountManager.Instance.Player.ArenaData;

        WinRewardCell.UserObj = ArenaData.ArenaReward;
        WinRewardCountLabel.text = CommonNew.StrBuilder.AppendFormat("x{0}", WinReward + Mathf.FloorToInt(WinReward * EventRate)).ToString();

        LoseRewardCell.UserObj = ArenaData.ArenaReward;
        LoseRewardCountLabel.text = CommonNew.StrBuilder.AppendFormat("x{0}", LoseReward + Mathf.FloorToInt(LoseReward * EventRate)).ToString();
    }
}
