/*
 * Runs a demo battle scene on top of SceneControl, mostly deferring to the base class and adding
 * its own steps. When battle mode is readied, it fills a creature info panel from the creature the
 * character manager returns, then moves or hides stage UI. The title coroutine chains into the
 * info coroutine, which sets the ally giant gauge. Monster stats are scaled by each MonsterInfo's
 * multipliers, and the finish response does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class SceneControlDemoCreature : SceneControl
{
	protected override void  onInit ()
	{
		base.onInit ();
	}
	
	protected override void  onEnter ()
	{
		base.onEnter ();
	}
	
	#region prograss func.
	//================= 프로그래스 별 프로세스.
	
	protected override void 	SceneCharacterReady ()
	{
		base.SceneCharacterReady ();
	}
	
	protected override void	SceneCreatureCombiSetting ()
	{
		base.SceneCreatureCombiSetting ();
	}
	
	protected override void 	SceneGiantReady ()
	{
		base.SceneGiantReady ();
	}

	protected override void	SceneChainEffectReady ()
	{
		base.SceneChainEffectReady ();
	}

	protected override void	StartCameraMoveFinishFinc ()
	{
		base.StartCameraMoveFinishFinc ();
	}

	protected override void	InitInterface ()
	{
		base.InitInterface ();
	}

	protected override void SceneReadyBattleMode() {
		base.SceneReadyBattleMode();
		
		// The panel is shown before the lookup, so it stays visible when no creature comes back,
		// with its name and stars left as they were.
		this.demoCreatureInfo.SetActive(true);
		var _creatureData = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(1, 0);
		if(_creatureData != null) {
			this.demoCreatureInfoLabel.text = _creatureData.ability.mInfo.CharName;
			
			// 장수 레어도에 따른 별 보여지는 숫자.
			int _rare = _creatureData.ability.mInfo.CharRarity;
			for(int i=0; i<this.demoCreatureInfoStar.Length; i++) {
				// Only stars past the rarity count are hidden, and none are shown again. With
				// rarity 3 and five stars, indices 3 and 4 turn off while 0 to 2 keep their
				// current state. A rarity of 0 or less hides every star.
				if(i > (_rare - 1)) {
					this.demoCreatureInfoStar[i].SetActive(false);
				}
			}
			
			// The grid is repositioned after the stars are hidden so the remaining ones close up.
			this.demoCreatureInfoGrid.Reposition();
		}
		
		

		
		// 스테이지 기본 정리
		InterfacePlayer.interfaceAreaList [0].cachedTransform.localPosition = new Vector3 (0, 0, 0);
		// A cell width of 0 followed by Reposition places every cell of the first interface area
		// at the same x.
		InterfacePlayer.interfaceAreaList [0].interfaceGrid.cellWidth = 0;
		InterfacePlayer.interfaceAreaList [0].interfaceGrid.Reposition ();
		
		// The auto and speed buttons are only moved, not deactivated; UpdateBattleDBStatus still
		// calls into both.
		this.StageAuto.cachedTransform.localPosition = new Vector3(0, 300, 0);
		
		this.fastButton.cachedTransform.localPosition = new Vector3(0, 300, 0);
			
		// 죠낸 UI or Obj 정리.
		this.DropBoxArea.cachedGameObject.SetActive(false);
		this.HealButton.cachedGameObject.SetActive(false);
		this.battleTimer.cachedGameObject.SetActive(false);
		InterfacePlayer.interfaceGiantArea.cachedGameObject.SetActive(false);
	}
	#endregion
	
	protected override IEnumerator StageStartTitleRator (float delay)
	{
		yield return base.StageStartTitleRator(delay);
		// The info coroutine is started by name with no delay once the base title sequence
		// finishes.
		StartCoroutine("StartOnceInfoRator", 0.0f);
	}
	
	protected override IEnumerator StartOnceInfoRator (float delay)
	{
		yield return base.StartOnceInfoRator(delay);
		SetGiantGageAliance(0.2f);
	}

	protected override void	subStageMonsterActiveOn (int waveNo, bool isAiStart = true)
	{
		base.subStageMonsterActiveOn (waveNo, isAiStart);
		
		List<CreatureBasic> MonsterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
		
		for(int i=0; i<MonsterList.Count; i++) {
			CreatureBasic _info = MonsterList[i];
			
			bool	_isAiStartStatus = false;
			if (isAiStart) {
				if (_isAiStartStatus) {
					_info.setCreatureOn(isAiStart);
				}
			} else {
				// Without AI start, each monster in list 0 is switched off and sent back to its
				// spawn position.
				_info.setCreatureOn(false);
				monsterSpawnBasicPosition(_info);
			}
		}
	}

	protected override void	autoControlReActive (int targetTeamNo = 0)
	{
		base.autoControlReActive (targetTeamNo);
		
		autoControlReactiveBasic(targetTeamNo);
	}

	protected override void	UpdateBattleDBStatus ()
	{
		base.UpdateBattleDBStatus();
		
		// After the base update, speed is forced back to X1 and auto play is turned off, so the
		// demo keeps neither setting.
		this.fastButton.FastControl(BattleSpeedKind.X1, false, true);
		this.StageAuto.AutoControl(false, false, true);
		
	}

	public override Creature	CreateStageMonsterData (MonsterInfo monInfo){
		Creature _creature = new Creature(monInfo.monNo);
		// The level is fixed at 1 and stats are recomputed before scaling, so the multipliers
		// apply to level-1 values.
		_creature.mLevel.NowLevel = 1;
		_creature.updateStatus();
		
		// Each scaled stat is truncated by the int cast: attack 99 with a multiplier of 1.25 gives
		// 123.75, which is stored as 123.
		_creature.mAbility.nAtt = (int)(_creature.mAbility.nAtt * monInfo.monAttPowerful);
		_creature.mAbility.nDef = (int)(_creature.mAbility.nDef * monInfo.monDefPowerful);
		_creature.mAbility.nHp = (int)(_creature.mAbility.nHp * monInfo.monHpPowerful);
		
		return _creature;
	}
	
	public override void	SetSceneAlianceCreatureDead (CreatureBasic deadCreature)
	{
		base.SetSceneAlianceCreatureDead (deadCreature);
		
		NoneCustomAlianceDeadStatus(deadCreature);
	}

	public override void	SetSceneEnemyCreatureDead (CreatureBasic deadCreature)
	{
		base.SetSceneEnemyCreatureDead (deadCreature);
		
		NoneCustomEnemyDeadStatus(deadCreature);
	}

	protected override void	requestModeFinishNetwork (BattleStageMode mode, BattleStageStatus status)
	{
		base.requestModeFinishNetwork (mode, status);
	}

	protected void	responseModeFinishNetwork ()
	{
		
	}
}
