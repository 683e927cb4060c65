/*
 * Runs a test battle that uses PlayGameManager's test settings. Those settings choose which
 * monsters and characters get AI, and set the level, rarity and stats of the generated monsters.
 * The title step goes straight to the once-only start, which sets the ally giant gauge, with speed
 * fixed at X1 and auto off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneControlTestMode : SceneControl {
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
    }

    /// <summary>
    /// 실제 배틀 시작 달라진 값들 세팅(타이틀, 인터페이스포지션, 인벤리), Inspector설정이 우선
    /// </summary>
    protected override void SceneReadyBattleMode()
    {
        base.SceneReadyBattleMode();
        
        DropBoxArea.cachedGameObject.SetActive(false);

    }


    /// <summary>
    /// [주의]스테이지 시작 타이틀, 배틀 시작후 타이틀 연출(몬스터를 필요시 넣어준다)
    /// </summary>
    protected override IEnumerator StageStartTitleRator(float delay)
    {
        yield return base.StageStartTitleRator(delay);

        // No test title is shown. The once-only routine starts right away with zero delay.
        StartCoroutine("StartOnceInfoRator", 0f);
    }

    /// <summary>
    /// [주의]제목 타이틀 후 배틀 시작전 1번 실행되는 펑션- 배틀관련 펑션, 애니메이션
    /// </summary>
    protected override IEnumerator StartOnceInfoRator(float delay)
    {
        yield return base.StartOnceInfoRator(delay);
        // The ally giant gauge is set to 0.2 at the start of every test battle.
        SetGiantGageAliance(0.2f);
    }

    protected override void subStageMonsterActiveOn(int waveNo, bool isAiStart = true)
    {
        base.subStageMonsterActiveOn(waveNo, isAiStart);
        List<CreatureBasic> monsterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
        for (int i = 0; i < monsterList.Count; i++)
        {
            CreatureBasic tCreature = monsterList[i];
            // A monster gets AI only if its CharNo appears in TestMonsterAiOn. Without AI start,
            // every monster, active or not, is switched off and moved to its basic spawn position.
            bool isCheckAiMode = false;
            for (int n = 0; n < SingleInstance<PlayGameManager>.Instance.TestMonsterAiOn.Length; n++)
            {
                if (tCreature.ability.mInfo.CharNo == SingleInstance<PlayGameManager>.Instance.TestMonsterAiOn[n])
                {
                    isCheckAiMode = true;
                    break;
                }
            }

            if (isAiStart)
            {
                if (isCheckAiMode)
                    tCreature.setCreatureOn(isAiStart);
            }
            else
            {
                tCreature.setCreatureOn(false);
                monsterSpawnBasicPosition(tCreature);
            }
        }
        
    }

    protected override void autoControlReActive(int targetTeamNo = 0)
    {
        base.autoControlReActive(targetTeamNo);
        int teamCreatureCount = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(targetTeamNo);
        for (int i = 0; i < teamCreatureCount; i++)
        {
            // Characters are fetched by 1-based index. Each TestAiOn entry checked before a match
            // sets IsBattleCheckStatus. So an unlisted character gets it whenever the list is
            // non-empty, and a listed one gets it only if its number is not first.
            CreatureBasic chatreature = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1);
            for (int n = 0; n < SingleInstance<PlayGameManager>.Instance.TestAiOn.Length; n++)
            {
                if (chatreature.ability.mInfo.CharNo == SingleInstance<PlayGameManager>.Instance.TestAiOn[n])
                {
                    chatreature.AutoControl(true);
                    break;
                }
                else
                    chatreature.IsBattleCheckStatus = true;
            }
        }
    }

    protected override void UpdateBattleDBStatus()
    {
        base.UpdateBattleDBStatus();
        // Test battles are fixed to X1 speed with auto turned off.
        fastButton.FastControl(BattleSpeedKind.X1, false, true);
        StageAuto.AutoControl(false, false, true);
    }
    
    public override Creature CreateStageMonsterData(MonsterInfo monInfo)
    {
        // A fresh creature is built from the monster number at the test level. Rarity is
        // overridden only when the test rarity is non-zero.
        Creature rCre = new Creature(monInfo.monNo);
        rCre.mLevel.NowLevel = SingleInstance<PlayGameManager>.Instance.TestMonsterLevel;
        if (SingleInstance<PlayGameManager>.Instance.TestMonsterRarity != 0)
			rCre.CharUserRarity = SingleInstance<PlayGameManager>.Instance.TestMonsterRarity;
        rCre.updateStatus();
	

        // Attack, defence and HP are scaled after updateStatus and truncated to int. For example,
        // HP 999 with a 1.1 multiplier becomes 1098.
        rCre.mAbility.nAtt = (int)(rCre.mAbility.nAtt * monInfo.monAttPowerful);
        rCre.mAbility.nDef = (int)(rCre.mAbility.nDef * monInfo.monDefPowerful);
        rCre.mAbility.nHp = (int)(rCre.mAbility.nHp * monInfo.monHpPowerful);

        return rCre;
    }



	// Delegate Method..................................
    /// <summary>
    /// 아군 크리츄어가 Dead될때 사용되는 메쏘드.
    /// </summary>
    public override void SetSceneAlianceCreatureDead(CreatureBasic deadCreature)
    {
        base.SetSceneAlianceCreatureDead(deadCreature);
        NoneCustomAlianceDeadStatus(deadCreature);
    }

    /// <summary>
    /// 적군 크리츄어가 Dead될때 사용되는 메쏘드.
    /// </summary>
    public override void SetSceneEnemyCreatureDead(CreatureBasic deadCreature)
    {
        base.SetSceneEnemyCreatureDead(deadCreature);
        NoneCustomEnemyDeadStatus(deadCreature);
    }

    protected override void requestModeFinishNetwork(BattleStageMode mode, BattleStageStatus status)
    {
        base.requestModeFinishNetwork(mode, status);
    }

    protected void responseModeFinishNetwork()
    {
    }
}
