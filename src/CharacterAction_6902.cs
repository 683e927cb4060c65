/*
 * Defines a melee fighter over AutoActionDetecter with the same per-action hooks as a 140 by 250
 * body. Awake configures size, melee attack type, movement values and distances, and OnEnable
 * launches a coroutine that calls BasicUpdate every frame. At the start of toTouch the creature is
 * nudged 50 units toward its facing side. The done event gives toTouch and Action1 a hit box
 * through setAttColinder. On contact, setTargetAttack rebuilds attInfos with setAttackInfo and
 * passes them to the target's setDamaged, and dash actions get a push timed to their animation on
 * the first ready status.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using static BattleInfos;

public class CharacterAction_6902 : AutoActionDetecter
{
    #region <<< Base Action Func >>>

    /// <summary>
    /// BasicAwake is given a 140 by 250 size and no offset. The ability values are assigned after
    /// BasicAwake and BasicAttType, so they win over anything those calls write to the same fields.
    /// </summary>
    void Awake ()
    { 
        BasicAwake(new Vector2(140, 250), Vector2.zero);
        // The melee range comes from BattleDataManager's shared MinMilleDistance, so this
        // character follows any change to that single value.
        BasicAttType(BattleInfos.ENUM_ATTACK_TYPE.MILLE, 1, SingleInstance<BattleDataManager>.Instance.MinMilleDistance);

        this.creatureBasic.ability.mAbility.nMoveForce = 20;
        this.creatureBasic.ability.mAbility.fMaxSpeed = 1.6f;
        this.creatureBasic.ability.mAbility.nAttMaxCount = 1;
		this.creatureBasic.ability.mAbility.fFlyHeight = 0;
        // A basic range of 100 against 200 for Action1 and Skill1 below gives those two actions
        // twice the basic reach.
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
        // A new UpdateRator starts on every enable, after BasicOnEnable; Unity stops it when the
        // GameObject is deactivated or the component destroyed.
        StartCoroutine(this.UpdateRator());
    }

    IEnumerator UpdateRator()
    {
        // yield return null pauses until the next frame, giving one BasicUpdate per frame; nothing
        // inside breaks the loop.
        while (true)
        {
            base.BasicUpdate();

            yield return null;
        }
    }

    public void setAutoDetecterRange(int nearEnemyRangeX, int nearEnemyRangeY, CreatureBasic enemyCreature)
    { }

    /// <summary>
    /// Each trigger entry goes to the base class with the currently active action, so the outcome
    /// of a contact follows whatever action is running.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        ActionTriggerEnter2D(col, this.activeAction);
    }

    #endregion

    /// <summary>
    /// The order matters: base handling, then setAttackInfo refreshing attInfos, then setDamaged
    /// reading them; reversing the last two would apply the values left from before.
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
            // toTouch pushes the creature 50 on x in its facing direction, so facing left gives
            // (-50, 0); the true and 1 arguments pass through as given.
            case BattleInfos.EnumAction.toTouch:
            {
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
    /// Because actionInfo is passed by ref, the switch sees any change the base call made. Hit
    /// boxes for toTouch and Action1 are built here at the done event.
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
    /// Runs once per ready status; only the dash cases act, and only at toReady1, so the push is
    /// configured a single time per dash.
    /// </summary>
    public override void BasicActionReadyFunc(NoteActionInfo action, EnumActionStatus pStatus)
    {
        base.BasicActionReadyFunc(action, pStatus);

        switch (action.action)
        {
            case BattleInfos.EnumAction.ToDash_Front:
            {
                // Statuses other than toReady1 return immediately, which keeps later statuses from
                // resetting the push.
                if (pStatus != EnumActionStatus.toReady1) return;

                Spine.Animation animation = this.creatureBasic.isExistAnimation (this.creatureBasic.actionStruct.act_dash_front);

                BattleInfos.AddForceVelocity addForceStruct;

                // The push lasts for the dash animation's Duration; a longer front-dash clip keeps
                // the force on longer.
                addForceStruct.onTime = animation.Duration;

                // The force is DashForce times getDashDirect of the DashKind; for instance
                // DashForce 300 with a direct value of 1 gives 300, with -1 gives -300.
                addForceStruct.MaxForce = this.DashForce * getDashDirect(creatureBasic.DashKind);
                addForceStruct.MaxSpeed = this.DashMaxSpeed;

                // Each field of this struct local must be assigned before it is passed, since it
                // was declared without new; pastTime at 0 starts the timer from this point.
                addForceStruct.pastTime = 0.0f;
                addForceStruct.isReducing = false;
                addForceStruct.isPreventAutoStop = false;

                creatureBasic.setAddForceVelocity (addForceStruct);
            } break;
            
            // Mirrors the front dash but takes its duration from act_dash_back; getDashDirect
            // alone decides the direction.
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
    /// BasicAttColinder runs first; setAttFinish then gets a size, an offset, false and 0.1 for
    /// toTouch and Action1.
    /// </summary>
    private void setAttColinder(NoteActionInfo actionInfo)
    {
        BasicAttColinder ();

        switch (actionInfo.action)
        {
            // toTouch: width 350 and height ChaColSize.y, offset x of 350 times BasicAttSpanRate
            // and offset y of half the height; if ChaColSize.y were 250 and the rate 0.5, size
            // (350, 250) and offset (175, 125).
            case BattleInfos.EnumAction.toTouch:
            {
                setAttFinish (new Vector2 (350, this.ChaColSize.y), new Vector2 (350 *SingleInstance<BattleDataManager>.Instance.BasicAttSpanRate , this.ChaColSize.y * 0.5f), false, 0.1f);
            } break;
                
            // Action1: a 400 by 400 box whose offset y is 200, half its height, and whose offset x
            // is 400 times the span rate, e.g. 200 at a rate of 0.5.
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
    /// attInfos are first filled by BasicAttackInfo; each case then overrides only the fields it
    /// names.
    /// </summary>
    private void setAttackInfo(NoteActionInfo actionInfo)
    {

        BasicAttackInfo (actionInfo);

        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
            {
                // toTouch uses the basic force kind with 50 on x.
                this.attInfos.attForceType = BattleInfos.ATTACK_FORCE_KIND.BASIC;
                this.attInfos.addForceToX = 50;
            } break;
            
            case BattleInfos.EnumAction.Action1:
            {
                // Action1 becomes a heavier down attack only when trigeredDoneCount is exactly 5,
                // adding 150 on x and 50 on y; any other count leaves BasicAttackInfo's values.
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
    /// After the base search, skillRangeTargetList is cleared and returned, so the caller gets that
    /// list with no entries.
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
