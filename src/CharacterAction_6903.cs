/*
 * Sets up a ranged fighter whose basic attack fires a projectile instead of opening a hit box.
 * Awake fixes body size, RANGE attack type, movement values and distances, and has PrefabManager
 * prepare throw objects for this creature. At the toTouch done event, setThrowAttack fills attack
 * and throw data, takes an available ThrowObject from PrefabManager, loops its "attack1_1"
 * animation and launches it from a point above and ahead of the owner. setTargetAttack, which also
 * accepts a ThrowObject, rebuilds attInfos and applies them to the struck creature. Dash actions
 * receive a push timed to their animation on the first ready status.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using static BattleInfos;

public class CharacterAction_6903 : AutoActionDetecter
{
    private int randDetectCount;

    #region <<< Base Action Func >>>

    /// <summary>
    /// BasicAwake gets a 140 by 250 size and a zero offset; the ability values assigned afterwards
    /// are the ones left in place.
    /// </summary>
    void Awake ()
    { 
        BasicAwake(new Vector2(140, 250), Vector2.zero);

        // The RANGE type gets a fixed 100 as its last argument rather than a shared minimum
        // distance from BattleDataManager.
        BasicAttType(BattleInfos.ENUM_ATTACK_TYPE.RANGE, 1, 100);

        this.creatureBasic.ability.mAbility.nMoveForce = 20;
        this.creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
        this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0;
        // A basic range of 550 sits below Action1's 600 and Skill1's 800, so both are given reach
        // beyond the basic attack.
        this.creatureBasic.ability.mAbility.nBasicRange = 550;

        this.actionDistance.Action1 = 600;
        // These distances are set before InitThrowDic, which receives this creature, its ability
        // and a count of 1.
        this.actionDistance.Skill1 = 800;

        /// 일정 갯수만큼 ThrowObject 생성 해야 됨 !!!!
        SingleInstance<PrefabManager>.Instance.InitThrowDic (this.creatureBasic, this.creatureBasic.ability, 1);
    }
    
    void Start ()
    { 
        BasicStart();
    }
    
    void OnEnable()
    {
        BasicOnEnable();
        // Each enable starts a new UpdateRator after BasicOnEnable; Unity stops it when the
        // GameObject is deactivated or the component destroyed.
        StartCoroutine(this.UpdateRator());
    }
    
    IEnumerator UpdateRator()
    {
        // Yielding null resumes the loop next frame, so BasicUpdate runs once per frame; the loop
        // has no exit of its own.
        while (true)
        {
            base.BasicUpdate();
            
            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    { }
    
    /// <summary>
    /// Trigger entries are forwarded with the action active at that moment, so a contact's effect
    /// depends on the running action.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, this.activeAction);
    }

    #endregion

    /// <summary>
    /// Base handling runs first, then setAttackInfo rebuilds attInfos from the actionInfo given
    /// here, and only then does setDamaged read them; the same method already ran at launch, so
    /// impact uses freshly rebuilt values.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);
        colCreature.setDamaged(this.attInfos, true);
    }
    
    /// <summary>
    /// In this class it is called twice per shot, from setThrowAttack before launch and from
    /// setTargetAttack on hit, and each call starts from BasicAttackInfo.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {   
        BasicAttackInfo (actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
            {
                // toTouch marks the hit as a range effect with no force push, and the projectile
                // as HIT_ONE.
                this.attInfos.attType = AttackEffectType.RANGE;
                this.attInfos.attForceType = BattleInfos.ATTACK_FORCE_KIND.NONE;

                this.throwInfos.throwKind = ThrowObject.THROW_KIND.HIT_ONE;

                this.throwInfos.ThrowSizeX = 150;
                this.throwInfos.ThrowSizeY = 120;
                // The throw box is 150 by 120 with its center x at half the width, 150 times 0.5
                // giving 75, center y at 0, no extra radius, and isArrowAngle set.
                this.throwInfos.ThrowCenterX = throwInfos.ThrowSizeX * 0.5f;
                this.throwInfos.ThrowCenterY = 0.0f;
                this.throwInfos.ThrowExRadious = 0.0f;
                this.throwInfos.isArrowAngle = true;

            } break;
            
            case BattleInfos.EnumAction.Action1: break;
                
            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }
    
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder ();

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch: break;                

            case BattleInfos.EnumAction.Action1: break;
                
            case BattleInfos.EnumAction.Action2: break;
                
            case BattleInfos.EnumAction.Action3: break;
                
            case BattleInfos.EnumAction.Action4: break;

            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }

    #region <<< Animation Event Call Func >>>

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);
         
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch: break;

            case BattleInfos.EnumAction.Action1: break;
                
            case BattleInfos.EnumAction.Action2: break;
                
            case BattleInfos.EnumAction.Action3: break;
                
            case BattleInfos.EnumAction.Action4: break;

            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }
    
    /// <summary>
    /// actionInfo is passed by ref, so the switch reads whatever the base call left in it.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
            {
                // setThrowAttack receives this.activeAction, not the ref parameter, so the
                // projectile is built from the action the base class currently marks active.
                setThrowAttack(this.activeAction);
                break;
            }
                
            case BattleInfos.EnumAction.Action1: break;

            case BattleInfos.EnumAction.ToSkill_1:
            {
                break;
            }
        } 
    }
    
    public override void BasicActionFinishFunc(NoteActionInfo action)
    {
        base.BasicActionFinishFunc(action); 
        
        switch (action.action)
        {
            case BattleInfos.EnumAction.toTouch: { break; }
            case BattleInfos.EnumAction.Action1: { break; }
            case BattleInfos.EnumAction.Action2: { break; }
            case BattleInfos.EnumAction.Action3: { break; }
            case BattleInfos.EnumAction.Action4: { break; }
            case BattleInfos.EnumAction.ToSkill_1: { break; }
        }
    }
    
    /// <summary>
    /// Runs once per ready status; only the dash cases act, and only on toReady1, so each dash
    /// configures its push once.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
            {
                // Other statuses return at once, so later ready statuses cannot restart the push.
                if (pStatus != EnumActionStatus.toReady1) return;

                Spine.Animation animation = this.creatureBasic.isExistAnimation (this.creatureBasic.actionStruct.act_dash_front);

                BattleInfos.AddForceVelocity addForceStruct;

                // onTime is the dash animation's Duration, so a longer clip keeps the force on
                // longer.
                addForceStruct.onTime = animation.Duration;

                // MaxForce is DashForce scaled by getDashDirect of the DashKind; e.g. DashForce
                // 300 with a direct value of -1 would give -300.
                addForceStruct.MaxForce = this.DashForce * getDashDirect(creatureBasic.DashKind);
                addForceStruct.MaxSpeed = this.DashMaxSpeed;

                // Every field of this struct local is assigned before the call, as a struct
                // declared without new must be fully assigned before it is passed; pastTime at 0
                // starts the timer here.
                addForceStruct.pastTime = 0.0f;
                addForceStruct.isReducing = false;
                addForceStruct.isPreventAutoStop = false;

                creatureBasic.setAddForceVelocity (addForceStruct);
            } break;
            
            // Same setup as the front dash, timed by act_dash_back; the direction still comes from
            // getDashDirect.
            case BattleInfos.EnumAction.ToDash_Back:
            {
                if (pStatus != EnumActionStatus.toReady1) return;
                
                Spine.Animation animation = this.creatureBasic.isExistAnimation (this.creatureBasic.actionStruct.act_dash_back);
                
                BattleInfos.AddForceVelocity addForceStruct;
                
                addForceStruct.onTime = animation.Duration;
                
                addForceStruct.MaxForce = this.DashForce * getDashDirect(creatureBasic.DashKind);
                addForceStruct.MaxSpeed = this.DashMaxSpeed;
                
                addForceStruct.pastTime = 0.0f;
                addForceStruct.isReducing = false;
                addForceStruct.isPreventAutoStop = false;
                
                creatureBasic.setAddForceVelocity (addForceStruct);
            } break;


            case BattleInfos.EnumAction.toTouch:
            {
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: { break; }
                    case BattleInfos.EnumActionStatus.toReady2: { break; }                                               
                    case BattleInfos.EnumActionStatus.toReady3: { break; }
                    case BattleInfos.EnumActionStatus.toReady4: { break; }
                    case BattleInfos.EnumActionStatus.toReady5: { break; }
                }
            } break;
                
            case BattleInfos.EnumAction.Action1:
            {
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: { break; }
                    case BattleInfos.EnumActionStatus.toReady2: { break; }                                               
                    case BattleInfos.EnumActionStatus.toReady3: { break; }
                    case BattleInfos.EnumActionStatus.toReady4: { break; }
                    case BattleInfos.EnumActionStatus.toReady5: { break; }
                }
            } break;
            
            case BattleInfos.EnumAction.Action2:
            {
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: { break; }
                    case BattleInfos.EnumActionStatus.toReady2: { break; }                                               
                    case BattleInfos.EnumActionStatus.toReady3: { break; }
                    case BattleInfos.EnumActionStatus.toReady4: { break; }
                    case BattleInfos.EnumActionStatus.toReady5: { break; }
                }
            } break;
                
            case BattleInfos.EnumAction.Action3:
            {
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: { break; }
                    case BattleInfos.EnumActionStatus.toReady2: { break; }                                               
                    case BattleInfos.EnumActionStatus.toReady3: { break; }
                    case BattleInfos.EnumActionStatus.toReady4: { break; }
                    case BattleInfos.EnumActionStatus.toReady5: { break; }
                }
            } break;
                
            case BattleInfos.EnumAction.Action4:
            {
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: { break; }
                    case BattleInfos.EnumActionStatus.toReady2: { break; }                                               
                    case BattleInfos.EnumActionStatus.toReady3: { break; }
                    case BattleInfos.EnumActionStatus.toReady4: { break; }
                    case BattleInfos.EnumActionStatus.toReady5: { break; }
                }
            } break;
                
            case BattleInfos.EnumAction.ToSkill_1:
            {
                switch (pStatus)
                {
                    case BattleInfos.EnumActionStatus.toReady1: { break; }
                    case BattleInfos.EnumActionStatus.toReady2: { break; }                                               
                    case BattleInfos.EnumActionStatus.toReady3: { break; }
                    case BattleInfos.EnumActionStatus.toReady4: { break; }
                    case BattleInfos.EnumActionStatus.toReady5: { break; }
                }
            } break;
        } 
    }
    
    /// <summary>
    /// setAttackInfo runs first so attInfos and throwInfos hold this action's values when handed to
    /// the projectile.
    /// </summary>
    private void setThrowAttack(NoteActionInfo actionInfo)
    {
        setAttackInfo (actionInfo);

        // Without a PrefabManager instance no projectile is taken or launched, and the method ends
        // after setAttackInfo.
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            ThrowObject throwObj = SingleInstance<PrefabManager>.Instance.getAbleThrowObj (creatureBasic);
            // Vector3 is a struct, so ownerPosition is a copy; the offsets below move only the
            // launch point, not the owner.
            Vector3 ownerPosition = creatureBasic.creatureTransform.localPosition;

            float yPos = Mathf.Abs (ownerPosition.y);

            switch (actionInfo.action)
            {
                case BattleInfos.EnumAction.toTouch:
                {
                    SkeletonAnimation skeletonAni = throwObj.skeletonAnimation;  
                    
                    // Owner, action, buff and attack data are attached before launch; SetAnimation
                    // plays "attack1_1" on Spine track 0 with looping on.
                    throwObj.setThrowInfos (creatureBasic, actionInfo, buffDebuffInfos, attInfos, throwInfos);
                    skeletonAni.state.SetAnimation (0, "attack1_1", true);

                    // The launch point is 150 above the owner and 130 toward direct; with the
                    // owner at (0, 0) and direct 1 that gives (130, 150), and with direct -1 it
                    // gives (-130, 150).
                    ownerPosition.y += 150;
                    ownerPosition.x += 130 * direct;
                    
                    // Scale stays (1, 1, 1) and the vector is 350 times direct on x with 30 on y,
                    // so it flips with direct; true and 1.4 are passed as given.
                    throwObj.SetThrowTypeBasic (ownerPosition, new Vector3 (1,1,1), new Vector2 (350 * direct, 30), true, 1.4f);
                                        
                } break;
                    
                case BattleInfos.EnumAction.Action1:
                {
                    
                    
                } break;
                    
                default: break;
            }
        }
    }

    #endregion
  
    public override void BasicSkillEventFunc(string[] strEvent)
    {
        base.BasicSkillEventFunc (strEvent);
    }
    
    public override void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
        base.BasicActionEventFunc (pAction, strEvent);
    }

    #region <<< Search Target >>>
    /// <summary>
    /// Runs the base search, then clears skillRangeTargetList before returning it, so callers
    /// receive that list with no entries.
    /// </summary>
    public override System.Collections.Generic.List<DistanceCreature> SkillTargetSearch()
    {
        base.SkillTargetSearch ();      
        List<DistanceCreature> pList = getOtherTeamNearOrderList (); 
        this.skillRangeTargetList.Clear ();
       
        return this.skillRangeTargetList;
    }

    #endregion
}
