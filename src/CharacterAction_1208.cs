/*
 * Drives one ranged character. Awake writes its attack type, stats, action ranges and projectile
 * pool, and OnEnable starts a per-frame loop into the shared BasicUpdate. The base class then
 * calls the overridden start, ready, done and finish hooks as each action plays. When an action is
 * done, the basic touch attack and Action1 launch pooled ThrowObjects through setThrowAttack,
 * while ToSkill_1 hits through SetSkillRangeTargetAttack. When a creature is struck,
 * setTargetAttack rebuilds attInfos for that action and hands it over. attInfos and throwInfos are
 * shared fields rewritten per action, so each launch or hit fills them just before use.
 */
using UnityEngine;
using System.Collections;
using static BattleInfos;
using System.Collections.Generic;
using Spine;

/// <summary>
/// A ranged AutoActionDetecter whose per-character behaviour lives only in the Awake values and the
/// hook overrides below.
/// </summary>
public class CharacterAction_1208 : AutoActionDetecter
{

    public CharacterAction_1208()
    {
	}


    #region Base_Unity_Funcs
    /// <summary>
    /// Passes teardown to the shared OnDestroyScript. Unity calls OnDisable both on deactivation
    /// and before destruction, so cleanup runs in both cases.
    /// </summary>
    void OnDisable()
    {
		OnDestroyScript ();
    }


    /// <summary>
    /// Unity runs Awake before OnEnable and Start, so these values are in place before
    /// BasicOnEnable and BasicStart run. BasicAwake gets a 140 by 280 attack size with no offset.
    /// BasicAttType marks the character as RANGE with one hit and a distance value of 100.
    /// </summary>
    void Awake()
    {
        // Set default attack size
 		BasicAwake (new Vector2 (140f, 280f), new Vector2 (0f, 0f));


        //어트랙션 키 타입 , 타격횟수, 공격거리값 등을 설정한다.
        BasicAttType(ENUM_ATTACK_TYPE.RANGE, 1, 100);

        // 능력
        creatureBasic.ability.mAbility.nMoveForce = 20f;
        creatureBasic.ability.mAbility.fMaxSpeed = 1.2f;
        creatureBasic.ability.mAbility.nAttMaxCount = 1;
        creatureBasic.ability.mAbility.fFlyHeight = 0f;
        // nBasicRange also divides the target distance in setThrowAttack for Action1. Changing it
        // changes the time passed to setPoinyToMove for every Action1 projectile.
        creatureBasic.ability.mAbility.nBasicRange = 500;
		
		//Binding Action 캐릭터 마다 바인드액션 기본 값이 틀림으로 이곳에서 초기화 함.
        //Default Action Status check.
		actionDistance.Action1      = 1000;
		actionDistance.Skill1        = 700;
        actionDistance.SkillMaxRange = 700;

		//Throw Effect Setting
		PrefabManager.Instance.InitThrowDic(creatureBasic, creatureBasic.ability, m_iMaxEnemyCnt);	
    }

    void Start()
    {
        // 캐릭터 Basic Loading;
        BasicStart();
    }

    /// <summary>
    /// Unity stops a component's coroutines when its GameObject is deactivated, so the update loop
    /// is restarted here on each activation, after BasicOnEnable has run.
    /// </summary>
    void OnEnable()
    {
        BasicOnEnable();
        //상태 체크 시작.
        StartCoroutine(UpdateRator());
    }
    #endregion

    #region RATOR

