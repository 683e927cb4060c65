/*
 * Runs giant battles on top of SceneControl with a repositioned timer and a 0.2 starting giant
 * gauge, and shows a result popup when the finish request answers. Each custom creature gets a
 * BurstSystem plus two UI objects. Ally deaths are grouped by interface slot into three areas.
 * When a death that is not a co-operator's empties its area and the interface status check returns
 * 0, skill readiness is stopped and the all-dead request is sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class SceneControlGiantBattle : SceneControl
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
		
		// 죠낸 UI or Obj 정리.
		this.HealButton.cachedGameObject.SetActive(false);
		
		battleTimer.setTime(3, 0);
		// 오른쪽 상단에 붙게 위치, 스케일 조정
		battleTimer.cachedTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
		battleTimer.cachedTransform.localPosition = new Vector3(-485f, -84f, 0f);
	}
	#endregion

	protected override IEnumerator StageStartTitleRator (float delay)
	{
		yield return base.StageStartTitleRator(delay);
		this.StartBattleTextEventInfo(BattleTextEvent.BATTLE_START);
		StartCoroutine("StartOnceInfoRator", 1.5f);
	}
	
	protected override IEnumerator StartOnceInfoRator (float delay)
	{
		yield return base.StartOnceInfoRator(delay);
		this.SetGiantGageAliance(0.2f);
	}

	protected override void	subStageMonsterActiveOn (int waveNo, bool isAiStart = true)
	{
		base.subStageMonsterActiveOn (waveNo, isAiStart);
		// The shared basic activation runs for this wave after the base step.
		BasicStageMonsterActive(waveNo, isAiStart);
	}

	protected override void	autoControlReActive (int targetTeamNo = 0)
	{
		base.autoControlReActive (targetTeamNo);
		
		autoControlReactiveBasic(targetTeamNo);
	}

	protected override void	UpdateBattleDBStatus ()
	{
		base.UpdateBattleDBStatus();
		UpdateBattleDBStatusBasic();
	}

	public override Creature	CreateStageMonsterData (MonsterInfo monInfo){
		Creature _creature = new Creature();
		_creature.setData(monInfo.monTag, monInfo.monNo, monInfo.monPower, monInfo.monAttPowerful, monInfo.monDefPowerful, monInfo.monHpPowerful, monInfo.monStartHp);
		
		return _creature;
	}

	protected override void	requestModeFinishNetwork (BattleStageMode mode, BattleStageStatus status)
	{
		base.requestModeFinishNetwork (mode, status);
		
		// responseModeFinishNetwork is the callback, so the UI exit and the result popup wait for
		// the request's answer.
		SingleInstance<BattleStageManager>.Instance.RequestGiantBattleFinishNetwork(responseModeFinishNetwork);
	}

	protected void	responseModeFinishNetwork ()
	{
		// base작업.
		StartCoroutine("setUiOut");
		
		PopupInstance<Popup_GiantBattleResult>.Show();
	}
	
	public override void	SetSceneAlianceCreatureDead (CreatureBasic deadCreature)
	{
		base.SetSceneAlianceCreatureDead (deadCreature);
		
		// 죽음 포지션 저장 여부.
		if(deadCreature.isOriginAliance()) {
			// Only original allies record their death position in the battle data manager.
			SingleInstance<BattleDataManager>.Instance.saveDeadAliancePos = deadCreature.cachedTransform.localPosition;
		}
    
   		int _deadInterfaceArea = 0;
		bool _isClear = false;
    
		// Slots 1 to 3, 4 to 6 and 7 to 9 map to areas 1, 2 and 3. Any other slot leaves the area
		// at 0, so that death never counts as a clear. Slot 5, for example, maps to area 2 and
		// reads interfaceAreaList index 1.
		switch (deadCreature.InterfaceNo) {
			case 1:
			case 2:
			case 3:
				_deadInterfaceArea = 1;
				break;
    
			case 4:
			case 5:
			case 6:
				_deadInterfaceArea = 2;
				break;
    
			case 7:
			case 8:
			case 9:
				_deadInterfaceArea = 3;
				break;
		}
		
		
		if(_deadInterfaceArea != 0) {
			// 공동 케릭터는 isAllDead false.
			if(deadCreature.ability.IsCoOperatorCreature) {
				_isClear = false;
			} else {
				_isClear = InterfacePlayer.interfaceAreaList[_deadInterfaceArea - 1].IsAllDeadAreaCreatures();
			}
		}
		
		// 올 킬 체크해서 혼자 남았을 때만 체크.
		if(_isClear && InterfacePlayer.AutoChangeInterfaceStatus() == 0) {
			SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = true;
			this.requestAlianceAllDead();
		}
	}

	public override void	SetSceneEnemyCreatureDead (CreatureBasic deadCreature)
	{
		base.SetSceneEnemyCreatureDead (deadCreature);
		
		NoneCustomEnemyDeadStatus(deadCreature);
	}
	
	public override void CreateCustomeCreatureBasic (CreatureBasic _cb)
	{
		BurstSystem	_burstSys = _cb.cachedGameObject.AddComponent<BurstSystem>();
		_burstSys.SetCreatureBasic(_cb);
		
		//자유 발동 UI.. get
		GameObject _prefabs = Resources.Load("Prefabs/UI/Popup/Popup_GiantBattle/GiantText") as GameObject;
		// The text object is created under the skeleton's object, then reparented to the
		// creature's transform with zero position and unit scale.
		GameObject _obj = NGUITools.AddChild(_cb.skeletonAnimation.cachedGameObject, _prefabs);
		Transform _mytransform = _obj.transform;
		_mytransform.parent = _cb.cachedTransform;
		_mytransform.localPosition = new Vector3(0, 0, 0);
		_mytransform.localScale = Vector3.one;
		
		//버스트 정보 UI.. get
		_prefabs = Resources.Load("Prefabs/UI/Popup/Popup_GiantBattle/GiantBattle_BurstAlert_ExplainObj") as GameObject;
		// This explain object goes under the bottom center anchor rather than the creature, and
		// each call adds one more.
		_obj = NGUITools.AddChild(this.sceneControlData.UIBottomCenterAnchor.cachedGameObject, _prefabs);
		_mytransform = _obj.transform;
		_mytransform.localPosition = new Vector3(186, 204, 0);
		_mytransform.localScale = Vector3.one;
	}
}
