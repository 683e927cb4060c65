/*
 * Runs a day dungeon battle on top of SceneControl, with a wave display, a repositioned timer and
 * the plain monster activation path. At the end it hands the team data to
 * SpecialDungeonMgr.FinishBattle, whose reply goes to SetReward. SetReward fills
 * BattleStageManager's reward collections, clear point and first-clear flag from the reply, then
 * opens the day dungeon result popup.
 */
using UnityEngine;
using System.Collections;
using Spine;
using System.Collections.Generic;
using SimpleJSON;

public class SceneControlDayDungeon : SceneControl
{
    public static SpecialDungeon.DungeonLevel m_DungeonLevel;
    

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

		// Wave display 75 units below the top anchor at half size. SceneReadyBattleMode calls
		// setWaveArea on it, so this must run first.
		GameObject _wa = Resources.Load("Prefabs/PlayGame/WaveArea") as GameObject;
        _wa = NGUITools.AddChild(UITopAnchor.cachedGameObject, _wa);
        waveArea = _wa.GetComponent<WaveArea>();
        waveArea.cachedTransform.localPosition = new Vector3(0.0f, -75.0f, 0.0f);
        waveArea.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
	}

	
	protected override void SceneReadyBattleMode()
    {

        base.SceneReadyBattleMode();
        waveArea.setWaveArea();


        battleTimer.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
        battleTimer.cachedTransform.localPosition = new Vector3(-67.0f, -25f, 0.0f);
 

        {
            // Scenario number 0 hides the auto, fast and pause controls for this battle.
            if (MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo == 0)
            {
                StageAuto.cachedGameObject.SetActive(false);
                fastButton.cachedGameObject.SetActive(false);
                StagePause.cachedGameObject.SetActive(false);
            }
        }
    }


	protected override IEnumerator StageStartTitleRator(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartBattleTextEventInfo(BattleTextEvent.BATTLE_START);
        StartCoroutine("StartOnceInfoRator", 1.5f);
	}


	protected override IEnumerator StartOnceInfoRator(float delay)
    {
        yield return base.StartOnceInfoRator(delay);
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
		fastButton.UpdateFastStatus();
		StageAuto.UpdateAutoSkillStatus();
    }


	public override Creature CreateStageMonsterData(MonsterInfo monInfo)
    {
        Creature _cm = new Creature();
        // A costume is applied only for CostumeNo above 0.
        _cm.setData(monInfo.monTag, monInfo.monNo, monInfo.monPower, monInfo.monAttPowerful, monInfo.monDefPowerful, monInfo.monHpPowerful, monInfo.monStartHp);
        if (monInfo.CostumeNo > 0)
        {
            _cm.setCostume(monInfo.CostumeNo);
        }
        return _cm;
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

        SingleInstance<SpecialDungeonMgr>.Instance.FinishBattle(m_TeamData, SetReward);
    }

    private void SetReward(JSONNode data)
    {
        // Only the item list and the clear reward are reset here. DropRewards, FirstClearReward
        // and AccClearReward are added to below, not cleared by this method.
        SingleInstance<BattleStageManager>.Instance.stageRewardItems.Clear();
        SingleInstance<BattleStageManager>.Instance.StageClearReward = null;

        JSONNode _battleRewardNode = data["battle_reward"];
        // Drop rewards and clear rewards from this block both go into DropRewards, drop first.
        if (_battleRewardNode != null)
        {
            JSONNode _clearReward = _battleRewardNode["clear_reward"];
            JSONNode _dropReward = _battleRewardNode["drop_reward"];
            SingleInstance<BattleStageManager>.Instance.DropRewards.AddFromJson(_dropReward);
            SingleInstance<BattleStageManager>.Instance.DropRewards.AddFromJson(_clearReward);
        }
        {
            // The same battle_reward node is read again for the items, drop and point keys, and
            // whichever of those keys exist are added on top of the block above.
            JSONNode _battleReward = data["battle_reward"];
            if (_battleReward != null)
            {
                JSONNode _itemsNode = _battleReward["items"];
                if (_itemsNode != null)
                {
                    JSONNode _firstClear = _itemsNode["first_clear"];
                    SingleInstance<BattleStageManager>.Instance.FirstClearReward.AddFromJson(_firstClear);

                    JSONNode _accClear = _itemsNode["clear"];
                    SingleInstance<BattleStageManager>.Instance.AccClearReward.AddFromJson(_accClear);
                }
                JSONNode _dropNode = _battleReward["drop"];
                if (_dropNode != null)
                {
                    SingleInstance<BattleStageManager>.Instance.DropRewards.AddFromJson(_dropNode["drop_reward"]);
                }
                // iClearPoint becomes 0 when battle_reward exists without a point entry. It keeps
                // its earlier value when battle_reward itself is missing.
                JSONNode _pointNode = _battleReward["point"];
                if (_pointNode != null)
                {
                    SingleInstance<BattleStageManager>.Instance.iClearPoint = _pointNode.AsInt;
                }
                else
                {
                    SingleInstance<BattleStageManager>.Instance.iClearPoint = 0;
                }
            }
        }
        // Only the value 1 marks the selected level as first-cleared, and any other number sets
        // false. A missing key leaves the flag unchanged.
        if (data["level_first_clear"] != null)
        {
            int _iLevelFirst = data["level_first_clear"].AsInt;
            SingleInstance<SpecialDungeonMgr>.Instance.m_SelectedDungeonLevel.bIsFirstCleared = (_iLevelFirst == 1);
        }
        
        // Called after all reward state is written, so the result popup opens with this reply
        // already applied.
        responseModeFinishNetwork();
    }

    // 배틀씬을 끝낸다.
    protected void responseModeFinishNetwork()
    {
        PopupInstance<Popup_DayDungeonResult>.Show();
    }
}
