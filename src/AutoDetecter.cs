using UnityEngine;
using System;
using System.Collections;

public class AutoDetecter : MonoBehaviour {

	void OnEnable() {
		// Needs a CreatureBasic on the parent object; setAiStop and every tick dereference it.
		creatureBasic = transform.parent.gameObject.GetComponent<CreatureBasic>();
	}

	//
	// 창조물의 캐릭터 종류
	//
	public	BattleInfos.EnumCharacterKind kind;
	//
	// 기본 공격의 최대 범위
	//
	int basicAttAddRange;
	public int BasicAttAddRange
	{
		get {
			return basicAttAddRange;
		}
		private set {
			basicAttAddRange = value;
		}
	}

	bool actionCheckStatus;

	//
	// 대상이 되는 List의 갱신 주기 (단위 : 초)
	//
	protected float	targetToMoveDelay = 0.3f;

	CreatureBasic creatureBasic;

	//
	// Ai작동중.
	//
	bool isAiControl;

	public bool getAiControl() {
		return isAiControl;
	}

	public void setAiStart() {
		// Stops any running loop before starting, so repeated calls never stack two detection
		// loops.
		setAiStop();

		StopCoroutine("setDetectEnemyAction");
		StartCoroutine("setDetectEnemyAction", targetToMoveDelay);
		
		isAiControl = true;
	}

	public void setAiStop() {
		StopCoroutine("setDetectEnemyAction");
		
		isAiControl = false;

		creatureBasic.SetMoveStop();
	}

	//
	// 가장 가까운 적을 찾는데 사용(비프텍스트에서 셀프태귓을 위함)
	//
	public int absNearEnemyDistanceX;

