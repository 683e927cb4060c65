/*
 * Configures one ranged character and hooks its actions into the base class's action lifecycle.
 * Awake sets its size, attack type and ability numbers and registers throw objects with
 * PrefabManager, and OnEnable starts a per-frame loop that runs BasicUpdate. When a toTouch action
 * starts, the character is pushed forward. When it is done, setThrowAttack fills the attack and
 * throw info and launches a projectile taken from PrefabManager. A finished Action1 or ToSkill_1
 * applies buffs or debuffs to the targets it found, and any hit on a creature goes through
 * setTargetAttack, which rebuilds attInfos before passing it to the target's setDamaged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;
using Spine;

/// <summary>
/// CharacterAction를 상속받을 경우 적용됨
/// 어택함수와 PlayerController에서 각 상태값에 따른 어택함수 포함
/// </summary>
public class CharacterAction_5301 : AutoActionDetecter {
	
	/// <summary>
	/// Nothing is set up here; all configuration happens in Awake.
	/// </summary>
	public CharacterAction_5301() {
	
	}
	
	/// <summary>
	/// 기본 Com 클래스 Awake
	/// </summary>
	private void Awake() {
		BasicAwake(new Vector2(140.0f, 260.0f), new Vector2(0.0f, 0.0f));
		// RANGE matches how toTouch attacks: it fires a projectile from setThrowAttack instead of
		// hitting in melee.
		BasicAttType( ENUM_ATTACK_TYPE.RANGE, 1, 100);
		    
        creatureBasic.ability.mAbility.nMoveForce = 20.0f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.3f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;

        creatureBasic.ability.mAbility.fFlyHeight = 0.0f;

        // The basic range and the Action1 trigger distance are both 600, so Action1 is chosen at
        // the same reach as the normal attack.
        creatureBasic.ability.mAbility.nBasicRange = 600;

        actionDistance.Action1 = 600;
		actionDistance.Skill1 = 0;
		
		// This must run before any toTouch action finishes, because setThrowAttack asks
		// PrefabManager for a throw object owned by creatureBasic.
		SingleInstance<PrefabManager>.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, 1, true);
	}
	
	/// <summary>
	/// 기본 Com 클래스 Start
	/// </summary>
	private void Start() {
		BasicStart();
	}
	
	private void OnEnable() {
		BasicOnEnable();
		// Each time the component is enabled, a new BasicUpdate loop is started.
		StartCoroutine(UpdateRator());
	}
	
	/// <summary>
	/// 기본 업데이트 수행
	/// 현재 Logic 체크(현재 action이 무엇인지) 에 따라서 함수 실행
	/// </summary>
	private IEnumerator UpdateRator() {
		// Loops forever and yields once per frame, so BasicUpdate runs every frame until the
		// coroutine is stopped.
		while (true) {
			BasicUpdate();
			yield return null;
		}
	}
	
	/// <summary>
	/// AutoActionDetecter 값 설정
	/// creatureBasic에 거리 설정함수 할당 가능
	/// AutoActionDetecter에서 범위 지정할때 사용
	/// </summary>
	public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature) {

	}
	
	/// <summary>
	/// 캐릭터 해턱시(히트 이펙트 출력 및 데미지 전달)
	/// </summary>
	private void OnTriggerEnter2D(Collider2D col) {
		// activeAction is passed so the trigger is handled as part of whichever action is running
		// now.
		ActionTriggerEnter2D(col, activeAction);
	}

    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null) {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        // attInfos is rebuilt for this action before damage, so the damage uses this action's type
        // and force settings and not values left from an earlier action.
        setAttackInfo(actionInfo);

        colCreature.setDamaged(attInfos, true);
    }
	
	/// <summary>
	/// 각 EnumAction 별 시작 함수
	/// 해당 함수 오버라이드시 앞 함수에서 상속처리함
	/// </summary>
	public override void BasicActionStartFunc(NoteActionInfo actionInfo) {
		base.BasicActionStartFunc(actionInfo);
		setAttEffect(actionInfo);
		switch (actionInfo.action) {
			case EnumAction.toTouch:
        // Pushes the character 50 units along x toward the side it faces. Facing left gives (-50,
        // 0).
        if (creatureBasic.facingRight) {
          creatureBasic.setCreatureAddForce(new Vector2(50.0f, 0.0f));
        } else {
          creatureBasic.setCreatureAddForce(new Vector2(-50.0f, 0.0f));
        }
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
	/// 각 EnumAction 별 완료 함수
	/// 해당 함수 오버라이드시 앞 함수에서 상속처리함
	/// </summary>
	public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo) {
		base.BasicActionDoneFunc(ref actionInfo);
        EnumAction action = actionInfo.action;

		switch (action) {
      case EnumAction.toTouch:
        // The projectile is built from activeAction, not from the actionInfo passed by ref.
        setThrowAttack(activeAction);
        break;
			case EnumAction.Action1:


        // Collects up to multiAttackToAction1 creatures from getTeamList. A null result skips the
        // buff step.
        List<DistanceCreature> list = getTeamList(true, creatureBasic.ability.mAbility.multiAttackToAction1, true, true);
        if(list != null){
          for(int i = 0; i < list.Count ; i++  ){
             
              CreatureBasic creature = null;
              DistanceCreature distCreature = list[i];
              creature = distCreature.targetCreature;
              
              //버프,디버프 명령
                this.AddBuffDebuffTarget(creature, actionInfo.action, 1);
                this.AddBuffDebuffTarget(creature, actionInfo.action, 2);
          }
        }

				break;
			case EnumAction.Action2:
				break;
			case EnumAction.Action3:
				break;
			case EnumAction.Action4:
				break;
			case EnumAction.ToSkill_1:
            // Uses the targets in skillRangeTargetList, each getting a single AddBuffDebuffTarget
            // call with the value 1.
            if(skillRangeTargetList.Count > 0){
              for(int i = 0; i<skillRangeTargetList.Count; i++){
                  CreatureBasic creature = skillRangeTargetList[i].targetCreature;
                  //버프,디버프 명령
                  this.AddBuffDebuffTarget(creature, actionInfo.action, 1);
              }//for문
            }
				break;
		}
	}
	
	/// <summary>
	/// 각 EnumAction 별 그 다음 action으로 넘어갈때 사용
	/// 해당 함수 오버라이드시 앞 함수에서 상속처리함
	/// </summary>
	public override void BasicActionFinishFunc(NoteActionInfo action) {
		base.BasicActionFinishFunc(action);
		switch (action.action) {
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
	
	//animationTriggeredEvent에서 호출됨
	/// <summary>
	/// 각 EnumAction별 Ready를 수행하는 함수
	/// 각 상태에 따라 준비하는 자세 등 애니메이션 출력
	/// Cpu는 출력 판단을 여기서 수행함(state에 따라 각각 다른 확률)
	/// </summary>
	public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus) {
		base.BasicActionReadyFunc(action, pStatus);
		switch (action.action) {
      case EnumAction.ToDash_Front:
        // The dash force is applied once, on toReady1. Every other ready status returns without
        // doing anything.
        if(pStatus != EnumActionStatus.toReady1)return;
        Animation dash_animation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
        AddForceVelocity setForce;
        // The force lasts as long as the front-dash animation, so the push ends when the animation
        // ends.
        setForce.onTime = dash_animation.Duration;
        // getDashDirect turns the dash kind into a multiplier on DashForce, which sets the
        // direction of the push.
        setForce.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
        setForce.MaxSpeed = DashMaxSpeed;
        setForce.pastTime = 0.0f;
        setForce.isReducing = false;
        setForce.isPreventAutoStop = false;
        // The struct is declared without new, so every field must be assigned before this call.
        // Any field added to AddForceVelocity has to be set above as well.
        creatureBasic.setAddForceVelocity(setForce);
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

	
	private void setAttColinder(NoteActionInfo actionInfo) {
		// Sets up the attack collider through BasicAttColinder. None of the actions add anything
		// of their own.
		BasicAttColinder();
		switch (actionInfo.action) {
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

	private void setAttackInfo(NoteActionInfo actionInfo) {
		// Starts from the base attack info with a multiplier of 1.0, and then each action
		// overrides only the fields it needs.
		BasicAttackInfo(actionInfo, 1.0f);
		EnumAction action = actionInfo.action;


		switch (action) {
			case EnumAction.toTouch:
				// toTouch is a range attack with no knockback. Its projectile hits a single
				// target, using a 150 by 120 box centred on the object.
				attInfos.attType = AttackEffectType.RANGE;
				attInfos.attForceType = ATTACK_FORCE_KIND.NONE;

        throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
        throwInfos.ThrowSizeX = 150.0f;
        throwInfos.ThrowSizeY = 120.0f;
        throwInfos.ThrowCenterX = 0.0f;
        throwInfos.ThrowCenterY = 0.0f;
        throwInfos.ThrowExRadious = (float)0.0f;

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
				// The knockback of (100, 50) and the down attack apply only when trigeredDoneCount
				// is 1. Later triggers keep the base values.
				if (actionInfo.trigeredDoneCount == 1) {
					attInfos.addForceToX = 100.0f;
					attInfos.addForceToY = 50.0f;
					attInfos.isDownAttack = true;

				}
				break;
		}
	}

  private void setThrowAttack(NoteActionInfo actionInfo) {
    setAttackInfo(actionInfo);
    // If PrefabManager has no instance, the whole launch is skipped and no projectile appears.
    if(SingleInstance<PrefabManager>.IsInstanceNotNull()){
      ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj(creatureBasic);
            Vector3 startPos = this.creatureBasic.creatureTransform.localPosition;
            float field_height = Mathf.Abs(startPos.y);
      switch(actionInfo.action){
        case BattleInfos.EnumAction.toTouch:{
          SkeletonAnimation skeleton = throwObj.skeletonAnimation;
          // Copies the buff, attack and throw info just filled by setAttackInfo onto the
          // projectile, so it carries them when it hits.
          throwObj.setThrowInfos(creatureBasic, actionInfo, this.buffDebuffInfos, this.attInfos, this.throwInfos);

        // Loops the "attack1_1" animation on track 0 of the projectile's skeleton.
        skeleton.state.SetAnimation(0, "attack1_1", true);
        
        
        // Spawns 120 up and 180 forward. With direct = -1 and a start of (0, 0), the spawn is
        // (-180, 120). The scale is (1, 1, 1) because x is flipped by -direct, and the velocity is
        // (-350, 30).
        startPos.y += 120.0f;
        startPos.x += 180.0f * direct;
        throwObj.SetThrowTypeBasic(startPos, new Vector3(direct * -1.0f, 1.0f, 1.0f), new Vector2(350.0f * direct, 30.0f), true, 1.4f, 0);
        }// toTouch
        break;
        case BattleInfos.EnumAction.Action1:{
        }//Action1
        break;
        case BattleInfos.EnumAction.ToSkill_1:{
        }//ToSkill_1
        break;
      }
    }//if()
  }

	private void setAttEffect(NoteActionInfo actionInfo) {
		string strPrefab = string.Empty;
		switch (actionInfo.action) {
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
	/// Physics가 Character를 감지한 경우 사용되는 함수
	/// triggerCount는 physics 갯수에 따라 올라감
	/// creature.AddComponent(typeof(PhysicsObjectListener));
	/// PhysicsObjectListener
	/// pListener.AddListener(gameObject);
	/// </summary>
	public void ListenPhysicObjectTrigger(GameObject detectedObject, int triggerCount) {
		// Only the first detection, with triggerCount 1, is singled out. Later counts fall
		// through.
		if (triggerCount == 1) {
		   
		}
	}
	
	/// <summary>
	/// 특정 스킬 시작시 event 호출됨
	/// AnimationTriggerEventNote에서 설정 가능
	/// </summary>
	/// <param name="strEvent">특정 스킬 event 문자열 배열</param>
	public override void BasicSkillEventFunc(string[] strEvent) {
		// Only hands the event strings to the base class.
		base.BasicSkillEventFunc(strEvent);
	}

	/// <summary>
	/// 각 EnumAction 별 animation trigeredEvent가 실행 될때 수행하는 함수
	/// string[] strEvent는 animtaionEvent에서 설정한 값에 따라
	/// </summary>
	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent) {
		base.BasicActionEventFunc(pAction, strEvent);
		switch (pAction.action) {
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

  /* 스킬 타겟팅 */
  public override List<DistanceCreature> SkillTargetSearch() {
    base.SkillTargetSearch();
    // The base search result is ignored. The targets are up to multiAttackToSkill creatures from
    // getTeamList.
    return getTeamList(true, creatureBasic.ability.mAbility.multiAttackToSkill);
  }
}
