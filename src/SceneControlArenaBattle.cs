/*
 * Runs an arena battle against another player's team. The enemy creatures are taken from that
 * player's bag instead of being built from monster stats, a versus intro plays before the battle,
 * and both sides get a starting giant gauge. The drop box and heal button are hidden, and the
 * timer is set and moved lower. When the battle ends, it sends the PvP result, saves battle data
 * for the three slotted creatures and shows the arena result from the reply JSON.
 */
using UnityEngine;
using System.Collections;


public class SceneControlArenaBattle : SceneControl
{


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


	protected override void InitInterface()
    {
        base.InitInterface();

		ReadyPvpTitle();
	}


	protected override void SceneReadyBattleMode()
    {
        base.SceneReadyBattleMode();

        readyPvpFightSpine();

        DropBoxArea.cachedGameObject.SetActive(false);
        HealButton.cachedGameObject.SetActive(false);

        // setTime(4,0) replaces whatever time the base setup left. The timer then sits 150 units
        // down, lower than in the dungeon scenes.
        battleTimer.setTime(4,0); 
        battleTimer.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
        battleTimer.cachedTransform.localPosition = new Vector3(-67.0f, -150.0f, 0.0f);

    }


	protected override IEnumerator StageStartTitleRator(float delay)
    {
        // After the delay, names and ready text show with a versus sound. The fight animation
        // plays 1.2 s later, and 2.5 s after that the start routine is launched with 0.5 as its
        // delay. That puts the launch 3.7 s after the first wait ends.
        yield return new WaitForSeconds(delay);
        pvpTitleArea.cachedGameObject.SetActive(true);

        pvpTitleArea.StartPvpName(false);

        pvpTitleArea.StartPvpReady(false);
        SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "vsEffect", false, 1.0f);
        
        yield return new WaitForSeconds(1.2f);

        playPvpFightSpine();

        yield return new WaitForSeconds(2.5f);
        StartCoroutine("StartOnceInfoRator", 0.5f);
	}


	protected override IEnumerator StartOnceInfoRator(float delay)
    {
        yield return base.StartOnceInfoRator(delay);
        bool _isAutoScreenCtrlOff = false;
        // The enemy gauge call passes false for its auto screen control flag; both sides are then
        // given 0.2.
        SetGiantGageEnemy(0.2f, _isAutoScreenCtrlOff);
        SetGiantGageAliance(0.2f);
    }


	protected override void subStageMonsterActiveOn(int waveNo, bool isAiStart = true)
    {
        base.subStageMonsterActiveOn(waveNo, isAiStart);

        BasicStageMonsterActive(waveNo, isAiStart, false);
    }


	protected override void autoControlReActive(int targetTeamNo = 0)
    {
        base.autoControlReActive(targetTeamNo);
        autoControlReactiveBasic(targetTeamNo);
    }


	protected override void UpdateBattleDBStatus()
    {
        base.UpdateBattleDBStatus();
        UpdateBattleDBStatusBasic();
    }


	public override Creature CreateStageMonsterData(MonsterInfo monInfo)
    {
        // Looks up the opponent's creature whose CharTag matches monTag, in the list for the
        // current team type. List.Find returns null when none matches. The result is the object
        // held in that list, not a new Creature.
        User _pvpPlayer = SingleInstance<BattleStageManager>.Instance.userPvpPlayer;
        
        System.Collections.Generic.List<Creature> _creatureList = _pvpPlayer.Bag.SelectCreatureList(SingleInstance<BattleStageManager>.Instance.teamType);
        Creature _pvpCreature = _creatureList.Find(target => target.CharTag == monInfo.monTag);

        return _pvpCreature;
    }
    

	public override void SetSceneAlianceCreatureDead(CreatureBasic deadCreature)
    {
        base.SetSceneAlianceCreatureDead(deadCreature);
        NoneCustomAlianceDeadStatus(deadCreature);
	}


	public override void SetSceneEnemyCreatureDead(CreatureBasic deadCreature)
    {
        base.SetSceneEnemyCreatureDead(deadCreature);
        NoneCustomEnemyDeadStatus(deadCreature);
    }


	protected override void requestModeFinishNetwork(BattleStageMode mode, BattleStageStatus status)
    {
        base.requestModeFinishNetwork(mode, status);
		// The PvP result request calls back responseModeFinishNetwork.
		SingleInstance<BattleStageManager>.Instance.RequestPvpResultNetwork(responseModeFinishNetwork);
    }


    // 배틀씬을 끝낸다.
    protected void responseModeFinishNetwork()
    {
        StartCoroutine("setUiOut");

        // Slots 1, 2 and 3 are each read at index 0, and any null slot is skipped before its
        // battle data is saved.
        CreatureBasic _leftCb = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(1, 0);
        CreatureBasic _centerCb = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(2, 0);
        CreatureBasic _rightCb = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(3, 0);

        if (_leftCb != null)
            _leftCb.ability.SaveBattleDatas(_leftCb);
        if (_centerCb != null)
            _centerCb.ability.SaveBattleDatas(_centerCb);
        if (_rightCb != null)
            _rightCb.ability.SaveBattleDatas(_rightCb);

        // The result popup is fed the reply stored in PlayGameManager.jsonNode.
        PopupInstance<Popup_ArenaResult>.Show().setResultData(SingleInstance<PlayGameManager>.Instance.jsonNode);
    }
}