	//
	// 현시점에서 가장 가까운 대상과의 위치를 얻어서 창조물에게 전달한다
	//
	public void setForceDetectEnemyAction() {
		Vector3 creatureTrans		= creatureBasic.creatureTransform.localPosition;
		
		// 1.강제 Z값 넣기
		creatureTrans.z = 0;

		// -> 좌우반전 체크
		Vector3 creatureLocalScale = creatureBasic.creatureTransform.localScale;
		if(creatureLocalScale.x < 0) {
			// 음수면 곱해서 양수로 변형
			creatureLocalScale.x = creatureLocalScale.x*-1;
		}

		// ################################
		// 크리쳐 오프셋을 감안해서 pivot변경
		// ################################
		float dPivotX = creatureBasic.PhysicCol.offset.x * creatureLocalScale.x + creatureBasic.PhysicCol.size.x * creatureLocalScale.x * 0.5f;
		// Moves the reference point to the collider's front edge: right for the origin side, left
		// for the other. For example, offset 10, size 40 and |scale| 2 give 10*2 + 40*2*0.5 = 60.
		if(creatureBasic.isOriginAliance()) {
			creatureTrans.x += dPivotX;
		}
		else {
			creatureTrans.x -= dPivotX;
		}



		// 4.상대 위치값의 정반대 방향으로 호출하기 위해 타겟의 크리쳐가 바라보고 있는 방향을 상황에 따라 인식
		CreatureBasic targetCreaturePos = null;
		// With no scene control no target is found, and nothing is updated this tick.
		SceneControl sceneControl = SingleInstance<BattleDataManager>.Instance.getSceneControl();
		if(sceneControl != null) {
			if(creatureBasic.isOriginAliance()) {
				// 전후방 중에서 가장 가까운 적을 검색
				targetCreaturePos = sceneControl.FindFrontBackEnemy(true, true, false);
			}
			else {
				// 전후방 중에서 가장 가까운 아군을 검색
				targetCreaturePos = sceneControl.FindFrontBackAliance(true, true, false, true);
			}
		}
		// A search that returns this creature itself is ignored, and nearEnemyPos then keeps its
		// last value.
		if(targetCreaturePos != null && targetCreaturePos != creatureBasic) {
			Vector3 enemyPos = targetCreaturePos.creatureTransform.localPosition;

			// -> 좌우반전 체크
			Vector3 enemyLocalScale = targetCreaturePos.creatureTransform.localScale;
			if(enemyLocalScale.x < 0) {
				// 음수면 곱해서 양수로 변형
				enemyLocalScale.x = enemyLocalScale.x*-1;
			}

			// ################################
			// 크리쳐 오프셋을 감안해서 pivot변경
			// ################################
			float dPivotX2 = targetCreaturePos.PhysicCol.offset.x * enemyLocalScale.x + targetCreaturePos.PhysicCol.size.x * enemyLocalScale.x * 0.5f;
			if(targetCreaturePos.isOriginAliance()) {
				enemyPos.x += dPivotX2;
			}
			else {
				enemyPos.x -= dPivotX2;
			}



			// Z is zeroed on both points so only X and Y feed the distances.
			enemyPos.z = 0;

			// 5.사이즈에 의한 스케일값의 계산을 해서 최종 위치값을 도출한다
			Vector2 targetCreatureCol = targetCreaturePos.PhysicCol.size;
			// The target's collider size is scaled by its absolute scale before being passed on.
			targetCreatureCol.x *= enemyLocalScale.x;
			targetCreatureCol.y *= enemyLocalScale.y;

			// 상대캐릭의 위치와 적 캐릭터의 위치를 통해 이동방향을 결정
			// 명령을 내려야 할 창조물이 캐릭터보다 위쪽 위치하고 있는 경우
			// 상대 유리인 방향으로 명령을 반환
			// 명령을 내려야 할 창조물이 캐릭터보다 아래쪽에 위치하고 있는 경우
			// 상대 유리인 방향으로 명령을 반환
			
			// 계산 단순화를 위해 예측은 플러스로 대상이 마이너스 인지를 체크해서 마이너스인 경우는 플러스로 고치고, 
			// 그 위치의 대소를 결정하고 가장 가까운 대상과의 위치를 반환할 때에 마이너스 판정의 경우 리턴값에 마이너스를 부여함

			int nearEnemyDistanceX = 0;
			int nearEnemyDistanceY = 0;
			// Signed X gap: positive means the target is to the right, negative to the left. For
			// example, self 300 and target 100 gives -200 and LEFT; self 100 and target -50 gives
			// -(100+50) = -150 and LEFT. The sign cases only keep the subtraction on positive
			// values.
			if(creatureTrans.x >= 0f && enemyPos.x >= 0f) {
				// 둘다 같은 방향을 보고 있는 경우
					
				// 가장 가까운 적의 거리를 취득
				nearEnemyDistanceX = (int)(enemyPos.x - creatureTrans.x);
				// 자신의 X의 위치가 더 크다 <0------적-------자신------->
				if(creatureTrans.x > enemyPos.x) {
					// 좌측으로 명령
					AILeadToCenter(DIRECTION.LEFT, nearEnemyDistanceX, targetCreatureCol);
				}
				// 자신의 X의 위치가 더 작다 <0-------자신------적------>
				else {
					// 우측으로 명령
					AILeadToCenter(DIRECTION.RIGHT, nearEnemyDistanceX, targetCreatureCol);
				}
			}
			else if(creatureTrans.x <= 0f && enemyPos.x <= 0f) {
				// 둘다 같은 방향을 보고 있는 경우(마이너스시 돌려서 비교가 가능하도록 변경)
					
				// 양쪽 다 계산의 편의상 /-1을 해서 +값으로 변환함
				// 가장 가까운 적의 거리를 취득
				nearEnemyDistanceX = (int)((creatureTrans.x*-1f) - (enemyPos.x*-1f));
				// 자신의 X의 위치가 더 크다 <-------적-------자신------>
				if(creatureTrans.x > enemyPos.x) {
					// 좌측으로 명령
					AILeadToCenter(DIRECTION.LEFT, nearEnemyDistanceX, targetCreatureCol);
				}
				// 자신의 X의 위치가 더 작다 <-------자신------적------>
				else {
					// 우측으로 명령
					AILeadToCenter(DIRECTION.RIGHT, nearEnemyDistanceX, targetCreatureCol);
				}
					
					
			}
			else if(creatureTrans.x >= 0f && enemyPos.x <= 0f) {
				// 적 캐릭터와 이 창조물이 각각 나누어 있는 경우
					
				// 양쪽 다 계산의 편의상 +값으로 변환함(print("대상이 마이너스면 /-1해서 + 끼리 비교가 가능함"))
				nearEnemyDistanceX = (int)((creatureTrans.x + (enemyPos.x*-1f))*-1f);
				// 그냥 창조물이 좌측에 있으니까 좌측으로 전진하면 됨. <0--적--자신-->
				// 좌측으로 명령
				AILeadToCenter(DIRECTION.LEFT, nearEnemyDistanceX, targetCreatureCol);
					
			}
			else if(creatureTrans.x <= 0f && enemyPos.x >= 0f) {
				// 적 캐릭터와 이 창조물이 각각 나누어 있는 경우
					
				// 양쪽 다 계산의 편의상 +값으로 변환함(print("대상이 마이너스면 /-1해서 + 끼리 비교가 가능함"))
				nearEnemyDistanceX = (int)((creatureTrans.x*-1f) + enemyPos.x);
				// 그냥 창조물이 우측에 있으니까 우측으로 전진하면 됨. <--자신--적-->
				// 우측으로 명령
				AILeadToCenter(DIRECTION.RIGHT, nearEnemyDistanceX, targetCreatureCol);
					
			}

			// 원점 200으로 체크
			float sceneOriginHeroY	= 200f;

			// The 200 offset cancels out in the subtraction, so the Y gap is enemy.y minus self.y.
			float targetspritePosY	= enemyPos.y + sceneOriginHeroY;
			float creaturePosY		= creatureTrans.y + sceneOriginHeroY;

			// 적 캐릭터와 이 창조물과의 높이(소스)
			nearEnemyDistanceY	= (int)(targetspritePosY - creaturePosY);
			
			creatureBasic.nearEnemyPos.x	= nearEnemyDistanceX;
			creatureBasic.nearEnemyPos.y	= nearEnemyDistanceY;
			
		}
	}

