/*
 * Runs the advent dungeon battle scene on top of SceneControl, switching between a tower battle
 * and a boss battle by the entry type held in the static adventSceneData. SceneGiantReady spawns a
 * guardian object for the selected attribute, and InitInterface adds the wave display that
 * SceneReadyBattleMode later fills. In boss fights, subStageMonsterActiveOn leaves only the boss
 * active. When the battle ends, requestModeFinishNetwork posts the outcome to a boss or tower
 * endpoint, and SetReward applies the reply and opens the matching result popup, or on a BOSS_END
 * error a confirm popup that exits play. adventSceneData must be set before the scene runs,
 * because every phase and Update read it.
 */
using UnityEngine;
using System.Collections;
using Spine;
using System.Collections.Generic;
using System;
using SimpleJSON;


public class SceneControlAdventDungeon : SceneControl
{

	/// <summary>
	/// Shared static state read by every phase here: the entry type, the boss id, the selected
	/// tower and the guardian JSON. This class never assigns it, so it must be filled before the
	/// scene starts.
	/// </summary>
	public static AdventSceneData adventSceneData;

    public GameObject prefabGuardianObj;

    private Guardian mGuardian;

    public static SpecialDungeon.DungeonLevel m_DungeonLevel;

    /// <summary>
    /// Read through on each access, so it reflects the advent dungeon state held by
    /// SpecialDungeonMgr at that moment rather than a value captured at scene start.
    /// </summary>
    public bool bIsBossDungeon
    {
        get
        {
            return SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().bIsBossDungeon;
        }
    }

    /// <summary>
    /// Caches the Guardian component on first read. SceneGiantReady replaces prefabGuardianObj with
    /// the spawned instance before calling this, so a read before that point would cache the
    /// component of the earlier object instead.
    /// </summary>
    public Guardian getGuardian
    {
        get
        {
            if (mGuardian == null)
            {
                mGuardian = prefabGuardianObj.GetComponent<Guardian>();
            }

            return mGuardian;
        }
    }

	protected override void onInit()
	{
		base.onInit();
	}
	
