/*
 * Runs gate defense battles on top of SceneControl. InitInterface creates one
 * GateDefenseInterface, which later steps share to show the gate door, start minion spawns and
 * check each enemy death. Battle start reuses a saved soul gauge when one exists. When the finish
 * request answers, the callback either shows the result popup or, after a win whose json has a
 * stage entry, saves each character's battle data, walks living allies off screen and readies the
 * next gate with the same json and buffs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class SceneControlGateDefense : SceneControl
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
		
		// The prefab is instantiated under the top anchor and its GateDefenseInterface stored.
		// SceneReadyBattleMode, StartOnceInfoRator and SetSceneEnemyCreatureDead all dereference
		// this field.
		GameObject _prefabs = Resources.Load("Prefabs/PlayGame/GateDefenseInterface") as GameObject;
		_prefabs = NGUITools.AddChild(this.UITopAnchor.cachedGameObject, _prefabs);
		
		this.GateDefenseInterfaceInfo = _prefabs.GetComponent<GateDefenseInterface>();
		this.GateDefenseInterfaceInfo.cachedTransform.localPosition = new Vector3(0, -100, 0);
	}
	#endregion
	
	protected override void SceneReadyBattleMode() {
		base.SceneReadyBattleMode();
		
		// 죠낸 UI or Obj 정리.
		this.battleTimer.cachedGameObject.SetActive(false);
		
		this.GateDefenseInterfaceInfo.SetGateDoorShow();
	}
	
	protected override IEnumerator StageStartTitleRator (float delay)
	{
		yield return base.StageStartTitleRator(delay);
		this.StartBattleTextEventInfo(BattleTextEvent.BATTLE_START);
		// The info coroutine is started by name with a 1.5 delay, after the battle start text
		// event.
		StartCoroutine("StartOnceInfoRator", 1.5f);
	}
	
	protected override IEnumerator StartOnceInfoRator (float delay)
	{
		yield return base.StartOnceInfoRator(delay);
		
		float saveSoulGage = SingleInstance<PlayGameManager>.Instance.saveCharacterSoulGageCount;
		// A saved gauge of exactly 0 counts as none and falls back to 0.2.
		if(saveSoulGage != 0.0f) {
			this.SetGiantGageAliance(saveSoulGage);
		} else {
			this.SetGiantGageAliance(0.2f);
		}
		
		this.GateDefenseInterfaceInfo.StartBattleMinimiSpawn();
	}

	protected override void	subStageMonsterActiveOn (int waveNo, bool isAiStart = true)
	{
		base.subStageMonsterActiveOn (waveNo, isAiStart);
		
		List<CreatureBasic> MonsterList = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0);
		
		for(int i=0; i<MonsterList.Count; i++) {
			CreatureBasic _info = MonsterList[i];
			
			// Inactive monsters are skipped. Active ones are switched on when AI start is
			// requested; otherwise they are only moved to their spawn position and keep their
			// current on/off state.
			if(_info.cachedGameObject.activeSelf) {
				if (isAiStart) {
					_info.setCreatureOn(true);
				} else {
					monsterSpawnBasicPosition(_info);
				}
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
		
		// 배속 상황판도 업뎃.
		this.fastButton.UpdateFastStatus();
		
		// The auto skill status is refreshed only when the manager enables gate auto skill.
		if(SingleInstance<PlayGameManager>.Instance.IsEnableGateAutoSkill) {
			this.StageAuto.UpdateAutoSkillStatus();
		}
	}

	public override Creature	CreateStageMonsterData (MonsterInfo monInfo){
		Creature _creature = new Creature();
		// Monster stats come entirely from MonsterInfo through setData, including its starting HP.
		_creature.setData(monInfo.monTag, monInfo.monNo, monInfo.monPower, monInfo.monAttPowerful, monInfo.monDefPowerful, monInfo.monHpPowerful, monInfo.monStartHp);
		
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
		
		// Enemy deaths go to the gate interface instead of the shared handler that allies use.
		this.GateDefenseInterfaceInfo.CheckMonsterDeadStatus(deadCreature);
	}

	protected override void	requestModeFinishNetwork (BattleStageMode mode, BattleStageStatus status)
	{
		base.requestModeFinishNetwork (mode, status);
		
		// responseModeFinishNetwork is passed as the callback, so the result handling below runs
		// when the request answers.
		SingleInstance<BattleStageManager>.Instance.RequestGateDefenseFinishNetwork(responseModeFinishNetwork);
	}
	
	protected void	responseModeFinishNetwork ()
	{
		// base작업.
		StartCoroutine("setUiOut");
		
		if(SingleInstance<BattleDataManager>.Instance.IsBattleWin) {
			var _char_1 = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(1, 0);
			var _char_2 = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(2, 0);
			var _char_3 = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(3, 0);
			
			// A win with no stage entry in the stored json ends the run: the result popup shows
			// and saved battle data is cleared for each of the three characters found. Otherwise
			// the data is saved and the next gate starts.
			if(SingleInstance<PlayGameManager>.Instance.jsonNode["stage"] == null) {
				PopupInstance<Popup_GateDefenseResult>.Show();
				
				if(_char_1 != null) {
					_char_1.ability.ClearSaveBattleDatas();
				}
				
				if(_char_2 != null) {
					_char_2.ability.ClearSaveBattleDatas();
				}
				
				if(_char_3 != null) {
					_char_3.ability.ClearSaveBattleDatas();
				}
			} else {
				if(_char_1 != null) {
					_char_1.ability.SaveBattleDatas(_char_1);
				}
				
				if(_char_2 != null) {
					_char_2.ability.SaveBattleDatas(_char_2);
				}
				
				if(_char_3 != null) {
					_char_3.ability.SaveBattleDatas(_char_3);
				}
				
				StartCoroutine(this.MoveNextGateEvent());
			}
		} else {
			// A loss shows the result popup without touching saved battle data.
			PopupInstance<Popup_GateDefenseResult>.Show();
		}
		
	}
	
	IEnumerator MoveNextGateEvent() {
		List<CreatureBasic> listAliance = SingleInstance<CreateCharacterManager>.Instance.getListCharacter(0);
		for (int i = 0; i < listAliance.Count; i++)	{
			if(listAliance[i].IsDead == false) {
				Vector3	_aliancePos = listAliance[i].cachedTransform.localPosition;
				
				// Control and update routines are re-enabled before the move order so each living
				// ally can walk.
				listAliance[i].PreventAllControl = false;
				listAliance[i].SetOnUpdateRutine(0);
				listAliance[i].battleStatus.StartUpdateRutine();
				listAliance[i].followPlayer.StartUpdateRutine();
				// Each living ally moves right by 1.1 screen widths from its current local
				// position; with a width of 1280, that is 1408 units.
				listAliance[i].basicPosition(BasicMovingType.MOVING, _aliancePos + new Vector3(SingleInstance<PopupManager>.Instance.ScreenSize.x * 1.1f, 0, 0), true);
			}
		}
		
		// Waits 3 seconds for the walk before rebuilding the battle in gate defense mode with the
		// same json node and buff list.
		yield return new WaitForSeconds(3.0f);
		
		SingleInstance<PlayGameManager>.Instance.ReadyPlayGame(BattleStageMode.GATE_DEFENSE, SingleInstance<PlayGameManager>.Instance.jsonNode, SingleInstance<PlayGameManager>.Instance.buffList, false, false);
	}
}