	/// <summary>
	/// This restarts itself by string name on each tick, so StopCoroutine("setDetectEnemyAction")
	/// in setAiStop can end the loop. Starting it by IEnumerator instead would make that stop call
	/// miss it.
	/// </summary>
	IEnumerator setDetectEnemyAction(float delay) {
		yield return new WaitForSeconds(delay);
		setForceDetectEnemyAction();
		StartCoroutine("setDetectEnemyAction", delay);
	}

	// 후퇴방향으로 명령을 반환
	void AILeadToCenter(DIRECTION data, float nearEnemyDistanceX, Vector2 targetCreatureCol) {
		// Movement is applied a frame later in its own coroutine, so each detection tick starts a
		// separate one.
		StartCoroutine(AILeadToCenterRator(data, nearEnemyDistanceX, targetCreatureCol));
	}
	IEnumerator AILeadToCenterRator(DIRECTION data, float nearEnemyDistanceX, Vector2 targetCreatureCol) {
		// Waits one frame, then checks isAiControl, so a setAiStop in between gives NONE instead
		// of a move.
		yield return null;

		if(isAiControl) {

			// Reset each tick so a fighter whose attack type is neither MILLE nor RANGE has zero
			// reach and never attacks.
			basicAttAddRange = 0;

			int addRange		= creatureBasic.milleWaitRange;
			int minMilleRange	= SingleInstance<BattleDataManager>.Instance.MinMilleDistance;

			int basicRange		= creatureBasic.ability.mAbility.nBasicRange;

			Vector3 creature_scale = creatureBasic.creatureTransform.localScale;

			// 밀리, 레인지 각각 판정
			ENUM_ATTACK_TYPE attType = creatureBasic.attType;
			switch(attType) {
			// Melee reach is at least 100, then jittered. The int Random.Range excludes its max,
			// so a base under 100 ends in 80..119.
			case ENUM_ATTACK_TYPE.MILLE:
				// 본체일 경우 변경시키기
				if(basicRange < 100)
					basicRange			= 100;
				// 이펙트 오차범위 조금 주기
				basicRange			+= UnityEngine.Random.Range(-20, 20);

				basicAttAddRange = basicRange;

				// 자신과 적의 범위차가 basicRange보다 작은지를 판정(기본은 -기본범위~+기본범위)
				absNearEnemyDistanceX = (int)Math.Abs(nearEnemyDistanceX);
				if(absNearEnemyDistanceX < 0)
					absNearEnemyDistanceX = 0;

				bool isWrongSide = false;
				// 포지션 고정 체크
				if(creatureBasic.milleTypeValue < 5) {
					// 원점 0.35 체크
					float checkBasedSide = 0.35f;
					// Origin-side fighters are on the wrong side when creaturePosSideRate is below
					// -0.35, and the other side when it is above 0.35. Being on the wrong side
					// forces an advance.
					if(creatureBasic.isOriginAliance()) {
						if(creatureBasic.creaturePosSideRate < -checkBasedSide) {
							isWrongSide	= true;
							
							creatureBasic.isPosSideStatus	= true;
						} else {
							creatureBasic.isPosSideStatus	= false;
						}
					} else {
						if(creatureBasic.creaturePosSideRate > checkBasedSide) {
							isWrongSide	= true;
							
							creatureBasic.isPosSideStatus	= true;
						} else {
							creatureBasic.isPosSideStatus	= false;
						}
					}
				}

				// 터치스틱 체크, 스킬사용중엔 사용못함..
				bool cmdTouch	= false;
				// In auto mode only the flag set including skills counts as touch input.
				if(SingleInstance<GameManager>.Instance.IsAutoStatus) {
					if(creatureBasic.IsActiveStatusFlagContain(CreatureActiveStatusFlag.Flag_Sum_Touch_Action_Skill))
						cmdTouch	= true;
				} else {
					if(creatureBasic.IsActiveStatusFlagContain(CreatureActiveStatusFlag.Flag_Sum_Touch_Action))
						cmdTouch	= true;
				}

				// 터치스틱이 움직이고 있을 경우 나타낸다(Flag_Sum_Touch_Action 에서 스킬사용중에는 조작안됨)
				if(cmdTouch) {
					// 만약 wrongside거나 가장 가까운 적과의 거리가 최대 공격범위보다 높을 경우 전진
					if(isWrongSide || (absNearEnemyDistanceX > basicRange)) {
						creatureDash(true);

						creatureBasic.SetMove(data);
					}
					// 공격할 수 있는 상황에선 아무조치 하지 않는다(현재 위치 유지)
					else {
						creatureBasic.SetMove(DIRECTION.NONE);
					}

				}
				// tmp 긴급회피 일때(커맨드 적용전)
				else {
					// new 1.9x버전 수정, 밀리타입 판정 체크
					if(creatureBasic.milleTypeValue < 5) {
						// new 무조건 적을 향해 전진
						if(isWrongSide || (absNearEnemyDistanceX > basicRange)) {
							creatureDash(true);

							creatureBasic.SetMove(data);
						}
						// 공격할 수 있는 상황에선 아무조치 하지 않는다(현재 위치 유지)
						else {
							creatureBasic.SetMove(DIRECTION.NONE);
						}

					} else {
						// 포지션 체크 사용 안함
						creatureBasic.isPosSideStatus	= false;

						// 만약 자신과의 간격이 밀리 공격 범위내에 있다면 
						if(absNearEnemyDistanceX < ((addRange))*0.7f) {
							if(creatureBasic.isActioning == false)
								creatureDash(false);

							if(isWrongSide) {
								creatureBasic.SetMove(DIRECTION.NONE);
							} else {
								// 왼쪽에 적이 있으면 우측으로 명령
								if(data == DIRECTION.RIGHT)
									creatureBasic.SetMove(DIRECTION.LEFT);
								// 오른쪽에 적이 있으면 좌측으로 명령
								else if(data == DIRECTION.LEFT)
									creatureBasic.SetMove(DIRECTION.RIGHT);
							}
						}
						// new 1.94 업데이트 밀리 판정 변경
						else if(absNearEnemyDistanceX < (addRange)) {
							if(creatureBasic.isGiantCreature || creatureBasic.ability.mInfo.CharType == ENUM_CREATURE_TYPE.GIANT) {
								// 몬스터가 자이언트 체면, 거리가 멀어도 패드가 멀지 않은 이상 쫒아오지 않음
								creatureBasic.SetMove(DIRECTION.NONE);
							} else {
								// 잘못된 위치면 정지
								if(isWrongSide) {
									creatureBasic.SetMove(DIRECTION.NONE);
								} else {
									// 왼쪽에 적이 있으면 우측으로 명령
									if(data == DIRECTION.RIGHT)
										creatureBasic.SetMove(DIRECTION.LEFT);
									// 오른쪽에 적이 있으면 좌측으로 명령
									else if(data == DIRECTION.LEFT)
										creatureBasic.SetMove(DIRECTION.RIGHT);
								}
							}
						}
						// 밀리 판정 보다 멀면
						else {
							// 거대 판정일 경우엔 추격시 범위가 벗어나면 정지함
							if(creatureBasic.isGiantCreature || creatureBasic.ability.mInfo.CharType == ENUM_CREATURE_TYPE.GIANT) {
								if(absNearEnemyDistanceX > (addRange)) {
									creatureBasic.SetMove(data);
								} else {
									// 공격할 수 있는 상황에선 아무조치 하지 않는다(현재 위치 유지)
									creatureBasic.SetMove(DIRECTION.NONE);
								}
							} else { // 아니면 포지션 유지는 멈춤, 사이를 유지하지 않음
								creatureBasic.SetMove(DIRECTION.NONE);
							}
						}
					}
				}
				break;
				
			// Ranged reach is at least 300. After the jitter of -50..49 it lands in 250..349.
			case ENUM_ATTACK_TYPE.RANGE:
				// 아무튼 최소 범위는 300 - new 1.9XYZ 데이터 상 오차 발생으로 인한 처리, 파일 개별 수정보다 일괄 처리가 유리함
				if(basicRange < 300)
					basicRange			= 300;
				// 이펙트 오차범위 조금 주기
				basicRange			+= UnityEngine.Random.Range(-50, 50);

				basicAttAddRange = basicRange;

				// 자신과 적의 범위차가 basicRange보다 작은지를 판정(기본은 -기본범위~+기본범위)
				absNearEnemyDistanceX = (int)Math.Abs(nearEnemyDistanceX);
				if(absNearEnemyDistanceX < 0)
					absNearEnemyDistanceX = 0;
				// 약간의 여유 공간을 두기 위해 판정 체크에 20정도를 추가
				absNearEnemyDistanceX += 20;

				bool isWrongSide2 = false;
				// 포지션 고정 체크
				float checkBasedSide2 = 0.8f;

				if(creatureBasic.isOriginAliance()) {
					if(creatureBasic.creaturePosSideRate < -checkBasedSide2) {
						isWrongSide2	= true;
					}
				} else {
					if(creatureBasic.creaturePosSideRate > checkBasedSide2) {
						isWrongSide2	= true;
					}
				}

				// 터치가 되고 있다(원거리는 지속적인 움직임을 유발해서 Flag_Sum_Touch_Action을 체크
				bool cmdTouch2	= false;
				if(creatureBasic.IsActiveStatusFlagContain(CreatureActiveStatusFlag.Flag_Sum_Touch_Action))
					cmdTouch2	= true;

				// 터치 우선처리
				if(cmdTouch2) {
					// With touch input and range 300: under 225 it backs away, with a back dash
					// only between 45 and 90. At 225 or more it advances.
					if(absNearEnemyDistanceX < ((basicRange)*0.75f)) {
						if((isWrongSide2 == false) && ((absNearEnemyDistanceX > basicRange*0.15f) && (absNearEnemyDistanceX < basicRange*0.3f))) {
							creatureDash(false);
						}

						if(isWrongSide2 == false) {
							// 왼쪽에 적이 있으면 우측으로 명령
							if(data == DIRECTION.RIGHT)
								creatureBasic.SetMove(DIRECTION.LEFT);
							// 오른쪽에 적이 있으면 좌측으로 명령
							else if(data == DIRECTION.LEFT)
								creatureBasic.SetMove(DIRECTION.RIGHT);
						}
						// wrongside면 입력한 방향대로 감
						else {
							// On the wrong side it moves toward the target only when already
							// facing that way; otherwise it keeps the last command.
							if((creatureBasic.facingRight == true && data == DIRECTION.RIGHT) ||
							   (creatureBasic.facingRight == false && data == DIRECTION.LEFT)) {
								creatureBasic.SetMove(data);
							}
						}

					}
					// 비율0.75 이하종료
					else {
						int pixel = (int)((basicRange)*0.2f);
						if(pixel < 100)
							pixel	= 100;

						creatureBasic.SetMove(data);
					}
				}
				// (new 원거리, 긴급회피 비율이 변경됨 사용중임)
				else {
					// 만약 자신과의 간격이 기본보다 짧은 경우
					if(absNearEnemyDistanceX < ((basicRange)*0.75f)) {
						// 바보원거리 주의
						if((isWrongSide2 == false) && absNearEnemyDistanceX < basicRange*0.4f) {
							creatureDash(false);
						}

						if(isWrongSide2 == false) {
							// 왼쪽에 적이 있으면 우측으로 명령
							if(data == DIRECTION.RIGHT)
								creatureBasic.SetMove(DIRECTION.LEFT);
							// 오른쪽에 적이 있으면 좌측으로 명령
							else if(data == DIRECTION.LEFT)
								creatureBasic.SetMove(DIRECTION.RIGHT);
						}
					}
					// 만약 자신과의 간격이 기본 근처라면(기본범위의 90%보다 잴때만 고정처리(멈춤))
					else if(absNearEnemyDistanceX < ((basicRange)*0.9f)) {
						creatureBasic.SetMove(DIRECTION.NONE);
					} else if(absNearEnemyDistanceX > basicRange) {
						// 적이 있는 방향으로 명령
						creatureBasic.SetMove(data);
					} else {
						// 공격할 수 있는 상황에선 아무조치 하지 않는다(현재 위치 유지)
						creatureBasic.SetMove(DIRECTION.NONE);
					}
				}
				break;
			}

			// 기본공격, 스킬 발동여부인식
			BasicAiAction(basicAttAddRange);

		} else { // 오토조작하지 않는다
			creatureBasic.SetMove(DIRECTION.NONE);
		}
	}

