/*
 * Runs the arena battle end popup: the win, draw or lose banner, the team thumbnails, the garnet
 * reward, and buttons to end the arena run or fight the next round. onInit builds three thumbnail
 * cells and two particles, sets their widgets to alpha 0 and drops the button row 300 units.
 * setResultData picks the banner atlas and decides whether the next-round button is offered.
 * UIUpdate fills the thumbnails, resets the effects and starts the sequence: a win adds a particle
 * circling while decoration arcs fill, then the banner scales and fades in, the thumbnails pop in,
 * the reward fades in and the buttons slide back up. Both buttons call server APIs and open the
 * next popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_ArenaResult : PopupInstance<Popup_ArenaResult>
{    
    // 넘어간다는 버튼의 하위 라벨 표기 변경
    public UIButton ArenaStopButton;            // arenaQuit
    public UIButton ArenaStartButton;           // arenaNext(팝스테이지-라운드)
    /// <summary>
    /// Label under the next-round button. setResultData writes the round text into it.
    /// </summary>
    UILabel ArenaRoundLabel;

    public CommonPrice ArenaRewardPrice;
    
    // 전투 결과 메시지 스프라이트
    public UISprite ArenaResultSprite;
    public Common_Action ArenaResultAction;
    public Common_Cached ArenaResultCached;

    public UIGrid CreatureGrid;
    public UIPanel ParticlePanel;
    // 원 장식 
    public UISprite[] DecoSprite;

    ParticleControl CircleParticle;
    ParticleControl ResultParticle;
    
    public ActionLine ActionLineEffect;

    public Transform ArenaButtonTrans;

    // 보상 아이템
    public GameObject RewardInfo1;

    /// <summary>
    /// Widgets gathered in onInit and held at alpha 0 until ResultShowEffectRator fades them in.
    /// </summary>
    UIWidget[] creatureThumWigets;
    UIWidget[] reward1Wigets; 

    /// <summary> 이벤트 활성화 시 나타나는 쿠폰 및 가챠에 대한 정보 </summary>
    public UISprite HotEventSprite;
    public UILabel timeOverLabel;

    /// <summary>
    /// Read once at init from BattleDataManager. It decides whether the circle effect plays and
    /// whether the time-over label can appear.
    /// </summary>
    bool WinResult;

    List<Cell_CreatureThum> CreatureThumList;

    static Popup_ArenaResult()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_ArenaResult";
	}

	public Popup_ArenaResult()
	{
	}
    
    protected override void onInit()
    {
        base.onInit();

        IsEnableExit = false;

        WinResult = SingleInstance<BattleDataManager>.Instance.IsBattleWin;

        timeOverLabel.alpha = 0;
        
        CreatureThumList = new List<Cell_CreatureThum>();

        ArenaRoundLabel = ArenaStartButton.GetComponentInChildren<UILabel>();
        // The button row starts 300 units below its place, and the end of ResultShowEffectRator
        // tweens it back up by 300.
        ArenaButtonTrans.localPosition += new Vector3(0, -300, 0);

        EventDelegate clickArenaStop = new EventDelegate();
        clickArenaStop.Set(this, "onClickArenaStop");
        ArenaStopButton.onClick.Add(clickArenaStop);

        EventDelegate clickArenaStart = new EventDelegate();
        clickArenaStart.Set(this, "onClickArenaStart");
        ArenaStartButton.onClick.Add(clickArenaStart);

        GameObject thumObj = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;

        // Builds three thumbnail cells. Only the third is flagged as the last cell, and their
        // buttons are disabled so they only display.
        for (int i = 0; i < 3; i++)
        {
            Cell_CreatureThum CreatureThum = NGUITools.AddChild(CreatureGrid.cachedGameObject, thumObj).GetComponent<Cell_CreatureThum>();
            CreatureThum.TeamType = ENUM_TEAM_TYPE.ARENA_BATTLE;
            CreatureThum.IsLastCell = i + 1 == 3;
            CreatureThum.button.isEnabled = false;
            CreatureThumList.Add(CreatureThum);
        }

        // Collects every widget under the grid, including the thumbnails' own child widgets, so
        // the whole block fades together.
        creatureThumWigets = CreatureGrid.GetComponentsInChildren<UIWidget>();

        for (int i = 0; i < creatureThumWigets.Length; i++)
        {
            creatureThumWigets[i].alpha = 0;
        }

        reward1Wigets = RewardInfo1.GetComponentsInChildren<UIWidget>();

        for (int i = 0; i < reward1Wigets.Length; i++)
        {
            reward1Wigets[i].alpha = 0;
        }

        GameObject particleObj = Resources.Load("Prefabs/Particle/BattleResultParticle") as GameObject;

        CircleParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, particleObj).GetComponent<ParticleControl>();
        CircleParticle.cachedTransform.localPosition = new Vector3(0, 144, 0);

        GameObject particleObj2 = Resources.Load("Prefabs/Particle/BattleFinishTextParticle") as GameObject;

        ResultParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, particleObj2).GetComponent<ParticleControl>();
        ResultParticle.cachedTransform.localPosition = new Vector3(0, 110, 0);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        // Cells beyond the team size are hidden. With two creatures, the third cell is
        // deactivated. Reposition runs after the activation changes so the grid lays out the new
        // set.
        List<Creature> creatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_BATTLE);
        
        for (int i = 0; i < CreatureThumList.Count; i++)
        {
            if (creatureList.Count > i)
            {
                CreatureThumList[i].cachedGameObject.SetActive(true);
                CreatureThumList[i].UserCreature = creatureList[i];
            }
            else
            {
                CreatureThumList[i].cachedGameObject.SetActive(false);
            }
        }

        CreatureGrid.Reposition();

        // Both particles are stopped and given the particle panel's sorting order, so they stay
        // idle and render in front until the sequence plays them.
        CircleParticle.Stop();
        CircleParticle.SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
        ResultParticle.Stop();
        ResultParticle.SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

        // The banner starts invisible at zero scale. arenaResultEffect grows it and fades it in.
        ArenaResultSprite.alpha = 0;
        ArenaResultSprite.cachedTransform.localScale = new Vector3(0, 0, 0);

        // The decoration arcs start empty. onUpdateEffect fills them, which happens only on a win.
        for (int i = 0; i < DecoSprite.Length; i++)
        {
            DecoSprite[i].fillAmount = 0f;
        }

        HotEventSprite.cachedGameObject.SetActive(false);
        
        StartCoroutine(WaitForEffect());
    }

    /// <summary>
    /// Five null yields put the effects five frames after UIUpdate. A win runs the circle effect
    /// and the banner together; any other result runs only the banner.
    /// </summary>
    IEnumerator WaitForEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return null;
        }

        if (WinResult)
        {
            StartEffect();
            arenaResultEffect();
        }
        else
        {
            arenaResultEffect();
        }
    }

    void StartEffect()
    {
        SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_battlemode_light", true);

        // Angle 0 gives sin 0 and cos 1, so the particle starts at (0, 364). That is the top of a
        // circle of radius 220 centred at y 144.
        float angle = Mathf.Sin(0);
        float angle1 = Mathf.Cos(0);
        float z = 0;
        CircleParticle.cachedTransform.localPosition = new Vector3(angle * 220, angle1 * 220 + 144, z);
        CircleParticle.Play();

        // ValueTo sweeps 0 to 360 linearly over one second, calling onUpdateEffect(float) on this
        // object each update.
        Hashtable moveToHash = new Hashtable();
        moveToHash.Add("looptype", iTween.LoopType.none);
        moveToHash.Add("easetype", iTween.EaseType.linear);
        moveToHash.Add("time", 1f);
        moveToHash.Add("delay", 0f);
        moveToHash.Add("onupdatetarget", cachedGameObject);
        moveToHash.Add("onupdate", "onUpdateEffect");
        moveToHash.Add("oncompletetarget", cachedGameObject);
        moveToHash.Add("from", 0f);
        moveToHash.Add("to", 360f);
        iTween.ValueTo(cachedGameObject, moveToHash);

        ActionLineEffect.SetLineDrawTarget(CircleParticle.cachedTransform);
    }

    /// <summary>
    /// x = sin·220 and y = cos·220 + 144 move the particle clockwise from the top; at 90° it sits
    /// at (220, 144). Arc 0 fills over 30°–150° and arc 1 over 210°–330°, so at 90° arc 0 is at (90
    /// − 30) / 120 = 0.5. DecoSprite needs at least two entries.
    /// </summary>
    void onUpdateEffect(float value)
    {
        float angle = Mathf.Sin(value * Mathf.Deg2Rad);
        float angle1 = Mathf.Cos(value * Mathf.Deg2Rad);
        float z = 0;
        CircleParticle.cachedTransform.localPosition = new Vector3(angle * 220, angle1 * 220 + 144, z);

        for (int i = 0; i < 2; i++)
        {
            switch (i)
            {
                case 0:
                    DecoSprite[i].fillAmount = (value - 30) / 120;
                    continue;
                case 1:
                    DecoSprite[i].fillAmount = (value - 210) / 120;
                    continue;
            }
        }
    }
    
    /// <summary>
    /// Scales the banner to 1.2 and fades it in, each over 0.5 s after a 0.3 s delay. The scale's
    /// finish callback continues the sequence.
    /// </summary>
    void arenaResultEffect()
    {
        float changeTime = 0.5f;
        float changeDelay = 0.3f;

        ActionFinishDelegate finishDel = new ActionFinishDelegate(onFinishResultEffect);
        ArenaResultAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeInOut, ArenaResultCached, new Vector3(1.2f, 1.2f, 1f), changeTime,changeDelay,finishDel);
        ArenaResultAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, ArenaResultSprite, 1f, changeTime, changeDelay);
    }

    /// <summary>
    /// Settles the banner back to scale 1, passing 0 and 0.2 in the time and delay slots used
    /// above. It then starts the thumbnail and reward reveal right away.
    /// </summary>
    void onFinishResultEffect(GameObject targetObj)
    {
        ResultParticle.Play();
        ArenaResultAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeIn, ArenaResultCached, new Vector3(1f, 1f, 1f), 0, 0.2f);
        ResultShowEffect();
    }

    void onUpdateEffect()
    {

    }
    
    void onClickArenaStop()
    {
        // The reply is not read. The next popup shows the player's stored ArenaBattleHistory.
        SingleInstance<NetworkManager>.Instance.requestApi("game_battle_arena/battle_arena_end.php", null, new Action<SimpleJSON.JSONNode>(ResponseArenaStop), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
    }

    void ResponseArenaStop(SimpleJSON.JSONNode data)
    {
        Popup_ArenaBattleResult popup = PopupInstance<Popup_ArenaBattleResult>.Show();
        popup.setBattleHistory(MonoSingleInstance<AccountManager>.Instance.Player.ArenaBattleHistory);
    }
    /// <summary>
    /// 팝업스테이지-라운드
    /// </summary>
    void onClickArenaStart()
    {
        SingleInstance<NetworkManager>.Instance.requestApi("game_battle_arena/battle_arena_next.php", null, new Action<SimpleJSON.JSONNode>(responseTargetUser), Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
    }

    void responseTargetUser(SimpleJSON.JSONNode data)
    {
        // A reply without an "error" key opens the battle popup with that data. Any error shows
        // the ArenaNoUserMessage text instead.
        if (data["error"] == null)
        {
            Popup_ArenaBattle popup = PopupInstance<Popup_ArenaBattle>.Show();
            popup.setJsonData(data);
        }
        else
        {
            Popup_Message msgPopup = PopupInstance<Popup_Message>.Show();
            msgPopup.setMessage(SingleInstance<StringManager>.Instance.getString("ArenaNoUserMessage"));
        }
    }

    /// <summary>
    /// The next-round button stays only if some creature in the ARENA_SEVEN_KNIGHT team has HP
    /// above zero and ArenaData.IsNextRound is set. For example, UserArenaRound 2 fills the label
    /// format with 3. Otherwise the button is hidden and Stop is centred at x 0.
    /// </summary>
    public void setResultData(SimpleJSON.JSONNode data)
    {
        List<Creature> list = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT);

        bool IsArenaNext = false;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].NowHpPercent > 0)
            {
                IsArenaNext = true;
                break;
            }
        }

        if (IsArenaNext && MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.IsNextRound)
        {
            ArenaRoundLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ArenaBattleReady"), (MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.UserArenaRound + 1)).ToString();	
        }
        else
        {
            ArenaStartButton.cachedGameObject.SetActive(false);
            Vector3 pos = ArenaStopButton.cachedTransform.localPosition;
            pos.x = 0;
            ArenaStopButton.cachedTransform.localPosition = pos;
        }

        // The win banner is the default. Only DRAW and LOSE replace it, so any other status shows
        // the win art.
        string bundleName = "UI_BattleResultPopup_Win_Atlas";
        string spriteName = "win";

        switch (SingleInstance<BattleDataManager>.Instance.IsBattleResultStatus)
        {
            case BattleDataManager.ENUM_BATTLE_RESULT.DRAW:
                bundleName = "UI_BattleResultPopup_Draw_Atlas";
                spriteName = "draw";
                break;
            case BattleDataManager.ENUM_BATTLE_RESULT.LOSE:
                bundleName = "UI_BattleResultPopup_Lose_Atlas";
                spriteName = "lose";
                break;
        }

        // The bundle name is used both as the bundle and as the asset name inside it.
        UIAtlas atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(bundleName, bundleName);
        ArenaResultSprite.atlas = atlas;
        ArenaResultSprite.spriteName = spriteName;
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(ArenaResultSprite, 1f);

        ArenaRewardPrice.setPrice(MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.UserArenaResultReward, Item.ENUM_ITEM_BUY_TYPE.GARNET);

    }

    void ResultShowEffect()
    {
        StartCoroutine(ResultShowEffectRator(creatureThumWigets, reward1Wigets));
    }

    /// <summary>
    /// Order of the reveal: the time-over label fades in only on a non-win with the battle timer
    /// expired, and the thumbnail widgets fade over 0.5 s. Each grid child is then zeroed and
    /// popped by PingPong 0.15 s apart, so three children take 0.45 s. After a 0.5 s wait the
    /// reward fades in, and after another 0.5 s wait the hot-event sprite appears if HOT_EVENT
    /// exists. Last, the buttons slide up.
    /// </summary>
    IEnumerator ResultShowEffectRator(UIWidget[] creatureInfoWigets, UIWidget[] rewardInfoWigets)
    {
        float delayDuration = 0.5f;

        if (WinResult == false && SingleInstance<BattleDataManager>.Instance.getSceneControl().battleTimer.IsTimeOver)
        {
            StartCoroutine(TargetWigetsFadeInRator(new UIWidget[]{timeOverLabel}, delayDuration));
        }

        StartCoroutine(TargetWigetsFadeInRator(creatureInfoWigets, delayDuration));

        List<Transform> creatureChildList = CreatureGrid.GetChildList();

        for (int i = 0; i < creatureChildList.Count; i++)
        {
            creatureChildList[i].localScale = new Vector3(0, 0, 0);
        }

        for (int i = 0; i < creatureChildList.Count; i++)
        {
            StaticCoroutine.Instance.PingPong(creatureChildList[i].gameObject, 0f);

            yield return new WaitForSeconds(0.15f);
        }

        yield return new WaitForSeconds(delayDuration);

        StartCoroutine(TargetWigetsFadeInRator(rewardInfoWigets, delayDuration));

        yield return new WaitForSeconds(delayDuration);

        HotEventSprite.cachedGameObject.SetActive(SingleInstance<PlayGameManager>.Instance.jsonNode["HOT_EVENT"] != null);

        // Adding 300 cancels the 300-unit drop made in onInit. The move takes one second with a
        // quartic ease-out.
        Vector3 offetPos = ArenaButtonTrans.localPosition + new Vector3(0, 300, 0);

        Hashtable startHash = new Hashtable();
        startHash.Add("looptype", iTween.LoopType.none);
        startHash.Add("islocal", true);
        startHash.Add("easetype", iTween.EaseType.easeOutQuart);
        startHash.Add("time", 1f);
        startHash.Add("delay", 0);
        startHash.Add("position", offetPos);
        iTween.MoveTo(ArenaButtonTrans.gameObject, startHash);
    }

    void ArenaResultEffect()
    {
        Hashtable moveHash = new Hashtable();
        moveHash.Add("looptype", iTween.LoopType.none);
        moveHash.Add("islocal", true);
        moveHash.Add("easetype", iTween.EaseType.easeInOutQuart);
        moveHash.Add("time", 0.5f);
        moveHash.Add("delay", 0.5f);
        moveHash.Add("ignoretimescale", true);
        moveHash.Add("position", new Vector3(0, 314, 0));
        iTween.MoveTo(ArenaResultSprite.cachedGameObject, moveHash);

        Hashtable scaleHash = new Hashtable();
        scaleHash.Add("looptype", iTween.LoopType.none);
        scaleHash.Add("islocal", true);
        scaleHash.Add("easetype", iTween.EaseType.easeOutBack);
        scaleHash.Add("delay", 0);
        scaleHash.Add("time", 0.5f);
        scaleHash.Add("scale", new Vector3(1f, 1f, 1f));
        iTween.ScaleTo(ArenaResultSprite.cachedGameObject, scaleHash);
    }

    /// <summary>
    /// Fades widgets from 0 to 1 over the given duration with a sine ease-out, t =
    /// sin(progress·π/2). Halfway through a 0.5 s fade (0.25 s), alpha is about 0.71. The last
    /// frame clamps progress so alpha ends at exactly 1 before the loop exits.
    /// </summary>
    IEnumerator TargetWigetsFadeInRator(UIWidget[] targetWigets, float duration)
    {
        float lerpTime = duration;
        float currentLerpTime = 0f;

        while (true)
        {
            bool isFinish = false;

            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float t = currentLerpTime / lerpTime;
            t = Mathf.Sin(t * Mathf.PI * 0.5f);

            float toAlpha = Mathf.Lerp(0, 1f, t);

            for (int i = 0; i < targetWigets.Length; i++)
            {
                targetWigets[i].alpha = toAlpha;
            }

            if (isFinish)
                break;

            yield return null;
        }
    }
}
