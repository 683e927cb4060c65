/*
 * Runs a timed guild battle against another user's defending team. InitInterface builds the battle
 * panel and a hidden title area. SceneReadyBattleMode fills them and hides the default stage
 * controls. StageStartTitleRator plays the title and then chains into StartOnceInfoRator, which
 * starts the panel and the countdown coroutine. The battle ends in one of two ways: the countdown
 * reaches zero, or CheckGuildBattleDeadStatus finds a whole side dead, which stops the countdown
 * through StopTimer. When the countdown reaches zero, requestModeFinishNetworkRator sends the
 * finish request, and responseModeFinishNetwork resets team slots and shows either an error or the
 * result popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class SceneControlGuildGreatBattle : SceneControl {
    
	// Guild Great Battle.
    // 길드 배틀 타이틀
    private GuildPvpTitleArea _GuildPvpTitleArea;

    // 길드 배틀 시간
    private DateTime _StartTime;
    /// <summary>
    /// Set once the countdown reaches 0:00, so the time-over handling runs only one time.
    /// </summary>
    private bool _IsTimeOver = false;
    /// <summary>
    /// Checked at the top of each countdown pass; set by StopTimer so the loop exits even if the
    /// coroutine is still mid-wait.
    /// </summary>
    private bool _IsStopTimer = false;
    /// <summary>
    /// Latches the draw-prevention alert so it is raised only once per battle.
    /// </summary>
    private bool _IsDrawTimerOn = false;

	// 전투 Ui
	[HideInInspector]
    public Interface_GuildGreatBattle GuildGreatBattleInterface;

    protected override void onInit()
	{
		base.onInit();
    }
    
    protected override void onEnter()
	{
		base.onEnter();
    }

    protected override void SceneCharacterReady()
    {
        base.SceneCharacterReady();
    }

    protected override void SceneCreatureCombiSetting()
    {
        base.SceneCreatureCombiSetting();
    }

    protected override void SceneGiantReady()
    {
        base.SceneGiantReady();
    }

    protected override void SceneChainEffectReady()
    {
        base.SceneChainEffectReady();
    }

    /// <summary>
    /// 배틀시작전 클리어되는 StopCorutine 
    /// </summary>
    protected override void ClearAllRutines()
    {
        base.ClearAllRutines();
        // GuildGreatBattleInterface is assigned only in InitInterface, so this line needs that
        // method to have run first.
        GuildGreatBattleInterface.ClearAllRutines();
    }

    protected override void StartCameraMoveFinishFinc()
    {
        base.StartCameraMoveFinishFinc();
    }

    /// <summary>
    /// 실제 배틀 시작전 배틀관련 UI들을 생성 또는 참조
    /// </summary>
    protected override void InitInterface()
    {
        base.InitInterface();

        // The panel is parented under the bottom-centre anchor and raised 80 units. The title area
        // is then created under UICameraArea at y = 320 and kept hidden until the title sequence
        // shows it.
        GameObject newObject = Resources.Load("Prefabs/PlayGame/GuildGreatBattle/GuildGreatBattle_Interface_Area") as GameObject;
        newObject = NGUITools.AddChild(UIBottomCenterAnchor.cachedGameObject, newObject);
        GuildGreatBattleInterface = newObject.GetComponent<Interface_GuildGreatBattle>();
        GuildGreatBattleInterface.cachedTransform.localPosition = new Vector3(0f, 80f, 0f);
        ReadyGuildBattleTitle();
    }

    /// <summary>
    /// 길드 배틀 타이틀 로딩.
    /// </summary>
    private void ReadyGuildBattleTitle()
    {
        GameObject newObject = Resources.Load("Prefabs/PlayGame/GuildGreatBattle/GuildPvpTitleArea") as GameObject;
        newObject = NGUITools.AddChild(UICameraArea, newObject);
        _GuildPvpTitleArea = newObject.GetComponent<GuildPvpTitleArea>();
        _GuildPvpTitleArea.cachedTransform.localPosition = new Vector3(0f, 320f, 0);
        _GuildPvpTitleArea.cachedGameObject.SetActive(false);
    }

    /// <summary>
	/// 실제 배틀 시작 달라진 값들 세팅(타이틀, 인터페이스포지션, 인벤리), Inspector설정이 우선
	/// </summary>
	protected override void SceneReadyBattleMode()
	{
		base.SceneReadyBattleMode();

		// Creatures in this mode fight on auto. The player gets per-creature deploy buttons from
		// the guild panel in place of the normal player, heal, drop-box, auto and pause controls,
		// which are hidden below.
		SingleInstance<GameManager>.Instance.IsAutoStatus = true;
		_GuildPvpTitleArea.readyPvpFightSpine();

	    _GuildPvpTitleArea.SetGuildDataInfo(MonoSingleInstance<AccountManager>.Instance.Player, SingleInstance<BattleStageManager>.Instance.userPvpPlayer);

        GuildGreatBattleInterface.cachedGameObject.SetActive(true);
        // Only the first team of characters and monsters (index 0) is handed to the panel to build
        // its buttons.
        GuildGreatBattleInterface.SetInterfaceSetting(SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0), SingleInstance<CreateCharacterManager>.Instance.getListMonster(0));
		InterfacePlayer.cachedGameObject.SetActive(false);
		HealButton.cachedGameObject.SetActive(false);
		DropBoxArea.cachedGameObject.SetActive(false);
		StageAuto.cachedGameObject.SetActive(false);

        // UI 배치 수정.
        battleTimer.cachedTransform.localScale = new Vector3(.8f,.8f, 1f);
        battleTimer.cachedTransform.localPosition = new Vector3(0f, -150f, 0f);

        // 전체 속도 빠르게 
        fastButton.cachedTransform.localPosition = new Vector3(60f, -60f, 0f);

        // 채팅버튼
        ChatButton.cachedTransform.localPosition = new Vector3(-60f, -55f, 0f);
		
		StagePause.cachedGameObject.SetActive(false);
	}

    public override void BattleStart()
    {
        base.BattleStart();
        //길드전에서는 스피드 버튼을 누르지 못하게 한다..
        fastButton.IsPreventClick(true);
    }
	
	/// <summary>
	/// [주의]스테이지 시작 타이틀 - 배틀 시작후 타이틀 연출
	/// </summary>
	protected override IEnumerator StageStartTitleRator(float delay)
	{
		// The guild title is shown only after the base title finishes. The sound plays, 1.2 s
		// later the fight animation starts, and 2.5 s after that the once-only start routine is
		// launched with a 0.5 s delay.
		yield return base.StageStartTitleRator(delay);

        _GuildPvpTitleArea.cachedGameObject.SetActive(true);
        _GuildPvpTitleArea.StartPvpName(true);
        _GuildPvpTitleArea.StartPvpReady(true);
		SingleInstance<SoundManager>.Instance.playEffect ("Sound_GamePlay_Basic", "vsEffect", false, 1f);
		yield return new WaitForSeconds(1.2f);
        _GuildPvpTitleArea.playPvpFightSpine();
		yield return new WaitForSeconds(2.5f);
		// Started by name, so the call resolves to this class's override of StartOnceInfoRator.
		StartCoroutine("StartOnceInfoRator", 0.5f);
	}

    /// <summary>
    /// [주의]제목 타이틀 후 배틀 시작전 1번 실행되는 펑션 - 배틀관련 펑션, 애니메이션
    /// </summary>
    protected override IEnumerator StartOnceInfoRator(float delay)
    {
		yield return base.StartOnceInfoRator(delay);
        
		GuildGreatBattleInterface.StartInterface();
        // The countdown starts only here, after the title sequence, so title time is not counted
        // against the battle. It is started by string name so that StopTimer can stop it with
        // StopCoroutine of the same name.
        StartCoroutine("BattleTimerRutine");
    }

    /// <summary>
    /// 배틀타이머 종료.
    /// </summary>
    public void StopTimer()
    {
        // The flag and the named stop are both needed. Unity's StopCoroutine with a name only
        // stops coroutines that were started with that same name.
        _IsStopTimer = true;
        StopCoroutine("BattleTimerRutine");
    }

    protected override void subStageMonsterActiveOn(int waveNo, bool isAiStart = true)
    {
        base.subStageMonsterActiveOn(waveNo, isAiStart);
        // Only monsters whose GameObject is active are touched. With AI start they are switched
        // on; otherwise they are moved back to their basic spawn position.
        List<CreatureBasic> monsterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
        for (int i = 0; i < monsterList.Count; i++)
        {
            CreatureBasic tCreature = monsterList[i];
            if (tCreature.cachedGameObject.activeSelf)
            {
                if (isAiStart)
                    tCreature.setCreatureOn(true);
                else
                    monsterSpawnBasicPosition(tCreature);
            }
        }
    }

    
    protected override void autoControlReActive(int targetTeamNo = 0)
    {
        base.autoControlReActive(targetTeamNo);
        // The giant gets auto control back only if it exists and is in giant mode. Every active
        // character is switched back to auto as well.
        CreatureBasic tCharacter = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
        if (tCharacter != null && tCharacter.isGiantModeOn)
            tCharacter.AutoControl(true);

        List<CreatureBasic> charList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter();
        for (int i = 0; i < charList.Count; i++)
        {
            if (charList[i].cachedGameObject.activeSelf)
                charList[i].AutoControl(true);
        }
    }

    protected override void UpdateBattleDBStatus()
    {
        // Speed is forced to X2 and auto is forced on after the base restores the saved settings.
        // This matches BattleStart, which blocks clicks on the speed button.
        base.UpdateBattleDBStatus();
        // 길드전은 2배속 배틀로 고정입니다.
        fastButton.FastControl(BattleSpeedKind.X2, false, true);
        StageAuto.AutoControl(true, false, true);
    }

    /// <summary>
    /// 길드배틀 디펜서 정보에서 몬스터들을 만든다.
    /// </summary>
    /// <param name="monInfo"></param>
    /// <returns></returns>
    public override Creature CreateStageMonsterData(MonsterInfo monInfo)
    {
        // 길드배틀은 유저 데이터 뽑기.
        User defenser = SingleInstance<BattleStageManager>.Instance.userPvpPlayer;
        // Enemy creatures are not built from stage data. They are looked up in the defending
        // user's GUILD_NANTOO_DEFENDER team by tag, and List.Find returns null when no tag
        // matches.
        var pvpCreatureDic = defenser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);
        return pvpCreatureDic.Find(target=> target.CharTag == monInfo.monTag);
    }

    /// <summary>
    /// 길드배틀에서 사용. 통신에 IsStageStart 체크를 하여 통게작업관련하여 한번만 실행된다.
    /// </summary>
    protected override void requestModeFinishNetwork(BattleStageMode mode, BattleStageStatus status)
    {
        base.requestModeFinishNetwork(mode, status);
        // The finish request passes responseModeFinishNetwork as its callback, so the results are
        // handled there.
        SingleInstance<BattleStageManager>.Instance.RequestGuildGreatBattleFinishNetwork(responseModeFinishNetwork);
    }

    /// <summary>
    /// 배틀타임을 재고, 시간이 다되면 종료시킨다.
    /// </summary>
    /// <returns></returns>
    IEnumerator BattleTimerRutine()
    {
        string strValue1 = "0{0}";
        string strValue2 = "{0}";
        string strValue3 = "{0}:{1}";

        // The start time is taken when the coroutine begins, and the battle length is five
        // minutes, or 300 seconds.
        _StartTime = DateTime.Now;
        int battleTimeMin = int.Parse("5");
        int totalSec = battleTimeMin * 60;

        int nowTimeLeft = 0;
        int nowTimeRight = 0;

        while (true)
        {
            if (_IsStopTimer) break;

            TimeSpan timespan = DateTime.Now - _StartTime;
            // Remaining time is 300 minus elapsed whole seconds, clamped at 0. For example, 73.6 s
            // elapsed gives 226 s left, which splits into 3 minutes and 46 seconds.
            int pastTime = (int)timespan.TotalSeconds;
            pastTime = totalSec - pastTime;
            if (pastTime < 0)
                pastTime = 0;
            nowTimeLeft = pastTime / 60;
            nowTimeRight = pastTime % 60;

            System.Text.StringBuilder strTimeLeft = CommonNew.StrBuilder;
            System.Text.StringBuilder strTimeRight = CommonNew.StrBuilder1;
            string strLeft = string.Empty;
            string strRight = string.Empty;

            // Values below 10 get a leading zero through "0{0}". So 3 minutes and 46 seconds
            // display as "03:46", and 0 and 5 display as "00:05".
            if (nowTimeLeft < 10)
                strTimeLeft.AppendFormat(strValue1, nowTimeLeft);
            else
                strTimeLeft.AppendFormat(strValue2, nowTimeLeft);

            strLeft = strTimeLeft.ToString();

            if (nowTimeRight < 10)
                strTimeRight.AppendFormat(strValue1, nowTimeRight);
            else
                strTimeRight.AppendFormat(strValue2, nowTimeRight);

            strRight = strTimeRight.ToString();

            System.Text.StringBuilder strTimeTotal = CommonNew.StrBuilder;

            strTimeTotal.AppendFormat(strValue3, strLeft, strRight);
            battleTimer.timeLabel.text = strTimeTotal.ToString();

            //시간이 0일되면 시간 종료 시킨다.
            if (!_IsTimeOver && nowTimeLeft == 0 && nowTimeRight == 0 )
            {
                // On time-over the stage is marked timed out and the global time scale is reset to
                // 1. The finish request then starts, and the loop breaks so this block cannot run
                // again.
                _IsTimeOver = true;

                SingleInstance<BattleStageManager>.Instance.TimeOverBattleStatus();

                //시간종료시 배틀강제 종료시 게임스피드 처리를 원상태로 돌림
                SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;

                StartCoroutine("requestModeFinishNetworkRator");
                break;
            }

            //배틀 모드!! 시간에서 타이머 처리 드로우....
            if(!_IsDrawTimerOn)
            {
                int nDrawTimeLeft= SingleInstance<BattleDataManager>.Instance.BattleModePreventDrawTimeLeft;
                int nDrawTimeRight = SingleInstance<BattleDataManager>.Instance.BattleModePreventDrawTimeRight;
                
                // Minutes and seconds are compared to their thresholds separately. With thresholds
                // of 1 and 30, 1:45 does not trigger because 45 > 30, and 1:30 does.
                if(nowTimeLeft <= nDrawTimeLeft && nowTimeRight <= nDrawTimeRight)
                {
                    _IsDrawTimerOn = true;
                    SingleInstance<BattleDataManager>.Instance.IsBattleModeTimerDrawOn = true;
                    // The draw value is shown as a truncated percentage, so 0.25 becomes 25. The
                    // alert also gets the remaining time in seconds, so 1:30 becomes 90.
                    int nDeBuffDraw = (int)(SingleInstance<BattleDataManager>.Instance.BattleModePreventDrawValue * 100f);
                    SingleInstance<BattleDataManager>.Instance.getSceneControl().ShowAlertLabel(CommonNew.StrBuilder1.AppendFormat(SingleInstance<StringManager>.Instance.getString("BattleModePreventDrawMent"), (nowTimeLeft * 60 + nowTimeRight), nDeBuffDraw).ToString(), Color.white);
                }
            }
            // The label and checks refresh once every five frames, not every frame.
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
        }
    }
	
	/// <summary>
	/// [주의]배틀타임다시 체크해서 BattleSpecialMode에 따른 전투모드 종료 전투종료 관련 통신 실행.
	/// </summary>
	IEnumerator requestModeFinishNetworkRator()
    {
		// The UI is sent out first, and the finish request goes out one second later.
		StartCoroutine("setUiOut");
		yield return new WaitForSeconds(1f);

        // 길드전 끝났을때..
	    requestModeFinishNetwork(BattleStageMode.GUILD_GREAT_BATTLE, BattleStageStatus.None); //모드관련 끝(공격횟수제한체크등)
    }

    protected void responseModeFinishNetwork()
    {
        JSONNode jsonNode = SingleInstance<PlayGameManager>.Instance.jsonNode;
        // Every player creature in the GUILD_NANTOO_BATTLE team has its team position reset to 0.
        // This happens before the error check, so it runs whether or not the server returned an
        // error.
        List<Creature> aliance = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE);
        for (int i = 0; i < aliance.Count; i++)
        {
            //정렬 0으로(팀에서 빼줌)
            aliance[i].setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE, 0);
        }

        // Only the three known error codes show a popup, and its cancel leaves play through
        // SetPlayGameExit(false). Any other error code shows nothing.
        if (jsonNode["error"] != null)
        {
            string error = (string)jsonNode["error"];
            switch (error)
            {
                case "battle_time_out":
                    PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildBattleTimeOut")
                        , () => { SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false); });
                    break;

                case "no_battle_record":
                    PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildBattleNoneRecord")
                        , () => { SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false); });
                    break;
                case "no_battle_status":
                    PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildNotGreatBattleStatus")
                        , () => { SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false); });
                    break;
            }
        }
        else
        {
            bool bWin = false;
            // Only WIN counts as a win; every other result is passed to the popup as a loss.
            BattleDataManager.ENUM_BATTLE_RESULT battleResult = SingleInstance<BattleDataManager>.Instance.IsBattleResultStatus;
            switch (battleResult)
            {
                case BattleDataManager.ENUM_BATTLE_RESULT.WIN:
                              bWin = true;
                              break;
            }

            // The result popup gets the reset ally list, the defending user and the raw server
            // response.
            PopupInstance<Popup_GuildGreatBattleReady>.ActivePopup().setResult(bWin, aliance, SingleInstance<BattleStageManager>.Instance.userPvpPlayer, jsonNode);
            PopupInstance<Popup_GuildGreatBattleReady>.Show();
        }
    }

    // Delegate Method..................................
    /// <summary>
    /// 길드 배틀 : 아군 크리츄어가 Dead될때 사용되는 메쏘드.
    /// </summary>
    public override void SetSceneAlianceCreatureDead(CreatureBasic deadCreature)
    {
        //IsBattleOn은 아군 만 사용한다.
        base.SetSceneAlianceCreatureDead(deadCreature);

        // 아군 출전 0명 이면 Time종료
        if(CheckGuildBattleDeadStatus(deadCreature))
            requestAlianceAllDead();
    }

    /// <summary>
    /// 길드 배틀 : 적군 크리츄어가 Dead될때 사용되는 메쏘드.
    /// </summary>
    public override void SetSceneEnemyCreatureDead(CreatureBasic deadCreature)
    {
        // 적군이 스폰된 상태에서 `출전`을 눌렀을 경우,
        // IsBattleModeTimerDrawOn == false 상태에서 적군이 Dead되었다.
        // 남은 배틀몬스터 리스트에서 제거 또는 활성/비활성 연출해야함.

        base.SetSceneEnemyCreatureDead(deadCreature);
        // The return value is ignored for enemies. Enemy deaths only trigger deploying the next
        // thumb, or, if every enemy is dead, stopping the timer and all thumb events.
        NoneCustomEnemyDeadStatus(deadCreature);

        //dead 되었을때 출전몬스터 다 죽어지는지 파악.
        CheckGuildBattleDeadStatus(deadCreature);
    }

    /// <summary>
    /// 몬스터 또는 캐릭터가 죽었을때 각 리스트에서 다음 버튼에 출전을 활성화 할건지 판단.
    /// </summary>
    /// <param name="deadCreature"></param>
    private bool CheckGuildBattleDeadStatus(CreatureBasic deadCreature)
    {
        // 체력0 체크
        bool isCheckHpZero = true;
        // AI 체크
        bool isCheckOnAi = true;
        // 남은몬스터 ID
        int nNextThumbID = 0;

        

        // The list and thumb dictionary are taken from the dead creature's own side, so an ally
        // death checks allies and an enemy death checks enemies.
        List<CreatureBasic> CheckDataList = null;
        Dictionary<int, BattleThumb> BattleThumbDataDic = null;

        if (deadCreature.isOriginAliance())
        {
            // 아군들의 정보 가져 오기
            CheckDataList = SingleInstance<CreateCharacterManager>.Instance.getListCharacter();
            BattleThumbDataDic = GuildGreatBattleInterface.AlianceBattleDic;
        }
        else
        {
            // 적군들의 정보 가져 오기
            CheckDataList = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
            BattleThumbDataDic = GuildGreatBattleInterface.EnemyBattleDic;
        }

        // isCheckHpZero stays true only if every creature in the list is dead, which includes an
        // empty list. isCheckOnAi stays true only if no living creature is on auto control.
        for (int i = 0; i < CheckDataList.Count; i++)
        {
            //Ai가 false고, 아직 죽지 않았을경우 -> 다음 버튼에 출전이 있어야 한다.
            if (CheckDataList[i].IsAutoControl && !CheckDataList[i].IsDead)
                isCheckOnAi = false;

            if (!CheckDataList[i].IsDead)
                isCheckHpZero = false;
        }


        // When one side is wiped out, the countdown stops and every thumb on both sides stops its
        // events. The loops use keys 1 through Count, so the dictionaries must be keyed
        // contiguously from 1.
        if (isCheckHpZero)
        {
            // 배틀종료.
            StopTimer();
            // 출전된 몬스터는 적이든 아군이든 AI상태를 끊어 버린다.
            for (int i = 1; i <= GuildGreatBattleInterface.AlianceBattleDic.Count; i++)
            {
                GuildGreatBattleInterface.AlianceBattleDic[i].StopEvents();
            }
            for (int i = 1; i <= GuildGreatBattleInterface.EnemyBattleDic.Count; i++)
            {
                GuildGreatBattleInterface.EnemyBattleDic[i].StopEvents();
            }
            
        }
        else
        {
            //HP0이 아니지만 Ai가 true이면 다음 버튼의 출전을 활성화 하여 준다.
            if(isCheckOnAi)
            {
                // When no living creature on this side is active, the lowest-keyed thumb not yet
                // spawned is clicked automatically. For example, if thumbs 1 and 2 are spawned and
                // 3 is not, thumb 3 is deployed.
                for (int i = 1; i <= BattleThumbDataDic.Count; i++ )
                {
                    BattleThumb tData = BattleThumbDataDic[i];
                    if(tData.IsSpawed == false)
                    {
                        GuildGreatBattleInterface.ThumbButtonClick(i, tData.TargetCreature, true); break;
                    }
                }
            }
        }

        return isCheckHpZero;
    }

}