	IEnumerator BasicAiActionRator(int basicAttAddRange) {
		yield return null;

		//
		// 가장 가까운 적과의 거리가 공격 거리 이하인 경우 기본 공격을 한다
		//
		if (absNearEnemyDistanceX < basicAttAddRange) {

			bool isChangeSkill = false;

			creatureBasic.setBasicAttack();
		}
	}

	void BasicAiAction(int basicAttAddRange) {
		StartCoroutine(BasicAiActionRator(basicAttAddRange));
	}

	//###########################################################################

	void creatureDash(bool toFront) {
		// A back dash is skipped under auto control while AttackCount is below nAttMaxCount. Front
		// dashes always go through.
		if(!toFront && creatureBasic.AttackCount < creatureBasic.ability.mAbility.nAttMaxCount && creatureBasic.IsAutoControl == true) {
			//행동중이라. 다음(백다쉬) 못함.
			return;
		}
		
		StartCoroutine(creatureDashRator(toFront));
	}

	IEnumerator creatureDashRator(bool toFront) {
		yield return null;
		
		if (toFront) {
			// A dash is issued only if the matching animation exists.
			if (toFront && (creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front) != null)) {
				//이동방향 front
				creatureBasic.setDashAction(DASH_KIND.FRONT, false);
			}
		}
		else {
			if (!toFront && (creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back) != null)) {
				//이동방향 back
				creatureBasic.setDashAction(DASH_KIND.BACK, false);
			}
		}
	}
	//정지 메소드
	public void SetStopAllRutines() {
		// Also stops the detection loop without clearing isAiControl or issuing a stop move.
		StopAllCoroutines();
	}
	
}
