/*
 * Runs a standard adventure stage battle on top of SceneControl. It adds a wave display, places
 * the battle timer and activates each wave's monsters through the plain path. At the end it
 * reports the stage result and shows a result popup. ClearPopup lets other code supply a popup to
 * show instead of the default stage result; it is cleared in InitInterface so a value set during
 * an earlier battle does not carry over.
 */
using UnityEngine;
using System.Collections;

public class SceneControlAdventure : SceneControl
{
    private Common_Popup m_ClearPopup;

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

        ClearPopup = null;

		// Same wave display setup as the dungeon scenes: 75 units below the top anchor at half
		// size. SceneReadyBattleMode fills it later through setWaveArea.
		GameObject _wa = Resources.Load("Prefabs/PlayGame/WaveArea") as GameObject;
        _wa = NGUITools.AddChild(UITopAnchor.cachedGameObject, _wa);
        waveArea = _wa.GetComponent<WaveArea>();
        waveArea.cachedTransform.localPosition = new Vector3(0.0f, -75.0f, 0.0f);
        waveArea.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
	}

	
	protected override void SceneReadyBattleMode()
    {

        base.SceneReadyBattleMode();
 
        battleTimer.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
        // The timer sits at x -88 here, further left than the -67 used by the dungeon scenes.
        battleTimer.cachedTransform.localPosition = new Vector3(-88.0f, -25f, 0.0f);

        waveArea.setWaveArea();

        {
            // When the executing scenario number is 0, the auto, fast and pause controls are
            // hidden.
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
        // Started by name 1.5 s after the start text, so this class's override of
        // StartOnceInfoRator runs.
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
        // No costume is applied here; the creature's stats come only from the monster info.
        _cm.setData(monInfo.monTag, monInfo.monNo, monInfo.monPower, monInfo.monAttPowerful, monInfo.monDefPowerful, monInfo.monHpPowerful, monInfo.monStartHp);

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
        // The BATTLE_FINISH log is written only on a win, with the stage mode, target stage and
        // wave number. The finish request is sent either way and calls back
        // responseModeFinishNetwork.
        if (SingleInstance<BattleDataManager>.Instance.IsBattleWin)
            SingleInstance<PlayGameManager>.Instance.LogDatas("BATTLE_FINISH", SingleInstance<BattleStageManager>.Instance.stageMode, SingleInstance<PlayGameManager>.Instance.TargetStage, SingleInstance<BattleStageManager>.Instance.BattleWaveNo);
        SingleInstance<BattleStageManager>.Instance.RequestStageFinishNetwork(responseModeFinishNetwork);
    }
    public Common_Popup ClearPopup
    {
        get
        {
            return m_ClearPopup;
        }
        set
        {
            m_ClearPopup = value;
        }
    }
    /// <summary>
    /// Starts the UI exit coroutine by name. It then shows ClearPopup if one was set, otherwise the
    /// default stage result popup.
    /// </summary>
    protected void responseModeFinishNetwork()
    {
            StartCoroutine("setUiOut");

            if (ClearPopup != null)
            {
                ClearPopup.ShowPopupFromCommonPopup();
            }
            else
            {
                PopupInstance<Popup_StageResult>.Show();
            }
    }
    
}