	protected override void onEnter()
	{
		base.onEnter();

        JSONNode data = ClientInfoAdventStrong.Data;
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

		{
			// The selected attribute's name fills the placeholder, so each attribute loads its own
			// guardian resource. The instance is parented to the third background layer of the
			// stage.
			string _path = "Prefabs/UI/Popup/Popup_AdventDungeon/GuardianObj_{0}";
			_path = CommonNew.StrBuilder.AppendFormat( _path, AdventDungeonData.mSelectAttribute.ToString() ).ToString();
            prefabGuardianObj = NGUITools.AddChild(stageBgEffect.Layer3.gameObject, Resources.Load(_path) as GameObject);

            // Init takes the guardian JSON from adventSceneData, so that data must already be
            // loaded when this phase runs.
            getGuardian.Init(SceneControlAdventDungeon.adventSceneData._GardianJson);
        }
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

		// The wave display is only created and placed here, 75 units below the top anchor at half
		// size. SceneReadyBattleMode calls setWaveArea on it later, so it depends on this method
		// having run first.
		GameObject _wa = Resources.Load("Prefabs/PlayGame/WaveArea") as GameObject;
        _wa = NGUITools.AddChild(UITopAnchor.cachedGameObject, _wa);
        waveArea = _wa.GetComponent<WaveArea>();
        waveArea.cachedTransform.localPosition = new Vector3(0.0f, -75.0f, 0.0f);
        waveArea.cachedTransform.localScale = new Vector3(0.5f, 0.5f, 1.0f);

	}

	
	protected override void SceneReadyBattleMode()
    {

        base.SceneReadyBattleMode();

        // Only boss entries switch the boss HP bar to its giant style; tower entries keep the
        // default bar.
        if (SceneControlAdventDungeon.adventSceneData._enterType == Popup_AdventDungeonEnter.E_EnterType.Boss)
        {
            bossHpArea.IsHpTypeGiant = true;
        }

        waveArea.setWaveArea();

        battleTimer.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
        battleTimer.cachedTransform.localPosition = new Vector3(-67.0f, -25f, 0.0f);
 
        {
            // When the executing scenario number is 0, the auto, fast and pause controls are
            // hidden for this battle.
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
        // Started by name, so the override of StartOnceInfoRator below runs. It begins 1.5 s after
        // the battle start text.
        StartCoroutine("StartOnceInfoRator", 1.5f);
	}


	protected override IEnumerator StartOnceInfoRator(float delay)
    {
        yield return base.StartOnceInfoRator(delay);
        // Runs only after the base routine has finished, then calls SetGiantGageAliance with 0.2.
        SetGiantGageAliance(0.2f);
    }


	protected override void subStageMonsterActiveOn(int waveNo, bool isAiStart = true)
    {
        base.subStageMonsterActiveOn(waveNo, isAiStart);

        switch (SceneControlAdventDungeon.adventSceneData._enterType)
        {
            case Popup_AdventDungeonEnter.E_EnterType.Boss:
                // Boss entries pass true as the third argument. Every listed monster other than
                // the boss creature is then deactivated, and the boss alone is switched on with
                // the AI flag. Other entries take the plain path with false.
                BasicStageMonsterActive(waveNo, isAiStart, true);

                {
                    List<CreatureBasic> no = SingleInstance<CreateCharacterManager>.Instance.getListMonster();
                    for (int i = 0; i < no.Count; ++i)
                    {
                        if (no[i] != SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BattleBoss.mCbBoss)
                            no[i].cachedGameObject.SetActive(false);
                    }
                    SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BattleBoss.mCbBoss.setCreatureOn(isAiStart);
                }
                break;

            default:
                BasicStageMonsterActive(waveNo, isAiStart, false);
                break;
        }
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
        // Stats come straight from the stage's monster info. A costume is applied only when
        // CostumeNo is above 0, so 0 keeps the default look.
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


    /// <summary>
    /// Confirm callback for the BOSS_END case; leaves play through PlayGameManager with false.
    /// </summary>
    void ClickExitForce()
    {
        SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
    }


	protected override void requestModeFinishNetwork(BattleStageMode mode, BattleStageStatus status)
    {
        base.requestModeFinishNetwork(mode, status);

        switch (SceneControlAdventDungeon.adventSceneData._enterType)
        {
            case Popup_AdventDungeonEnter.E_EnterType.Boss:
                {
                    // 현재 보스의 HP에서 내 보스의 남은 HP를 뺀다!
                    int _bossChage = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BattleBoss.battleRemainHp - SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BattleBoss.mCbBoss.battleOrigin.hp;

                    Dictionary<string, string> _eParam = new Dictionary<string, string>();

                    _eParam.Add("boss_id", SceneControlAdventDungeon.adventSceneData.BossId.ToString());
                    _eParam.Add("reduce_hp", _bossChage.ToString());

                    SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/advent_dungeon_boss_battle_end.php", _eParam, SetReward, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
                }break;

            default:
                {
                    // The tower is marked crashed locally before the request, and only on a win; a
                    // loss leaves its state unchanged.
                    if (SingleInstance<BattleDataManager>.Instance.IsBattleWin)
                    {
                        SceneControlAdventDungeon.adventSceneData.mSelectTower._towerState = global::AdventTower.TowerState.crash;
                    }

                    Dictionary<string, string> _eParam = new Dictionary<string, string>();

                    _eParam.Add("dungeon_id", SceneControlAdventDungeon.adventSceneData.mSelectTower.DungeonID.ToString());
                    _eParam.Add("attribute", ((int)SceneControlAdventDungeon.adventSceneData.mSelectTower._myAtribute).ToString());
                    _eParam.Add("stage_level", SceneControlAdventDungeon.adventSceneData.mSelectTower._myLevel.ToString());
                    _eParam.Add("creature_team_json", SceneControl.m_TeamData);
                    // Convert.ToInt32 turns the win flag into 1 or 0 for the request.
                    _eParam.Add("is_win", Convert.ToInt32(SingleInstance<BattleDataManager>.Instance.IsBattleWin).ToString());

                    SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/advent_dungeon_battle_end.php", _eParam, SetReward, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
                }break;
        }
     }

    /// <summary>
    /// Handles both end-of-battle replies. User battle info, and boss info if a boss record exists,
    /// are updated before the error check, so they are applied even when the reply carries
    /// BOSS_END.
    /// </summary>
    void SetReward(JSONNode data)
    {
        JSONNode rewardData = data["advent_dungeon"]["reward"];
        JSONNode userData = data["advent_dungeon"]["user_battle_info"];
        SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().UpdateUserBattleOnly(userData);

        if (SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().CurrentBossData != null)
        {
            SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().CurrentBossData.UpdateJson(data["advent_dungeon"]["user_boss_info"]);
        }

        string _sErrorCode = data["error"];
        if (_sErrorCode != null)
        {
            switch (_sErrorCode)
            {
                // BOSS_END sets the message and the exit callback on the confirm popup and
                // returns, so no result popup opens. Any other error string falls through to the
                // normal result popup.
                case "BOSS_END":
                    PopupInstance<Popup_Confirm>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("Msg_Game_Already_Finished"));
                    PopupInstance<Popup_Confirm>.Show().setConfirmCallback(ClickExitForce);
                    return;
            }
        }


        switch (SceneControlAdventDungeon.adventSceneData._enterType)
        {
            case Popup_AdventDungeonEnter.E_EnterType.Boss:
                PopupInstance<Popup_AdventBossResultBattle>.Show().SetPopup(data["advent_dungeon"]);
                break;

            default:
                PopupInstance<Popup_AdventDungeonResult>.Show().SetPopup(data["advent_dungeon"]);
                break;
        }
	}

    #region unityFunc

    /// <summary>
    /// Each frame, only boss entries drive the spawn helper; tower battles do nothing here.
    /// adventSceneData is read every frame, so it must stay non-null while the scene is active.
    /// </summary>
    void Update()
    {
        switch (SceneControlAdventDungeon.adventSceneData._enterType)
        {
            case Popup_AdventDungeonEnter.E_EnterType.Boss:
                GetSpawnMon.Update();
                break;
        }
    }

    #endregion

}
