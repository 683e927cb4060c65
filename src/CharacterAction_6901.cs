/*
 * Sets up a melee fighter on top of AutoActionDetecter and answers its animation callbacks per
 * action. Awake fixes body size, melee attack type, movement values and action distances, and
 * OnEnable starts a coroutine that runs BasicUpdate each frame. When toTouch starts, the creature
 * is pushed 50 units the way it faces. At the done event, toTouch and Action1 build their hit box
 * through setAttColinder. A later trigger contact reaches setTargetAttack, which refills attInfos
 * through setAttackInfo and hands them to the struck creature, while dash actions get a timed push
 * on their first ready status.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using static BattleInfos;

public class CharacterAction_6901 : AutoActionDetecter
{
    #region <<< Base Action Func >>>

    /// <summary>
    /// BasicAwake receives a 140 by 260 size and a zero offset. The ability fields are written
    /// after BasicAwake and BasicAttType, so these numbers are what remain even if those calls set
    /// the same fields.
    /// </summary>
    void Awake ()
    { 
        BasicAwake(new Vector2(140, 260), Vector2.zero);
        // The last argument is the minimum melee distance read from the shared BattleDataManager
        // singleton, so changing it there changes every character configured this way.
        BasicAttType(BattleInfos.ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        this.creatureBasic.ability.mAbility.nMoveForce = 20;
        this.creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
        this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0;
        // The basic range of 100 is half the 200 given to Action1 and Skill1 on the next lines.
        this.creatureBasic.ability.mAbility.nBasicRange = 100;

        this.actionDistance.Action1 = 200;
        this.actionDistance.Skill1 = 200;
    }

    void Start ()
    { 
        BasicStart();
    }

    void OnEnable()
    {
        BasicOnEnable();
        // Each enable starts a fresh UpdateRator loop after BasicOnEnable; Unity ends that loop
        // when the GameObject is deactivated or this component is destroyed.
        StartCoroutine(this.UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        // Yielding null resumes the loop on the next frame, so BasicUpdate runs once per frame for
        // as long as the coroutine lives; the loop has no exit of its own.
        while (true)
        {
            base.BasicUpdate();

            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    { }

    /// <summary>
    /// Every 2D trigger entry is forwarded together with the action active at that moment, so what
    /// a contact does depends on which action is running.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, this.activeAction);
    }

    #endregion

    /// <summary>
    /// The base call runs first, then setAttackInfo rebuilds attInfos for this action, and only
    /// then is the target damaged; calling setDamaged earlier would pass whatever attInfos held
    /// before.
    /// </summary>
    public override void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
        base.setTargetAttack(colCreature, actionInfo, throwObj);

        setAttackInfo(actionInfo);
        colCreature.setDamaged(this.attInfos, true);
    }

    #region <<< Animation Event Call Func >>>

    public override void BasicActionStartFunc(NoteActionInfo actionInfo)
    {
        base.BasicActionStartFunc(actionInfo);

        this.setAttEffect (actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
            {
                // toTouch lunges forward: (50, 0) when facing right and (-50, 0) when facing left,
                // with true and 1 passed through unchanged.
                if (this.creatureBasic.facingRight)
                {
                    creatureBasic.setCreatureAddForce (new Vector2(50, 0), true, 1);
                }
                else
                {
                    creatureBasic.setCreatureAddForce (new Vector2(-50, 0), true, 1);
                }
            } break;
            
            case BattleInfos.EnumAction.Action1: break;
            
            case BattleInfos.EnumAction.Action2: break;
            
            case BattleInfos.EnumAction.Action3: break;
            
            case BattleInfos.EnumAction.Action4: break;

            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }
    
    /// <summary>
    /// actionInfo is a ref parameter, so anything the base call changes in it is what the switch
    /// below reads. toTouch and Action1 create their hit box here, at the done event, not at the
    /// start.
    /// </summary>
    public override void BasicActionDoneFunc(ref NoteActionInfo actionInfo)
    {
        base.BasicActionDoneFunc(ref actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
            {
                this.setAttColinder (actionInfo);  
                break;
            }
            
            case BattleInfos.EnumAction.Action1:
            {
                this.setAttColinder (actionInfo);
                break;
            }
            
            case BattleInfos.EnumAction.Action2: break;
            
            case BattleInfos.EnumAction.Action3: break;
            
            case BattleInfos.EnumAction.Action4: break;
            
            case BattleInfos.EnumAction.ToSkill_1: break;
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
    /// Called for each ready status of an action; only the two dash cases do work, and only on
    /// toReady1, so each dash sets up its push once.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
            {
                // Any other status leaves the method at once, so toReady2 and later statuses
                // cannot restart the push.
                if (pStatus != EnumActionStatus.toReady1) return;

                Spine.Animation animation = this.creatureBasic.isExistAnimation (this.creatureBasic.actionStruct.act_dash_front);

                BattleInfos.AddForceVelocity addForceStruct;

                // onTime is the dash animation's Duration, so a longer clip gives a longer push.
                addForceStruct.onTime = animation.Duration;

                // MaxForce is DashForce scaled by getDashDirect for the creature's DashKind; for
                // example a DashForce of 300 with a direct value of -1 would give -300.
                addForceStruct.MaxForce = this.DashForce * getDashDirect(creatureBasic.DashKind);
                addForceStruct.MaxSpeed = this.DashMaxSpeed;

                // Every field of this struct local is assigned before the call, because a struct
                // declared without new must be fully assigned before it is passed. pastTime starts
                // at 0 so the timer counts from this ready status.
                addForceStruct.pastTime = 0.0f;
                addForceStruct.isReducing = false;
                addForceStruct.isPreventAutoStop = false;

                creatureBasic.setAddForceVelocity (addForceStruct);
            } break;
            
            // Same setup as the front dash but timed by act_dash_back; the direction still comes
            // from getDashDirect, not from this case.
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
                
            case BattleInfos.EnumAction.Action2: break;
                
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

    #endregion

    #region <<< Set Attack Info >>>
    
    /// <summary>
    /// BasicAttColinder runs before setAttFinish, which receives a size, an offset, false and 0.1
    /// for each action that has a box.
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder ();

        switch (actionInfo.action)
        {
            // toTouch: a box 350 wide and as tall as ChaColSize.y, offset on x by 350 times
            // BasicAttSpanRate and on y by half the height; with ChaColSize.y of 260 and a rate of
            // 0.5 that is size (350, 260) and offset (175, 130).
            case BattleInfos.EnumAction.toTouch:
            {
                setAttFinish (new Vector2 (350, this.ChaColSize.y), new Vector2 (350 *SingleInstance<BattleDataManager>.Instance.BasicAttSpanRate , this.ChaColSize.y * 0.5f), false, 0.1f);
            } break;
                
            // Action1: a fixed 400 by 400 box, offset on x scaled the same way and on y by 200,
            // half its height; a rate of 0.5 gives offset (200, 200).
            case BattleInfos.EnumAction.Action1:
            {
                setAttFinish (new Vector2 (400, 400), new Vector2 (400 * SingleInstance<BattleDataManager>.Instance.BasicAttSpanRate, 200), false, 0.1f);
            } break;
                
            case BattleInfos.EnumAction.Action2: break;
                
            case BattleInfos.EnumAction.Action3: break;
                
            case BattleInfos.EnumAction.Action4: break;

            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }

    /// <summary>
    /// BasicAttackInfo fills attInfos first; the cases below only override fields on top of that.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {

        BasicAttackInfo (actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
            {
                this.attInfos.attForceType = BattleInfos.ATTACK_FORCE_KIND.BASIC;
                this.attInfos.addForceToX = 50;
            } break;
            
            case BattleInfos.EnumAction.Action1:
            {
                // Only a trigeredDoneCount of exactly 5 makes Action1 stronger: 150 on x, 50 on y
                // and a down attack; counts 1 to 4, or 6 and above, keep what BasicAttackInfo
                // wrote.
                if ( actionInfo.trigeredDoneCount == 5)
                {
                    this.attInfos.addForceToX = 150;
                    this.attInfos.addForceToY = 50;
                    this.attInfos.isDownAttack = true;
                }
                
            } break;
            
            case BattleInfos.EnumAction.Action2: break;
            
            case BattleInfos.EnumAction.Action3: break;
            
            case BattleInfos.EnumAction.Action4: break;

            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }

    private void setAttEffect(NoteActionInfo actionInfo)
    {
        string effectString = string.Empty;
        
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.Action1:
            case BattleInfos.EnumAction.Action2:
            case BattleInfos.EnumAction.Action3:
            case BattleInfos.EnumAction.Action4: break;

            case BattleInfos.EnumAction.ToSkill_1: break;
        }
    }
    #endregion



    #region <<< Listen Physics Object Trigger >>>
    public void ListenPhysicObjectTrigger (GameObject detectedObject, int triggerCount)
    {
        if (triggerCount != 1) return;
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
    /// receive this list object holding no entries.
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