    /// <summary>
    /// Runs BasicUpdate once per frame for as long as the coroutine lives. Yielding null resumes on
    /// the next frame, and the loop ends only when Unity stops the coroutine.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while (true)
        {
            BasicUpdate();
            yield return null;
        }
    }

    #endregion

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    {
    }

    /// <summary>
    /// Forwards every 2D trigger contact to the shared handler together with the action that is
    /// active at that moment.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, activeAction);
    }

    /// <summary>
    /// The base call runs first, then attInfos is rebuilt for this action, and only then is it
    /// handed to the struck creature. Reordering these steps would damage the creature with values
    /// left over from another action or hit.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);
        setAttackInfo(actionInfo);
        colCreature.setDamaged(attInfos);
    }

    /// <summary>
    /// Calls BasicAttackInfo with a factor of 1f first, then overrides fields per action. Actions
    /// with no case here keep whatever BasicAttackInfo produced.
    /// </summary>
    void setAttackInfo(NoteActionInfo actionInfo)
    {
        BasicAttackInfo(actionInfo,1f);
        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                // The touch projectile uses HIT_ONE with a 120 by 120 centred box and no extra
                // radius.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;
                throwInfos.ThrowSizeX = 120.0f;
                throwInfos.ThrowSizeY = 120.0f;
                throwInfos.ThrowCenterX = 0.0f;
                throwInfos.ThrowCenterY = 0.0f;
                throwInfos.ThrowExRadious = 0.0f;
                break;
            case EnumAction.Action1:
                attInfos.attType = AttackEffectType.RANGE;
                attInfos.attForceType = ATTACK_FORCE_KIND.NONE;
                // Action1 uses HIT_APEAR with a much smaller 20 by 20 box, and marks the hit as a
                // shock attack.
                throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_APEAR;
                throwInfos.ThrowSizeX = 20.0f;
                throwInfos.ThrowSizeY = 20.0f;
                throwInfos.ThrowCenterX = 0.0f;
                throwInfos.ThrowCenterY = 0.0f;
                throwInfos.ThrowExRadious = 0.0f;
                
			    attInfos.isShockAttack = true;
                break;
            // attType is not set for the skill, so it stays as BasicAttackInfo or an earlier call
            // left it. The skill only adds a BASIC push of 30 along x.
            case EnumAction.ToSkill_1:
				attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;
				attInfos.addForceToX = 30f;

                // Only the skill's first trigger knocks down. For example, a hit whose
                // trigeredDoneCount is 2 still pushes but has isDownAttack left as BasicAttackInfo
                // set it.
                if (actionInfo.trigeredDoneCount == 1)
                {
                    attInfos.isDownAttack = true;
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Sets up the instant hit box per trigger count of ToSkill_1, after BasicAttColinder runs.
    /// Counts outside 1 to 7, and every other action, get only the BasicAttColinder step.
    /// </summary>
    void setAttColinder(NoteActionInfo actionInfo)//순간데미지 공격체 설정
    {
        BasicAttColinder();
		switch (actionInfo.action)
		{
			case EnumAction.ToSkill_1:
                switch (actionInfo.trigeredDoneCount)
                {
                    // The first trigger shakes harder (strength 20) than the later ones (10) with
                    // the same 500 by 400 box.
                    case 1:
                        setAttFinish(new Vector2(500f, 400f), new Vector2(500f, 200f));
                        creatureBasic.setShake(0.3f, 20, 1, false);
                        break;
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        creatureBasic.setShake(0.3f, 10, 1, false);
                        setAttFinish(new Vector2(500f, 400f), new Vector2(500f, 200f));
                        break;

                    // The sixth and seventh triggers widen the box to 700 and move its second
                    // vector's x from 500 to 400.
                    case 6:
                    case 7:
                        creatureBasic.setShake(0.3f, 10, 1, false);
                        setAttFinish(new Vector2(700f, 400f), new Vector2(400f, 200f));
                        break;
                }
                break;
			default :
				break;
		}
    }

    /// <summary>
    /// Runs the base start logic before the per-action extras below.
    /// </summary>
    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
		base.BasicActionStartFunc(actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
				break;

            case EnumAction.Action1:
                // Keeps the result of getRandTeamList(false, 2) in saveCreatureList at the moment
                // Action1 starts.
                saveCreatureList = getRandTeamList(false,2);
                break;

            case EnumAction.Action2:
                break;

            case EnumAction.Action3:
                break;

            case EnumAction.Action4:
                break;

            case EnumAction.ToSkill_1:
				// The skill zooms the follow camera out when it begins.
				followCamera.setZoom(FollowCamera.ZoomStatus.OutZoom);
                break;
        }
    }

    /// <summary>
    /// The projectile actions fire here at their done point. The skill instead applies damage to
    /// its range targets through SetSkillRangeTargetAttack.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case EnumAction.toTouch:
				setThrowAttack(actionInfo);
				break;

            case EnumAction.Action1:
				setThrowAttack(actionInfo);
                break;

            case EnumAction.ToSkill_1:
				SetSkillRangeTargetAttack(actionInfo);
                break;
        }
    }
		
    /// <summary>
    /// Only the base finish logic runs; none of these actions adds anything here.
    /// </summary>
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        base.BasicActionFinishFunc(action);
        switch (action.action)
        {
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
    /// Of these cases, only the two dashes add behaviour, and only at their first ready stage. The
    /// other action cases leave everything to the base call.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);
        switch (action.action)
        {
            case EnumAction.ToDash_Front:
                // Later ready stages return early, so the dash force is applied once per dash.
                if (pStatus != EnumActionStatus.toReady1)
                    return;

                Spine.Animation myAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_front);
                AddForceVelocity addDashFront;
                addDashFront.onTime = myAnimation.Duration;
                // Both dash cases compute the force as DashForce times getDashDirect(DashKind).
                // Its sign therefore comes from DashKind, not from whether the front or back case
                // ran. The force lasts for the dash animation's Duration.
                addDashFront.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addDashFront.MaxSpeed = DashMaxSpeed;
                addDashFront.pastTime = 0;
				addDashFront.isReducing = false;
				addDashFront.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addDashFront);
                break;
            case EnumAction.ToDash_Back:
                if (pStatus != EnumActionStatus.toReady1)
                    return;

                Spine.Animation myBackAnimation = creatureBasic.isExistAnimation(creatureBasic.actionStruct.act_dash_back);
                AddForceVelocity addDashBack;
                addDashBack.onTime = myBackAnimation.Duration;
                addDashBack.MaxForce = DashForce * getDashDirect(creatureBasic.DashKind);
                addDashBack.MaxSpeed = DashMaxSpeed;
                addDashBack.pastTime = 0;
				addDashBack.isReducing = false;
				addDashBack.isPreventAutoStop = false;
                creatureBasic.setAddForceVelocity(addDashBack);
                break;

            case EnumAction.toTouch:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1: break;
                    case EnumActionStatus.toReady2: break;
                    case EnumActionStatus.toReady3: break;
                    case EnumActionStatus.toReady4: break;
                    case EnumActionStatus.toReady5: break;
                }
                break;
            case EnumAction.Action1:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1: break;
                    case EnumActionStatus.toReady2: break;
                    case EnumActionStatus.toReady3: break;
                    case EnumActionStatus.toReady4: break;
                    case EnumActionStatus.toReady5: break;
                }
                break;
            case EnumAction.Action2:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1: break;
                    case EnumActionStatus.toReady2: break;
                    case EnumActionStatus.toReady3: break;
                    case EnumActionStatus.toReady4: break;
                    case EnumActionStatus.toReady5: break;
                }
                break;
            case EnumAction.Action3:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1: break;
                    case EnumActionStatus.toReady2: break;
                    case EnumActionStatus.toReady3: break;
                    case EnumActionStatus.toReady4: break;
                    case EnumActionStatus.toReady5: break;
                }
                break;
            case EnumAction.Action4:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1: break;
                    case EnumActionStatus.toReady2: break;
                    case EnumActionStatus.toReady3: break;
                    case EnumActionStatus.toReady4: break;
                    case EnumActionStatus.toReady5: break;
                }
                break;
            case EnumAction.ToSkill_1:
                switch (pStatus)
                {
                    case EnumActionStatus.toReady1: break;
                    case EnumActionStatus.toReady2: break;
                    case EnumActionStatus.toReady3: break;
                    case EnumActionStatus.toReady4: break;
                    case EnumActionStatus.toReady5: break;
                }
                break;
        }
    }

    /// <summary>
    /// Rebuilds attInfos and throwInfos for the action first, so setThrowInfos receives this
    /// action's values. It does nothing when the PrefabManager instance is absent.
    /// </summary>
    void setThrowAttack(NoteActionInfo actionInfo)
    {
		setAttackInfo(actionInfo);

		if (PrefabManager.IsInstanceNotNull())
		{
			switch (actionInfo.action)
			{
				case EnumAction.toTouch:
					{
						// Takes a ThrowObject from the pool for this creature and configures it in
						// place.
						ThrowObject throwObj = PrefabManager.Instance.getAbleThrowObj(creatureBasic);

                        Vector3 posMyChar = creatureBasic.cachedTransform.localPosition;
                        float myAbsPosY = Mathf.Abs(posMyChar.y);

                        throwObj.thisTransform.localScale = new Vector3(1f, 1f, 1f);
                        SkeletonAnimation throwSk = throwObj.skeletonAnimation;

						//발사체의 정보를 설정 하는 함수에 네모칸 각종 인자 들어감.
                        throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                        // The projectile's skeleton plays "attack1_1" on track 0 with looping on.
                        throwSk.state.SetAnimation(0, "attack1_1", true);
						//3.넘겨주는 데이터에 위치, 스케일 등의 정보가 들어감.	
						posMyChar.y = posMyChar.y + 180f;
						// The spawn point is raised 180 and shifted 150 along direct. With direct
						// at -1, a character at x 0 spawns the shot at x -150.
						posMyChar.x = posMyChar.x+ 150f * direct;
                        // The velocity vector follows direct in the same way. With direct at -1 it
                        // becomes (-350, 30).
                        throwObj.SetThrowTypeBasic(posMyChar, new Vector3(1f, 1f, 1f), new Vector2(350f * direct, 30f), true, 1.4f);
						break;
					}

				case EnumAction.Action1:
					{
                        // Picks a target through GetRandOrderTarget(2). When it returns null, no
                        // projectile is taken from the pool and nothing is thrown.
                        CreatureBasic targetMob = GetRandOrderTarget(2);

                        if (targetMob != null)
                        {
                            ThrowObject throwObj = PrefabManager.Instance.getAbleThrowObj(creatureBasic);
                            Vector3 posMyChar = creatureBasic.cachedTransform.localPosition;
                            float myAbsPosY = Mathf.Abs(posMyChar.y);

                            throwObj.thisTransform.localScale = new Vector3(1f, 1f, 1f);
                            SkeletonAnimation throwSk = throwObj.skeletonAnimation;

                            //발사체의 정보를 설정 하는 함수에 네모칸 각종 인자 들어감.
                            throwObj.setThrowInfos(creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                            throwSk.state.SetAnimation(0, "action1_1", true);
                            //3.넘겨주는 데이터에 위치, 스케일 등의 정보가 들어감.	
                            posMyChar.y = posMyChar.y + 450f;
                            posMyChar.x = posMyChar.x + 150f * direct;

                            float startY = 350f;
                            float endY = -400f;
                            switch(actionInfo.trigeredDoneCount)
                            {
                                case 1: 
                                    endY += 60f;
                                    break;
                                case 2: 
                                    endY += 160f;
                                    break;
                                case 3: 
                                    endY += 240f;
                                    break;
                                case 4:
                                    endY += 280f;
                                    break;
                                case 5:
                                    endY += 300f;
                                    break;
                            }

                            
                            // The Action1 projectile spawns 450 above and 150 ahead, is drawn at
                            // four times scale, and gets no initial velocity. Its path comes from
                            // setPoinyToMove instead.
                            throwObj.SetThrowTypeBasic(posMyChar, new Vector3(4f, 4f, 1f), new Vector2(0, 0), true, 0f);
                            
                            // Adds the chosen creature to the throw's forceOnlyTarget list before
                            // the move is set up.
                            throwObj.forceOnlyTarget.Add(targetMob);

                            //올라가는 시간.
							float posHeightTime = 0.5f;
							// The time grows with the spawn-to-target distance relative to
							// nBasicRange. With nBasicRange at 500, a distance of 250 gives 0.5 ×
							// 0.5 = 0.25 and a distance of 1000 gives 1.0.
							float distance = Vector3.Distance(posMyChar, throwObj.GetTargetPos(targetMob));
							float percentValue = distance / creatureBasic.ability.mAbility.nBasicRange;
							posHeightTime *= percentValue;
                            
                            // The integer overload of Unity's Random.Range excludes its maximum,
                            // so this argument is a whole number from 70 to 119.
                            throwObj.setPoinyToMove(throwObj, targetMob, posMyChar, new Vector3(0f, 0f, 0f), ThrowObject.PointToPointType.MoveBack, Random.Range(70, 120), 0f, posHeightTime, true, true);
                        }
						break;
					}
			}
		}
    }

    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc(strEvent);
    }


	public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
	{
		base.BasicActionEventFunc(pAction,strEvent);
	}

    /// <summary>
    /// Runs the base search, then orders the other team by nearness, capped by multiAttackToSkill.
    /// It returns the skillRangeTargetList field.
    /// </summary>
    public override List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch();
		getOtherTeamNearOrderList(creatureBasic.ability.mAbility.multiAttackToSkill);
        return skillRangeTargetList;
    }
}
