/*
 * Sets up and drives one character's ranged attack behavior. Awake fixes its body size, attack
 * type, movement and action ranges, and prepares thrown objects for it. OnEnable starts a
 * per-frame loop that calls BasicUpdate. When the toTouch action completes, setThrowAttack fills
 * attInfos and throwInfos and launches a pooled throw object. When something is hit,
 * setTargetAttack rebuilds attInfos and damages the target. Dash actions push the creature for the
 * length of their animation. Most other action hooks only defer to the base class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;

public class CharacterAction_2903 : AutoActionDetecter {


	private int randDetectCount;
	public CharacterAction_2903() {
		
	}

	void Awake()
	{
		BasicAwake(new Vector2(140,250), new Vector2(0,0));

		BasicAttType( ENUM_ATTACK_TYPE.RANGE ,1, 100);
		// These ability values set movement force, top speed, attack count, ground height and
		// basic range for this character.
		creatureBasic.ability.mAbility.nMoveForce = 20;
		creatureBasic.ability.mAbility.fMaxSpeed =  1.6f;
		creatureBasic.ability.mAbility.nAttMaxCount =  1;

		creatureBasic.ability.mAbility.fFlyHeight = 0;
		creatureBasic.ability.mAbility.nBasicRange = 350;


		// Action ranges of 600 and 800 are both wider than the basic range of 350 set above.
		actionDistance.Action1 = 600;
		actionDistance.Skill1 = 800;


		// Registers this creature's throw objects with the PrefabManager so setThrowAttack can
		// later fetch one through getAbleThrowObj.
		SingleInstance<PrefabManager>.Instance.InitThrowDic( creatureBasic, creatureBasic.ability, 1, true);


	}
	
	void Start()
	{
		BasicStart();
	}
	void OnEnable() {
		BasicOnEnable();
		// Started again on each enable, so BasicOnEnable runs before the update loop begins.
		StartCoroutine(UpdateRator());
	}
	
	/// <summary>
	/// yield return null resumes the loop next frame, so BasicUpdate runs once per frame until the
	/// coroutine is stopped.
	/// </summary>
	IEnumerator UpdateRator() {
		while (true) {
			BasicUpdate();
			
			yield return null;
		}
	}
	
	public void setAutoDetecterRange(int nearEnemyRangeX,  int nearEnemyRangeY,  CreatureBasic enemyCreature) {
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		// Hands the trigger over with the currently active action, so the base logic can judge the
		// contact against it.
		ActionTriggerEnter2D( col, activeAction);	
	}

	/// <summary>
	/// The base call runs first. Then attInfos is rebuilt from this action, because setDamaged
	/// reads attInfos right after.
	/// </summary>
	public override void setTargetAttack( CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null) {
		base.setTargetAttack(colCreature, actionInfo,throwObj);

		setAttackInfo( actionInfo);	
		colCreature.setDamaged( attInfos, true);
	}
	
	/// <summary>
	/// The common attack data comes from BasicAttackInfo first, and the switch then overrides it
	/// per action. Only toTouch changes anything here.
	/// </summary>
	void setAttackInfo(NoteActionInfo actionInfo){
	
		BasicAttackInfo(actionInfo, 1);
		
		switch(actionInfo.action) {
		case EnumAction.toTouch:	//스파이더
			attInfos.attType = AttackEffectType.RANGE;
			attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
			
			throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
			throwInfos.ThrowSizeX = 150;
			throwInfos.ThrowSizeY = 120;
			// Centers the throw's hit area at half its width: 150 * 0.5 gives an x offset of 75,
			// with no y offset.
			throwInfos.ThrowCenterX = throwInfos.ThrowSizeX*0.5f;
			throwInfos.ThrowCenterY = 0;
			throwInfos.ThrowExRadious = 0;
			throwInfos.isArrowAngle = true;///던지는 무기가 본체의 x 위치기준으로 바라보는 방향으로 설정
			break;
		case EnumAction.Action1:
			
			
			break;
		case EnumAction.ToSkill_1:
	
			break;
		}	
	}

	void setAttColinder( NoteActionInfo actionInfo ) {
		BasicAttColinder();
		switch(actionInfo.action) {		
		case EnumAction.toTouch:
			break;
		case EnumAction.Action1:

			break;
		case EnumAction.Action2:

			break;
		case EnumAction.Action3:
		
			break;
		case EnumAction.Action4:

			break;
		case EnumAction.ToSkill_1:

			break;
		}
	
	
	}

	public override void BasicActionStartFunc( NoteActionInfo actionInfo) {
		base.BasicActionStartFunc(actionInfo);
		switch(actionInfo.action) {		
		case EnumAction.toTouch:
			break;
		case EnumAction.Action1:
			
			break;
		case EnumAction.Action2:

			
			break;
		case EnumAction.Action3:

			break;
		case EnumAction.Action4:

			break;
		case EnumAction.ToSkill_1:		
			break;
		}
	}

	/// <summary>
	/// The thrown attack starts only once the toTouch action is done. The call passes activeAction
	/// rather than the actionInfo argument.
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo) {
		base.BasicActionDoneFunc(ref actionInfo);

		switch(actionInfo.action) {		
		case EnumAction.toTouch:
			setThrowAttack( activeAction);
			break;
		case EnumAction.Action1:
			

			break;

		case EnumAction.ToSkill_1:
			break;
		}

	}
	
	
	public override void BasicActionFinishFunc( NoteActionInfo action) {	//액션이 전부 끝나면 들어오는 패킷

		base.BasicActionFinishFunc(action);

		switch( action.action ) {
		case EnumAction.toTouch:

			break;
		case EnumAction.Action1:
			

			
			break;
		case EnumAction.Action2:
			
			break;
			
		case EnumAction.Action3:
			
			break;
		case EnumAction.Action4:
			
			break;
			
		case EnumAction.ToSkill_1:
			
			break;
		}

	}
	/// <summary>
	/// Both dash cases act only at the toReady1 stage and return for every other status, so the
	/// push is applied once per dash.
	/// </summary>
	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus){
		base.BasicActionReadyFunc(action,pStatus);
		switch(action.action) {		
		case EnumAction.ToDash_Front:
			if( pStatus != EnumActionStatus.toReady1 )
				return;
			
			Spine.Animation actionAni = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_front );
			AddForceVelocity  addForceVelocity;
			// The push lasts exactly as long as the dash animation found on the creature.
			addForceVelocity.onTime = actionAni.Duration ;
			
			// DashForce is scaled by the factor getDashDirect returns for the creature's DashKind.
			addForceVelocity.MaxForce = DashForce*getDashDirect(creatureBasic.DashKind);
			addForceVelocity.MaxSpeed = DashMaxSpeed;
			addForceVelocity.pastTime = 0;
			addForceVelocity.isReducing = false;
			addForceVelocity.isPreventAutoStop = false;
			
			creatureBasic.setAddForceVelocity( addForceVelocity);	//에드포스를 해제하고 다른 액션기도전에 에드포스를 받는다				
			break;
		case EnumAction.ToDash_Back:
			if( pStatus != EnumActionStatus.toReady1 )
				return;
			
			// Reuses the addForceVelocity variable declared in the front-dash case. This compiles
			// because every field is assigned again before the struct is passed on.
			actionAni = creatureBasic.isExistAnimation( creatureBasic.actionStruct.act_dash_back );
			addForceVelocity.onTime = actionAni.Duration ;
			addForceVelocity.MaxForce = DashForce*getDashDirect(creatureBasic.DashKind);
			addForceVelocity.MaxSpeed = DashMaxSpeed;
			addForceVelocity.pastTime = 0;
			addForceVelocity.isReducing = false;
			addForceVelocity.isPreventAutoStop = false;
			
			creatureBasic.setAddForceVelocity( addForceVelocity);	//에드포스를 해제하고 다른 액션기도전에 에드포스를 받는다				
			break;
			
		case EnumAction.toTouch:
			switch (pStatus) {
			case EnumActionStatus.toReady1:
				break;
				
			case EnumActionStatus.toReady2:
				break;				
			case EnumActionStatus.toReady3:
				break;
			case EnumActionStatus.toReady4:
				break;
			case EnumActionStatus.toReady5:

				break;
			}			
			break;
		case EnumAction.Action1:
			switch (pStatus) {
			case EnumActionStatus.toReady1:
				break;
			case EnumActionStatus.toReady2:
				break;				
			case EnumActionStatus.toReady3:
				break;
			case EnumActionStatus.toReady4:
				break;
			case EnumActionStatus.toReady5:

				break;
			}			
			break;		
			
		case EnumAction.Action2:
			switch (pStatus) {
			case EnumActionStatus.toReady1:
				
				break;
			case EnumActionStatus.toReady2:
				break;				
			case EnumActionStatus.toReady3:
				break;
			case EnumActionStatus.toReady4:
				break;
			case EnumActionStatus.toReady5:
				break;
				
			}			
			break;
			
		case EnumAction.Action3:
			switch (pStatus) {
			case EnumActionStatus.toReady1:
				
				break;
			case EnumActionStatus.toReady2:
				break;				
			case EnumActionStatus.toReady3:
				break;
			case EnumActionStatus.toReady4:
				break;
			case EnumActionStatus.toReady5:
				break;
				
			}			
			break;
			
			
		case EnumAction.Action4:
			switch (pStatus) {
			case EnumActionStatus.toReady1:
				break;
			case EnumActionStatus.toReady2:
				break;				
			case EnumActionStatus.toReady3:
				break;
			case EnumActionStatus.toReady4:
				break;
			case EnumActionStatus.toReady5:
		
				break;
			}			
			break;
		case EnumAction.ToSkill_1:
			switch (pStatus) {
			case EnumActionStatus.toReady1:
				break;
			case EnumActionStatus.toReady2:
				break;				
			case EnumActionStatus.toReady3:
				break;
			case EnumActionStatus.toReady4:
				break;
			case EnumActionStatus.toReady5:	
				break;
			}			
			break;
		}

	}


	/// <summary>
	/// Attack info is set first, so the throw object receives current attInfos and throwInfos.
	/// </summary>
	void setThrowAttack(NoteActionInfo actionInfo) {

		setAttackInfo( actionInfo);	

				
		// When no PrefabManager instance exists, nothing is thrown, but attInfos and throwInfos
		// have already been updated.
		if (SingleInstance<PrefabManager>.IsInstanceNotNull() ) {
			ThrowObject throwObj =SingleInstance<PrefabManager>.Instance.getAbleThrowObj( creatureBasic);

			Vector3 activePos = creatureBasic.creatureTransform.localPosition;
			float throwDepth = Mathf.Abs(activePos.y);


			switch(actionInfo.action) {	
			case EnumAction.toTouch:	//스파이더
				
			
				
				throwObj.setThrowInfos( creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
				// The thrown object plays "attack1_1" on animation track 0 with looping on.
				throwObj.skeletonAnimation.state.SetAnimation(0, "attack1_1", true);				
				
				// direct multiplies the x offset and the x velocity, so its sign mirrors them.
				// With direct = 1, the throw spawns 130 right of and 150 above the creature and
				// gets the vector (350, 30).
				activePos.y += 150;
				activePos.x += 130*direct;
				
				throwObj.SetThrowTypeBasic( activePos, new Vector3(1,1,1),new Vector2(350*direct,30), true, 1.4f);		

					
				break;
			}
		}	
	}

	
	public override void BasicSkillEventFunc( string[] strEvent) {
		base.BasicSkillEventFunc( strEvent);
	}
	
	public override void BasicActionEventFunc( NoteActionInfo pAction, string[] strEvent ) {
		base.BasicActionEventFunc(pAction, strEvent);
	}

	
	/// <summary>
	/// The base search runs and a nearest-enemy list is built, but skillRangeTargetList is cleared
	/// before it is returned, so callers receive an empty list.
	/// </summary>
	public override List<DistanceCreature> SkillTargetSearch() {
		base.SkillTargetSearch();
		
		List<DistanceCreature> pDist = getOtherTeamNearOrderList( 0, 0);


		skillRangeTargetList.Clear();

				
		return skillRangeTargetList;
	}
	
	
	
	
}
