/*
 * Runs a rumble PvP battle against another user's defending team. It uses the base class's rumble
 * interface, title area and fight animation, not creating its own title. The four-minute timer
 * lives in the rumble interface and starts after the title sequence. Deaths go through the base's
 * default handlers, and the finish request's callback sends the UI out and shows the result popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneControlRumbleBattle : SceneControl {
    
	// Pvp Battle.
    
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
        
        // The rumble panel is placed under the bottom-centre anchor at y = 80, and the base PvP
        // title is then prepared.
        GameObject newObject = Resources.Load("Prefabs/PlayGame/Rumble_Interface_Area")as GameObject;
        newObject = NGUITools.AddChild(UIBottomCenterAnchor.cachedGameObject, newObject);
        RumbleInterface = newObject.GetComponent<Rumble_Interface>();
        RumbleInterface.cachedTransform.localPosition = new Vector3(0f, 80f, 0f);
        ReadyPvpTitle();
    }
    
	/// <summary>
	/// 실제 배틀 시작 달라진 값들 세팅(타이틀, 인터페이스포지션, 인벤리), Inspector설정이 우선
	/// </summary>
	protected override void SceneReadyBattleMode()
	{
		base.SceneReadyBattleMode();

		SingleInstance<GameManager>.Instance.IsAutoStatus = true;
		readyPvpFightSpine();

        RumbleInterface.cachedGameObject.SetActive(true);
		// Only the first team of characters and monsters (index 0) goes to the panel. Unlike the
		// guild mode, the auto toggle stays visible.
		RumbleInterface.SetRumbleInterfaceSetting(SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0), SingleInstance<CreateCharacterManager>.Instance.getListMonster(0));
		InterfacePlayer.cachedGameObject.SetActive(false);
		HealButton.cachedGameObject.SetActive(false);
		DropBoxArea.cachedGameObject.SetActive(false);
		StageAuto.cachedGameObject.SetActive(true);
		
		// The timer label is preset to 4:00 and shifted left of centre before the countdown
		// starts.
		battleTimer.setTime(4, 0);
        battleTimer.cachedTransform.localScale = new Vector3(.8f, .8f, 1f);
		battleTimer.cachedTransform.localPosition = new Vector3(-67f, -150f, 0f);
	}
	
	/// <summary>
	/// [주의]배틀 후->타이틀전 시작 타이틀 - 배틀 시작후 타이틀 연출(몬스터를 필요시 넣어준다)
	/// </summary>
	protected override IEnumerator StageStartTitleRator(float delay)
	{
		// The title runs after the base title. It plays the VS sound, waits 1.2 s for the fight
		// animation, then waits 2.5 s and starts the once-only routine with a 0.5 s delay.
		yield return base.StageStartTitleRator(delay);
		pvpTitleArea.cachedGameObject.SetActive(true);
		pvpTitleArea.StartPvpName(true);
		pvpTitleArea.StartPvpReady(true);
		SingleInstance<SoundManager>.Instance.playEffect ("Sound_GamePlay_Basic", "vsEffect", false, 1f);
		yield return new WaitForSeconds(1.2f);
		playPvpFightSpine();
		yield return new WaitForSeconds(2.5f);
		StartCoroutine("StartOnceInfoRator", 0.5f);
	}
	
	/// <summary>
	/// [주의]제목 타이틀 후 배틀 시작전 1번 실행되는 펑션- 배틀관련 펑션, 애니메이션
	/// </summary>
	protected override IEnumerator StartOnceInfoRator(float delay)
	{
		yield return base.StartOnceInfoRator(delay);

        // The battle timer starts only here, after the title sequence has finished.
        RumbleInterface.StartRumbleBattleTimer();
	}

    protected override void subStageMonsterActiveOn(int waveNo, bool isAiStart = true)
    {
        base.subStageMonsterActiveOn(waveNo, isAiStart);
        // Only active monsters are affected. With AI start they switch on; otherwise they go back
        // to their basic spawn position.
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
        //아군과 몬스터 AI키기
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
        base.UpdateBattleDBStatus();
        // Unlike the guild mode, speed follows the fast button's own state, while auto is still
        // forced on.
        fastButton.UpdateFastStatus();
        StageAuto.AutoControl(true, false, true);
    }
    
    
    /// <summary>
    /// Pvp배틀일경우 유저데이타 뽑기.
    /// </summary>
    /// <param name="monInfo"></param>
    /// <returns></returns>
    public override Creature CreateStageMonsterData(MonsterInfo monInfo)
    {
        // Pvp, GuildGreat, RumbleBattle 은 유저 데이터 뽑기.
        User defenser = SingleInstance<BattleStageManager>.Instance.userPvpPlayer;
        // Enemies are the defending user's RUMBLE_BATTLE_DEFENDER creatures matched by tag. The
        // result is null when no tag matches.
        var pvpCreatureDic = defenser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);
        return pvpCreatureDic.Find(target => target.CharTag == monInfo.monTag);
    }



    // Delegate Method..................................
    /// <summary>
    /// 럼블 배틀 : 아군 크리츄어가 Dead될때 사용되는 메쏘드.
    /// </summary>
    public override void SetSceneAlianceCreatureDead(CreatureBasic deadCreature)
    {
        base.SetSceneAlianceCreatureDead(deadCreature);
        NoneCustomAlianceDeadStatus(deadCreature);
    }

    /// <summary>
    /// 럼블 배틀 : 적군 크리츄어가 Dead될때 사용되는 메쏘드.
    /// </summary>
    public override void SetSceneEnemyCreatureDead(CreatureBasic deadCreature)
    {
        base.SetSceneEnemyCreatureDead(deadCreature);
        NoneCustomEnemyDeadStatus(deadCreature);
    }

    /// <summary>
    /// PvP배틀에서 사용. 통신에 IsStageStart 체크를 하여 통게작업관련하여 한번만 실행된다.
    /// </summary>
    protected override void requestModeFinishNetwork(BattleStageMode mode, BattleStageStatus status)
    {
        base.requestModeFinishNetwork(mode, status);
        // The callback is responseModeFinishNetwork, which sends the UI out and opens the result
        // popup.
        SingleInstance<BattleStageManager>.Instance.RequestRumbleBattleFinishNetwork(responseModeFinishNetwork);
    }

    protected void responseModeFinishNetwork()
    {
		StartCoroutine("setUiOut");
        PopupInstance<Popup_RumbleBattleResult>.Show();
    }
}
