/*
 * Base MonoBehaviour for a creature's attack logic. It sizes the creature's colliders, opens a
 * temporary attack box, records which opposing creatures touch it, and later confirms those
 * contacts with a raycast before passing each one to the overridable setTargetAttack. Setup runs
 * in two steps: BasicAwake finds the CreatureBasic, then BasicStart loads the per-action hit caps,
 * and BasicUpdate must run each frame after that to track facing and the action timer. Animation
 * callbacks reset and advance the counters that the hit check reads. A second group of methods
 * builds target lists from the live ally and enemy rosters, sorts them by distance or HP, trims
 * them by count and range, and narrows them to a provoking creature when one exists. Many of these
 * searches write into the shared skillRangeTargetList, so a result held from an earlier search can
 * be cleared or refilled by the next one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This class has no Awake, Start or Update of its own, so BasicAwake, BasicStart and BasicUpdate
/// only run when a subclass calls them; behaviour is supplied by overriding the empty virtual
/// hooks.
/// </summary>
public class AutoActionDetecter : MonoBehaviour
{
    public enum EnumActionType
    {
        none,
        melee,
        meleeRange,
        range,
        summon
    }

    /// <summary>
    /// Holds per-action reach values. Only SkillMaxRange is read in this class; getTeamNear and
    /// getOtherTeamNearOrderList admit every enemy when it is 0.
    /// </summary>
    public class ActionDiatance
    {
        /// <summary>
        /// Each property is assigned 0 here, so every encoded backing field goes through
        /// ConvertEncInt before its first read.
        /// </summary>
        public ActionDiatance()
        {            
            Action1 = 0;
            Action2 = 0;
            Action3 = 0;
            Action4 = 0;
            Skill1 = 0;
            SkillMaxRange = 0;
        }

        private EncData _Action1;
        /// <summary>
        /// The value is kept only in encoded form. The getter decodes the backing field through
        /// EncryptManager.RevertEncInt, passing it by ref, and the setter replaces the field with a
        /// new ConvertEncInt result. Every property in these nested classes follows the same
        /// pattern.
        /// </summary>
        public int Action1
        {
            get { return EncryptManager.RevertEncInt(ref _Action1); }
            set { _Action1 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Action2;

        public int Action2
        {
            get { return EncryptManager.RevertEncInt(ref _Action2); }
            set { _Action2 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Action3;

        public int Action3
        {
            get { return EncryptManager.RevertEncInt(ref _Action3); }
            set { _Action3 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Action4;

        public int Action4
        {
            get { return EncryptManager.RevertEncInt(ref _Action4); }
            set { _Action4 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Skill1;

        public int Skill1
        {
            get { return EncryptManager.RevertEncInt(ref _Skill1); }
            set { _Skill1 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _SkillMaxRange;

        public int SkillMaxRange
        {
            get { return EncryptManager.RevertEncInt(ref _SkillMaxRange); }
            set { _SkillMaxRange = EncryptManager.ConvertEncInt(value); }
        }
    }

    /// <summary>
    /// Per-action caps on how many creatures one attack may hit. BasicStart fills them from the
    /// ability's multiAttack values, and checkTriggerEnterCreature treats a cap of 0 as unlimited.
    /// </summary>
    public class ActionAttCount
    {
        public ActionAttCount()
        {
            Attack = 0;
            Action1 = 0;
            Action2 = 0;
            Action3 = 0;
            Action4 = 0;
            Skill1 = 0;
        }

        private EncData _Attack;
        public int Attack
        {
            get { return EncryptManager.RevertEncInt(ref _Attack); }
            set { _Attack = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Action1;
        public int Action1
        {
            get { return EncryptManager.RevertEncInt(ref _Action1); }
            set { _Action1 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Action2;
        public int Action2
        {
            get { return EncryptManager.RevertEncInt(ref _Action2); }
            set { _Action2 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Action3;
        public int Action3
        {
            get { return EncryptManager.RevertEncInt(ref _Action3); }
            set { _Action3 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Action4;

        public int Action4
        {
            get { return EncryptManager.RevertEncInt(ref _Action4); }
            set { _Action4 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Skill1;

        public int Skill1
        {
            get { return EncryptManager.RevertEncInt(ref _Skill1); }
            set { _Skill1 = EncryptManager.ConvertEncInt(value); }
        }
    }

    /// <summary>
    /// Uses the same encoded layout as ActionDiatance, holding one int for each of the four actions
    /// and one for the skill.
    /// </summary>
    public class WaveDamageDuration
    {
        public WaveDamageDuration()
        {
            Action1 = 0;
            Action2 = 0;
            Action3 = 0;
            Action4 = 0;
            Skill1 = 0;
        }


        private EncData _Action1;
        public int Action1
        {
            get { return EncryptManager.RevertEncInt(ref _Action1); }
            set { _Action1 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Action2;

        public int Action2
        {
            get { return EncryptManager.RevertEncInt(ref _Action2); }
            set { _Action2 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Action3;

        public int Action3
        {
            get { return EncryptManager.RevertEncInt(ref _Action3); }
            set { _Action3 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Action4;

        public int Action4
        {
            get { return EncryptManager.RevertEncInt(ref _Action4); }
            set { _Action4 = EncryptManager.ConvertEncInt(value); }
        }
        private EncData _Skill1;

        public int Skill1
        {
            get { return EncryptManager.RevertEncInt(ref _Skill1); }
            set { _Skill1 = EncryptManager.ConvertEncInt(value); }
        }

    }

    /// <summary>
    /// Cursor into saveCreatureList used by GetRandOrderTarget. It is reset to 0 when an action
    /// starts or finishes.
    /// </summary>
    protected int checkCustomValue;
    CreatureBasic weakCreature;
    protected int m_iMaxEnemyCnt = 6;

    protected float touchForce;
    protected float slideDownForce;
    protected float slideWideRange;
    protected float slideUpRange;
    protected float slideDownRange;

    public AttackInfos attInfos;
    /// <summary>
    /// A single 100-entry buffer is reused by every confirmation raycast, so no array is allocated
    /// per check; hits beyond the first 100 are not reported.
    /// </summary>
    private RaycastHit2D[] interceptedArr = new RaycastHit2D[100];
    protected EtcOption buffDebuffInfos;
    protected ThrowInfos throwInfos;


    /// <summary>
    /// Creatures touched by the attack box in the current window. The key is each target's
    /// CreatureCol, so a creature is recorded only once, together with the action that was active
    /// when it entered.
    /// </summary>
    protected Dictionary<BoxCollider2D, NoteActionInfo> triggerEnterCreatureDic = new Dictionary<BoxCollider2D, NoteActionInfo>();
    /// <summary>
    /// Cleared at action start and at action finish; GetRandOrderTarget cycles through it.
    /// </summary>
    protected List<DistanceCreature> saveCreatureList = new List<DistanceCreature>();
    /// <summary>
    /// Shared output list for most target searches. SkillTargetSearchInit usually clears it, and
    /// several searches append into it and return this same instance.
    /// </summary>
    public List<DistanceCreature> skillRangeTargetList = new List<DistanceCreature>();

    protected CreatureBasic creatureBasic;
    protected SkeletonAnimation skeletonAnimation;
    protected BoxCollider2D AttCol;
    public Vector2 ChaColSize;
    public Vector2 ChaColCenter;
    public Vector2 PhyColAddSize;
    public Vector2 PhyColAddCenter;


    /// <summary>
    /// Count of action-done events since the action started. It is stamped onto each contact
    /// recorded by ActionTriggerEnter2D.
    /// </summary>
    protected int actDoneCount;
    /// <summary>
    /// Animation-scaled seconds since the action started, advanced in BasicUpdate.
    /// </summary>
    protected float actionTimer = 0;
    protected FollowCamera followCamera;    
    protected Transform throwObjArea;

    Vector2 attColSize;
    Vector2 attColCenter;    
    public ActionDiatance actionDistance = new ActionDiatance();
    private float colWaitTime;
    protected List<GameObject> attackEffectList = new List<GameObject>();
    /// <summary>
    /// Created through BattleDataManager when the component is constructed; replaced on each action
    /// start and each done event.
    /// </summary>
    protected NoteActionInfo activeAction = BattleDataManager.Instance.NewNoteActionInfo();
    protected float direct = 1f;
    /// <summary>
    /// Receives the out value of the duplicate lookup in ActionTriggerEnter2D.
    /// </summary>
    private NoteActionInfo checkInfo = new NoteActionInfo();

    /// <summary>
    /// Hits confirmed so far in the current action step. It is reset on action start and on each
    /// done event.
    /// </summary>
    private int nowAttCount;
    public ActionAttCount maxAttCountStruct;

    /// <summary>
    /// Edge flag for SkillLayerChecking, so the camera layer is toggled once per change of
    /// isSkillReady instead of every frame.
    /// </summary>
    bool iSkillUsingSetted = false;

    float dashMaxSpeed = 3.5f;
    #region "초기화"    

    public float DirectInfo { get { return direct; } }
    public CreatureBasic GetCreatureBasic { get { return creatureBasic; } }    
    /// <summary>
    /// Base of 230 plus three times the creature's original mass. For example, a mass of 40 gives
    /// 230 + 120 = 350.
    /// </summary>
    protected float DashForce
    {
        get
        {
            float dashForce = 230f;

            int weightValue = 3;
            dashForce += (this.creatureBasic.originMass * weightValue);

            return dashForce;
        }
    }    
    
    protected float DashMaxSpeed
    {
        get
        {
            return dashMaxSpeed;
        }
    }

    /// <summary>
    /// Clears only the two hit-tracking collections; skillRangeTargetList and the team rosters keep
    /// their contents.
    /// </summary>
    protected void OnDestroyScript()
    {
        saveCreatureList.Clear();
        triggerEnterCreatureDic.Clear();
    }
    #endregion


    #region "스킬"
    /// <summary>
    /// Routes through the detector held by creatureBasic.actionDector, passing this instance's
    /// skillRangeTargetList, so each listed target receives setTargetAttack with the same action
    /// info.
    /// </summary>
    protected void SetSkillRangeTargetAttack(NoteActionInfo actionInfo)
    {
        creatureBasic.actionDector.SkillSearchTargetAttack(skillRangeTargetList, actionInfo);
    }
    #endregion

    #region "유틸"
    /// <summary>
    /// Records a creature that entered the attack box, for later confirmation. It returns true only
    /// for the first entry of a living, registered creature in the current window; dead creatures,
    /// unregistered colliders and repeat entries return false. The activeAction parameter hides the
    /// field of the same name.
    /// </summary>
    protected bool ActionTriggerEnter2D(Collider2D col, NoteActionInfo activeAction)
    {
        CreatureBasic colCreature = null;

        BoxCollider2D colObj = col as BoxCollider2D;
        if (CreateCharacterManager.Instance.getListAllCreather().TryGetValue(colObj, out colCreature))
        {
            //죽어 잇는 몹이면 패스 
            if (colCreature.IsDead)
            {
                return false;
            }
            if (triggerEnterCreatureDic.TryGetValue(colCreature.CreatureCol, out checkInfo) == false)
            {
                // The contact is stamped with the current done count before it is stored, so it
                // carries the step of the action in which it was recorded.
                activeAction.trigeredDoneCount = actDoneCount;
                triggerEnterCreatureDic.Add(colCreature.CreatureCol, activeAction);
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    void BasicCreatureColSize(Vector2 colSize,Vector2 colCenter)
    {
        // Sets the creature's hit collider from the given size and offset, then derives the
        // physics collider from that hit collider.
        BoxCollider2D CreatureCol = creatureBasic.CreatureCol;
        BoxCollider2D PhysicCol = creatureBasic.PhysicCol;

        CreatureCol.size = colSize;
        CreatureCol.offset = colCenter;
        //화면 끝과 끝을 도는것을 방지하기위해 Y값의 사각지대를 줄이고 
        //X 값은 케릭터와 동일하게 한다.
        PhysicCol.size = new Vector2(CreatureCol.size.x, 1500);
        // The inspector value PhyColAddSize is added on top of the fixed height and the copied
        // width; PhyColAddCenter is not applied here.
        PhysicCol.size += PhyColAddSize;
    }

    /// <summary>
    /// Looks up the buff or debuff option for this creature's action at its level, then applies it
    /// to the target with this creature as the source. A null target does nothing.
    /// </summary>
    public void AddBuffDebuffTarget(CreatureBasic targetCreature, BattleInfos.EnumAction targetAction, int etcInfoNo = 1)
    {
        if (targetCreature != null)
        {
            EtcOption eInfo = BattleDataManager.Instance.CheckEtcOptionLevelInfo(creatureBasic, targetAction, etcInfoNo);
            BattleDataManager.Instance.SetAddBuffDebuff(eInfo, targetCreature, creatureBasic);
        }
    }

    /// <summary>
    /// Stores the attack type and melee parameters on the creature. The defaults are a value of 1
    /// and a wait range of 100.
    /// </summary>
    protected void BasicAttType(ENUM_ATTACK_TYPE attType, int milleValue = 1, int milleWaitRange = 100)
    {
        creatureBasic.attType = attType;
        creatureBasic.milleTypeValue = milleValue;
        creatureBasic.milleWaitRange = milleWaitRange;
    }
    
    /// <summary>
    /// Must run before BasicStart, which dereferences creatureBasic. The parent is searched first,
    /// so a detector placed on a child object binds to its owner's CreatureBasic.
    /// </summary>
    protected void BasicAwake(Vector2 colSize,Vector2 colCenter = default(Vector2))
    {
        ChaColSize = colSize;
        ChaColCenter = colCenter;
        if (transform.parent != null)
        {
            weakCreature = transform.parent.GetComponent("CreatureBasic") as CreatureBasic;
        }

        if (weakCreature == null)
        {
            //부모 객체가 없으면 자기 객체...          
            weakCreature = GetComponent("CreatureBasic") as CreatureBasic; 
        }
        // The weakCreature field keeps a strong reference, so Target returns that same object and
        // creatureBasic ends up equal to weakCreature.
        WeakReference weak = new WeakReference(weakCreature);
        creatureBasic = weak.Target as CreatureBasic;

        // Runs with the values just stored in ChaColSize and ChaColCenter, so the colliders follow
        // the size passed to BasicAwake.
        BasicCreatureColSize(ChaColSize, ChaColCenter);
    }

    protected void BasicStart()
    {
        // The hit caps are copied from the ability data once. Later changes to the ability are not
        // picked up until BasicStart runs again.
        maxAttCountStruct = new ActionAttCount();
        maxAttCountStruct.Attack = creatureBasic.ability.mAbility.multiAttackToTouch;
        maxAttCountStruct.Action1 = creatureBasic.ability.mAbility.multiAttackToAction1;
        maxAttCountStruct.Action2 = creatureBasic.ability.mAbility.multiAttackToAction2;
        maxAttCountStruct.Action3 = creatureBasic.ability.mAbility.multiAttackToAction3;
        maxAttCountStruct.Action4 = creatureBasic.ability.mAbility.multiAttackToAction4;
        maxAttCountStruct.Skill1 = creatureBasic.ability.mAbility.multiAttackToSkill;

        followCamera = BattleDataManager.Instance.getSceneControl().followCamera;
        skeletonAnimation = creatureBasic.skeletonAnimation;
              
        // The attack box is the BoxCollider2D on this same GameObject.
        AttCol = gameObject.GetComponent<BoxCollider2D>();        
    }

    protected void BasicOnEnable()
    {
    }
    #endregion

    #region "유틸 루틴"
    /// <summary>
    /// Does nothing until creatureBasic is set. actionTimer grows by frame time times the
    /// skeleton's customTimeScale, so at a scale of 0.5 a 0.02 s frame adds 0.01.
    /// </summary>
    protected void BasicUpdate()
    {
        if (creatureBasic != null)
        {
            SkillLayerChecking();

            if (!creatureBasic.facingRight)
            {
                direct = -1;
            }
            else
            {
                direct = 1;
            }
            
            if (skeletonAnimation != null)
            {
                actionTimer += Time.deltaTime * skeletonAnimation.customTimeScale;
            }
        }

    }

    /// <summary>
    /// Both this check and IsAlience depend only on facing: facing left counts as enemy and facing
    /// right as ally, whatever isOriginAliance says.
    /// </summary>
    public bool IsEnemy()
    {
        if (!creatureBasic.facingRight)
        {
            return true;
        }

        return false;
    }
    public bool IsAlience()
    {
        if (creatureBasic.facingRight)
        {
            return true;
        }

        return false;
    }

    //스킬에 따른 레이어제어
    void SkillLayerChecking()
    {
        // Hides the camera's ObjLayer on the frame isSkillReady becomes true and shows it again on
        // the frame it becomes false. If ObjLayer is missing, only the toggle is skipped and the
        // flag still flips.
        if (creatureBasic.isSkillReady)
        {
            if (!iSkillUsingSetted)
            {
                iSkillUsingSetted = true;
                if (creatureBasic.followCamera.ObjLayer)
                {
                    creatureBasic.followCamera.ObjLayer.SetActive(false);
                }
            }
        }
        else
        {
            if (iSkillUsingSetted)
            {
                iSkillUsingSetted = false;
                if (creatureBasic.followCamera.ObjLayer)
                {
                    creatureBasic.followCamera.ObjLayer.SetActive(true);
                }

            }
        }
    }
    #endregion

    #region "공격 처리 루틴"

    /// <summary>
    /// Closes the attack box after colWaitTime. While a skill is active it counts unscaled time, so
    /// a slowed game clock does not stretch the window; otherwise WaitForSeconds follows
    /// Time.timeScale.
    /// </summary>
    IEnumerator attFinish(bool isSkillStatus = false)
    {
        if (isSkillStatus)
        {
            float timer = 0;
            while (true)
            {
                timer += Time.unscaledDeltaTime;                
                if (timer > colWaitTime)
                {
                    break;
                }
                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(colWaitTime);
        }

        // The creature closes its attack collider once the wait ends, unless stopAttFinish
        // cancelled the coroutine first.
        creatureBasic.initAttackCol(false, true, true);
    }

    /// <summary>
    /// Opens the attack box with the given size and offset for fWaitTime seconds, 0.1 by default.
    /// </summary>
    public void setAttFinish(Vector2 size, Vector2 center, bool isIncreaseEffect = false, float fWaitTime = 0.1f)
    {
        colWaitTime = fWaitTime;
        AttCol.enabled = true;
        AttCol.size = size;
        AttCol.offset = center;
        // Started by name so stopAttFinish can cancel it with StopCoroutine("attFinish"), because
        // a string-based stop only affects coroutines started by string.
        StartCoroutine("attFinish", creatureBasic.isSkillReady);
    }

    /// <summary>
    /// With isTrigerCreatureCheck true, the recorded contacts are confirmed and hit before the
    /// timer is cancelled. With false, they are discarded without any hit.
    /// </summary>
    public void stopAttFinish(bool isTrigerCreatureCheck = true)
    {
        if (isTrigerCreatureCheck)
        {
            checkTriggerEnterCreature();
        }
        else
        {
            triggerEnterCreatureDic.Clear();
        }

        StopCoroutine("attFinish");
    }

    /// <summary>
    /// Calls setTargetAttack for every listed target in order with the same action info; no range
    /// or provoke filtering happens here.
    /// </summary>
    public void SkillSearchTargetAttack(List<DistanceCreature> targetList, NoteActionInfo actionInfo)
    {
        for (int i = 0; i < targetList.Count; i++)
        {
            setTargetAttack(targetList[i].targetCreature, actionInfo);
        }
    }

    /// <summary>
    /// Confirms recorded contacts with one ray of length 5 from the creature's position in its
    /// facing direction, against the opposing physics layer. Only the first min(ray hits, recorded
    /// contacts) results are examined. A result whose collider is not in colCreatureBodyDic, or
    /// whose creature was never recorded, is skipped but still uses up one of those slots.
    /// </summary>
    private void checkTriggerEnterCreature()
    {
        if (triggerEnterCreatureDic.Count > 0)
        {
            Dictionary<Collider2D, CreatureBasic> TempColDic = BattleDataManager.Instance.colCreatureBodyDic;

            int tCount = 0;

            Vector3 hitpoint = creatureBasic.creatureTransform.position;
            Vector2 head = new Vector2(hitpoint.x, hitpoint.y);
            int phyLayer = 0;

            // An originally allied creature hits monsters and the other way round. The mask is the
            // opposing physics layer as a bit: if NameToLayer returned 9, the mask would be 1 << 9
            // = 512.
            if (creatureBasic.isOriginAliance())
            {
                phyLayer = LayerMask.NameToLayer("PhysicMonster");
            }
            else
            {
                phyLayer = LayerMask.NameToLayer("PhysicCharacter");
            }            
            int size = Physics2D.RaycastNonAlloc(head, Vector2.right * direct, interceptedArr, 5f, 1 << phyLayer);

            int size2 = Physics2D.RaycastNonAlloc(head, Vector2.right * direct, interceptedArr, 5f, 1 << phyLayer);
            // Example: with 4 creatures recorded and 2 ray hits, tCount becomes 2 and only those
            // two results are checked.
            tCount = triggerEnterCreatureDic.Count;
            if (size < tCount)
            {
                tCount = size;
            }

            if (tCount > 0)
            {
                for (int i = 0; i < tCount; i++)
                {
                    RaycastHit2D result = interceptedArr[i];
                    CreatureBasic col_Creature = null;

                    if (TempColDic.TryGetValue(result.collider, out col_Creature))
                    {
                        NoteActionInfo savenoteAction = new NoteActionInfo();  //이제 몬스터도 번지를 여려개가질수 잇는데 그중 최종번지 저장한다          

                        if (triggerEnterCreatureDic.TryGetValue(col_Creature.CreatureCol, out savenoteAction))
                        {
                            //현제 횟수
                            bool isAttackTargetAble = false;
                            //최대 횟수                            
                            int maxTargetCount = 0;
                            
                            // Per-action cap check. A cap of 0 means unlimited; otherwise
                            // nowAttCount <= cap is tested before the increment. Actions outside
                            // these six cases leave isAttackTargetAble false, so they never hit
                            // here.
                            switch(savenoteAction.action)
                            {
                                case BattleInfos.EnumAction.toTouch:                              
                                    maxTargetCount = maxAttCountStruct.Attack;
                                    if(maxAttCountStruct.Attack == 0 ||  nowAttCount <= maxAttCountStruct.Attack)
                                    {
                                        isAttackTargetAble = true;
                                    }
                                    break;
                                case BattleInfos.EnumAction.Action1:
                                    maxTargetCount = maxAttCountStruct.Action1;
                                    if (maxAttCountStruct.Action1 == 0 || nowAttCount <= maxAttCountStruct.Action1)
                                    {
                                        isAttackTargetAble = true;
                                    }
                                    break;
                                case BattleInfos.EnumAction.Action2:
                                    maxTargetCount = maxAttCountStruct.Action2;
                                    if (maxAttCountStruct.Action2 == 0 || nowAttCount <= maxAttCountStruct.Action2)
                                    {
                                        isAttackTargetAble = true;
                                    }
                                    break;
                                case BattleInfos.EnumAction.Action3:
                                    maxTargetCount = maxAttCountStruct.Action3;
                                    if (maxAttCountStruct.Action3 == 0 || nowAttCount <= maxAttCountStruct.Action3)
                                    {
                                        isAttackTargetAble = true;
                                    }
                                    break;
                                case BattleInfos.EnumAction.Action4:
                                    maxTargetCount = maxAttCountStruct.Action4;
                                    if (maxAttCountStruct.Action4 == 0 || nowAttCount <= maxAttCountStruct.Action4)
                                    {
                                        isAttackTargetAble = true;
                                    }
                                    break;
                                case BattleInfos.EnumAction.ToSkill_1:
                                    maxTargetCount = maxAttCountStruct.Skill1;
                                    if (maxAttCountStruct.Skill1 == 0 || nowAttCount <= maxAttCountStruct.Skill1)
                                    {
                                        isAttackTargetAble = true;
                                    }
                                    break;
                            }
                            //몇번쨰 오브젝트에서 출동햇는지 체크한다
                            if (isAttackTargetAble)
                            {
                                nowAttCount++;

                                setTargetAttack(col_Creature, savenoteAction);
                            }

                            // Stop conditions. With a cap of 2 and nowAttCount starting at 0, hits
                            // happen at counts 0 and 1, and the loop breaks when the count reaches
                            // 2. Without a cap, the loop stops once the count equals the number of
                            // recorded creatures. nowAttCount is reset only by
                            // BasicActionStartFunc and BasicActionDoneFunc, so counts from earlier
                            // windows in the same step carry into this test.
                            if (maxTargetCount != 0)
                            {
                                if (nowAttCount >= maxTargetCount)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                if (nowAttCount >= triggerEnterCreatureDic.Count)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        // The record is cleared whether or not anything was hit, so every attack window starts
        // empty.
        triggerEnterCreatureDic.Clear();
    }

    /// <summary>
    /// Empty hook that receives each confirmed target; without an override, confirmed hits have no
    /// effect.
    /// </summary>
    public virtual void setTargetAttack(CreatureBasic colCreature, NoteActionInfo actionInfo, ThrowObject throwObj = null)
    {
    }

    /// <summary>
    /// Settles or discards the recorded contacts, then resets the attack box to zero size and
    /// disables it. It fetches the collider itself if BasicStart has not cached it yet.
    /// </summary>
    public void initAttCol(bool isTrigerCreatureCheck = true)
    {
        stopAttFinish(isTrigerCreatureCheck);
        if (AttCol == null)
        {
            AttCol = gameObject.GetComponent<BoxCollider2D>();
        }
        AttCol.size = new Vector2(0f, 0f);
        AttCol.offset = new Vector2(0f, 0f);
        AttCol.enabled = false;
    }
    #endregion



    #region "애니메이션 루틴"
    /// <summary>
    /// Empty hooks for animation events; subclasses override the ones they need.
    /// </summary>
    public virtual void BasicActionEventFunc(NoteActionInfo pAction, string[] strEvent)
    {
    }
    public virtual void BasicSkillEventFunc(string[] strEvent)
    {
    }
    public virtual void BasicActionReadyFunc(NoteActionInfo action, BattleInfos.EnumActionStatus status)
    {
    }

    /// <summary>
    /// Start of an action: resets the cursor, hit count, done count and timer, makes this the
    /// active action, and empties the contact record and saved targets before announcing the action
    /// text.
    /// </summary>
    public virtual void BasicActionStartFunc(NoteActionInfo action)
    {
        checkCustomValue = 0;
        nowAttCount = 0;
        actDoneCount = 0;
        actionTimer = 0;
        activeAction = action;
        saveCreatureList.Clear();
        triggerEnterCreatureDic.Clear();
        BattleDataManager.Instance.SetActionTextEvent(this.creatureBasic, action.action);

    }

    /// <summary>
    /// Called for each done event. It increments actDoneCount and writes it into the caller's
    /// action through ref, so the second done event of an action stamps 2. Resetting nowAttCount
    /// gives each step its full hit cap.
    /// </summary>
    public virtual void BasicActionDoneFunc(ref NoteActionInfo action)
    {
        actDoneCount++;
        activeAction = action;
        action.trigeredDoneCount = actDoneCount;
        nowAttCount = 0;
    }

    /// <summary>
    /// Ends the skill pause: clears the pause flag, sets the global time scale back to 1, and lets
    /// this skeleton follow time scale again. It restores aniSortOrder for this creature and for
    /// still-active entries in skillRangeTargetList, so it has to run before that list is cleared;
    /// otherwise those targets keep whatever order they were given.
    /// </summary>
    public void SkillTimePauseOff()
    {
        BattleDataManager.Instance.IsSkillTimePauseStopIng = false;
        BattleDataManager.Instance.AllGameTimeScale = 1.0f;
        skeletonAnimation.IgnoreTimeScale = false;
        // The colour panel is reset only when a scene control exists; the remaining steps run
        // regardless.
        if (BattleDataManager.Instance.getSceneControl() != null)
        {
            BattleDataManager.Instance.getSceneControl().colorSpritePanel.sortingOrder = 0;
            BattleDataManager.Instance.getSceneControl().colorSpritePanel.alpha = 0;
        }
        this.creatureBasic.skeletonAnimation.cachedRenderer.sortingOrder = creatureBasic.aniSortOrder;

        for (int i = 0; i < skillRangeTargetList.Count; i++)
        {
            CreatureBasic targetCreature = skillRangeTargetList[i].targetCreature;
            if (targetCreature != null && targetCreature.cachedGameObject.activeSelf)
            {
                targetCreature.skeletonAnimation.cachedRenderer.sortingOrder = targetCreature.aniSortOrder;
            }
        }
    }

    public virtual void SkillTimePauseOffEvent()
    {
    }

    /// <summary>
    /// Closes the attack collider through the creature and clears saved targets and the cursor.
    /// Unlike BasicActionStartFunc, it leaves the contact record and the counters untouched.
    /// </summary>
    public virtual void BasicActionFinishFunc(NoteActionInfo action)
    {
        creatureBasic.initAttackCol(false, true, false);
        saveCreatureList.Clear();
        checkCustomValue = 0;
    }
    #endregion

    #region "공격사용 가능 루틴"
    /// <summary>
    /// Builds a fresh attInfos for a basic melee hit, using the creature's original attack as
    /// damage, and resets throwInfos. damageAbleCount comes from the action's multiAttack value:
    /// ToSkillTarget shares the skill value, unlisted actions keep 1, and a value of 0 becomes 100.
    /// </summary>
    protected void BasicAttackInfo(NoteActionInfo actionInfo,float forceAttReate = 1)
    {
        attInfos = new AttackInfos();
        attInfos.attackerCreature = this.creatureBasic;
        attInfos.damage = this.creatureBasic.originAtt;
        attInfos.noteAction = actionInfo;
        attInfos.etcOptionList = new List<EtcOption>();
        attInfos.forceTargetList = new List<CreatureBasic>();
        attInfos.attType = AttackEffectType.MILLE; //통상공격이니깐
        attInfos.trigeredDoneCount = actionInfo.trigeredDoneCount;

        attInfos.damageAbleCount = 1;
        switch (actionInfo.action)
        {
            case BattleInfos.EnumAction.toTouch:
                attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToTouch;
                break;
            case BattleInfos.EnumAction.Action1:
                attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToAction1;
                break;
            case BattleInfos.EnumAction.Action2:
                attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToAction2;
                break;
            case BattleInfos.EnumAction.Action3:
                attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToAction3;
                break;
            case BattleInfos.EnumAction.Action4:
                attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToAction4;
                break;
            case BattleInfos.EnumAction.ToSkill_1:
                attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToSkill;
                break;
            case BattleInfos.EnumAction.ToSkillTarget:
                attInfos.damageAbleCount = creatureBasic.ability.mAbility.multiAttackToSkill;
                break;
        }

        if (attInfos.damageAbleCount == 0)
        {
            attInfos.damageAbleCount = 100;
        }

        throwInfos = new ThrowInfos();        

        attInfos.attForceType = ATTACK_FORCE_KIND.BASIC;

        // Knockback scales with forceAttReate: the default of 1 gives 50 on each axis, and 1.5
        // gives 75.
        attInfos.addForceToX = 50 * forceAttReate;
        attInfos.addForceToY = 50 * forceAttReate;
    }

    public virtual void AniEvent(Spine.AnimationState state, int trackIndex, string aniEvent)
    { }

    protected void GetRefAttInfo(ref NoteActionInfo actionInfo)
    {
    }

    #endregion

    #region "공격타입 변경"
    protected void BasicAttColinder()
    {     
        // Settles pending contacts and cancels the close timer before the box is disabled, so the
        // next opening has to go through setAttFinish again.
        stopAttFinish();
        AttCol.enabled = false; //공격 타입을 애니메이션 루틴으로 인하여 변경 하여야만 한다. 
    }
    #endregion
    #region "생성 유틸"
    protected void setSmokeCreature(SmokeObject.SmokeType type) //이펙트 호출 유틸
    {
    }

    /// <summary>
    /// Converts a dash kind into a sign on the x axis. FRONT gives +1 when facing right and -1 when
    /// facing left, BACK gives the opposite, and any other kind gives +1.
    /// </summary>
    protected int getDashDirect(DASH_KIND kind) //대쉬 체크 유틸
    {
        int dashRate = 1;

        switch (kind)
        {
            case DASH_KIND.FRONT:
                if (creatureBasic.facingRight)
                {
                    dashRate = 1;
                }
                else
                {
                    dashRate = -1;
                }

                break;

            case DASH_KIND.BACK:
                if (creatureBasic.facingRight)
                {
                    dashRate = -1;
                }
                else
                {
                    dashRate = 1;
                }

                break;
        }

        return dashRate;
    }

    protected void AttackEffectControl(FollowCamera.ZoomStatus zoomStatus)
    {
        // Stops a pending zoom before starting a new one, so only the latest request runs; both
        // calls use the string name, which StopCoroutine needs in order to find it.
        StopCoroutine("AttackEffectControlRator");
        StartCoroutine("AttackEffectControlRator", zoomStatus);
    }

    IEnumerator AttackEffectControlRator(FollowCamera.ZoomStatus zoomStatus)
    {

        // Issues one setZoom call with 0.3 as its last argument and ends on the next frame.
        followCamera.setZoom(zoomStatus, true, true, 0.3f);


        yield return null;
    }

    #endregion


    #region "공통사용 타겟서치"
    #region "스킬용"

    /// <param name="isClearTargetCreature">셋팅 해제 시점을 정하는 함수이다. false로 할 경우 , 다음 사용때 까지 셋팅 값을 유지 하게 된다.</param>
    protected void SkillTargetSearchInit(bool isClearTargetCreature = true)
    {
        // Before a new search, targets still marked as skill targets lose the marker if they died
        // or now lie beyond SkillMaxRange. With SkillMaxRange at 0, every marked target is
        // unmarked. Distances are measured from this creature's local position.
        Vector3 pointTargetObj = creatureBasic.cachedTransform.localPosition;
        for (int i = 0; i < skillRangeTargetList.Count; ++i)
        {            
            CreatureBasic rstRtcObj = skillRangeTargetList[i].targetCreature;
            //스킬 적용상태인지 확인
            if (rstRtcObj.isSkillTargetStatus)
            {
                bool isResetTargetSelEffect = false;
                int distanceInfo = IsTargetInsideRange(pointTargetObj, rstRtcObj);

                if (actionDistance.SkillMaxRange == 0 || distanceInfo > actionDistance.SkillMaxRange)
                {
                    isResetTargetSelEffect = true;
                }

                if (rstRtcObj.IsDead || isResetTargetSelEffect)
                {
                    rstRtcObj.SetSkillTargetEffect(this.creatureBasic, false);
                }
            }
        }

        // With false, the previous results stay in skillRangeTargetList and later searches append
        // to them.
        if (isClearTargetCreature)
        {
            skillRangeTargetList.Clear();
        }


        // The team rosters are rebuilt from the live creature lists on every search, so they
        // reflect the current frame.
        myTeamCreature.Clear();
        otherTeamCreature.Clear();
        myTeamCreature = GetTempCreature(creatureBasic.isOriginAliance());
        otherTeamCreature = GetTempCreature(!creatureBasic.isOriginAliance());
    }

    List<CreatureBasic> GetTempCreature(bool isAliance)
    {
        // Builds a new list from getListCharacter(0) or getListMonster(0), keeping only creatures
        // that are active, alive, and for which GetBattleAiStatus returns true.
        List<CreatureBasic> targetList = null;
        List<CreatureBasic> tempList = new List<CreatureBasic>();
        if (isAliance)
        {
            targetList = CreateCharacterManager.Instance.getListCharacter(0);
        }
        else
        {

            targetList = CreateCharacterManager.Instance.getListMonster(0);
        }

        for (int i = 0; i < targetList.Count; i++)
        {
            CreatureBasic rstRtcObj = targetList[i];
            if (rstRtcObj.cachedGameObject.activeSelf && !rstRtcObj.IsDead && BattleDataManager.Instance.GetBattleAiStatus(rstRtcObj))
            {
                tempList.Add(rstRtcObj);
            }
        }

        return tempList;
    }

    int IsTargetInsideRange(Vector3 attackerPos, CreatureBasic targetCreature)
    {
        // Returns a whole-number distance. The target's pivot is shifted by half its hit-collider
        // width (plus for allied targets, minus for others), and its y is replaced by the
        // attacker's y. Example: attacker at x 100 and an enemy pivot at x 400 with width 60 gives
        // x 370 and a distance of 270 when the z values match.
        Vector3 targetPos = BattleDataManager.Instance.getCreaturePivotPos(targetCreature);

        if (targetCreature.isOriginAliance())
        {
            targetPos.x = targetPos.x + (targetCreature.CreatureCol.size.x * 0.5f);

        }
        else
        {
            targetPos.x = targetPos.x - (targetCreature.CreatureCol.size.x * 0.5f);
        }

        targetPos.y = attackerPos.y;
        int distance = (int)Vector3.Distance(attackerPos, targetPos);
        return distance;
    }

    void CheckSkillTargetRemoveStatus(List<CreatureBasic> removeCheckList)
    {
        for (int i = 0; i < removeCheckList.Count; i++)
        {
            //스킬 적용상태인지 확인
            if (removeCheckList[i].isSkillTargetStatus)
            {
                bool isResetTargetSelEffect = false;
                if (isResetTargetSelEffect)
                {
                    removeCheckList[i].SetSkillTargetEffect(this.creatureBasic, false);
                }
            }
        }
    }

    //일반 액션들 : 셋팅하는 함수.   근거리 리모트 등 다양하게 사용함.
    public List<DistanceCreature> GetTargetDistanceCreature(bool isMyTeam, int cnt) //디스턴스 메쉬값을 반환하는 함수로 하나뿐임
    {
        // Reads the rosters left by the last SkillTargetSearchInit without refreshing them. It
        // returns a new list of up to cnt entries in roster order (0 means all), unsorted and
        // without provoke filtering.
        if (isMyTeam)
        {
            return getCreatureListCount(myTeamCreature, cnt, false);
        }
        else
        {
            return getCreatureListCount(otherTeamCreature, cnt, false);
        }
    }

    /// <summary>
    /// Wraps roster entries with their distance. A count of 0 takes all; otherwise it takes the
    /// first count roster entries, before any sort. With isAddSkillRangeTarget true, entries are
    /// appended to skillRangeTargetList and that same list is returned.
    /// </summary>
    private List<DistanceCreature> getCreatureListCount(List<CreatureBasic> targetList, int count, bool isAddSkillRangeTarget = true)
    {
        List<DistanceCreature> tmpList = null;
        if (isAddSkillRangeTarget)
        {
            tmpList = skillRangeTargetList;
        }
        else
        {
            tmpList = new List<DistanceCreature>();
        }

        for (int i = 0; i < targetList.Count; ++i)
        {
            //카운터 조건 검사
            if (count != 0 && i >= count)
            {
                break;
            }

            DistanceCreature rstRtcObj = new DistanceCreature();
            rstRtcObj.targetCreature = targetList[i];

            int distanceInfo = IsTargetInsideRange(creatureBasic.cachedTransform.localPosition,targetList[i]);
            rstRtcObj.distance = distanceInfo;
            tmpList.Add(rstRtcObj);
        }

        return tmpList;
    }

    /// <summary>
    /// Refreshes the rosters, builds one side's list, and sorts it farthest first. For the other
    /// side, isCheckProke narrows the list to the provoking creature. count is applied before
    /// sorting, so a count of 2 keeps the first two roster creatures, not the two farthest.
    /// </summary>
    public List<DistanceCreature> getTeamList(bool isMyTeam, int count = 0, bool isCheckProke = true, bool isClearTargetCreature = true)
    {
        SkillTargetSearchInit(isClearTargetCreature);
        List<DistanceCreature> rstList = null;

        if (isMyTeam)
        {
            rstList = getCreatureListCount(myTeamCreature, count,isClearTargetCreature);
        }
        else
        {
            if (isCheckProke)
            {
                rstList = CheckResultSearchInfo(getCreatureListCount(otherTeamCreature, count, isClearTargetCreature));
            }
            else
            {
                rstList = getCreatureListCount(otherTeamCreature, count, isClearTargetCreature);
            }
        }
        rstList.Sort(new SortDisc_Distance());
        return rstList;
    }

    /// <summary>
    /// Shuffles by moving a random element to the end once per element. Random.Range with ints
    /// excludes its upper bound, so every index can be picked.
    /// </summary>
    public List<DistanceCreature> getRandTeamList(bool isMyTeam, int count = 0, bool isCheckProke = true, bool isClearTargetCreature = true)
    {
        //리스트를 받아온다 
        List<DistanceCreature> rstList = getTeamList(isMyTeam, count, isCheckProke, isClearTargetCreature);

        //리스트를 섞는다 
        for (int r = 0; r < rstList.Count; ++r)
        {
            //랜덤 인덱스 추출 
            int randomIndex = UnityEngine.Random.Range(0, rstList.Count);
            //리스트를 섞잡는곳
            DistanceCreature _selectInfo = rstList[randomIndex];
            rstList.RemoveAt(randomIndex);
            rstList.Add(_selectInfo);
        }
        // The copy gives the caller a list that no longer shares storage with
        // skillRangeTargetList.
        List<DistanceCreature> rstListTemp = new List<DistanceCreature>();
        for (int z = 0; z < rstList.Count; ++z)
        {
            rstListTemp.Add(rstList[z]);
        }

        return rstListTemp;
    }

    /// <summary>
    /// Sorts the roster itself lowest HP first, then takes the first count entries; enemy results
    /// pass through the provoke filter. The roster keeps this order for later readers such as
    /// GetTargetDistanceCreature.
    /// </summary>
    protected List<DistanceCreature> getTeamMinHpList(bool isMyTeam, int count = 0)
    {
        SkillTargetSearchInit();


        List<CreatureBasic> targetList = null;
        if (isMyTeam)
        {
            targetList = myTeamCreature;
        }
        else
        {
            targetList = otherTeamCreature;
        }

        if (targetList.Count > 1)
        {
            targetList.Sort(new RecerseDisc_Hp());
        }

        if (isMyTeam)
        {
            return getCreatureListCount(targetList, count);
        }
        else
        {
            return CheckResultSearchInfo(getCreatureListCount(targetList, count));
        }
    }

    /// <summary>
    /// Same flow as getTeamMinHpList, but with a comparer supplied by the caller, for example
    /// RecerseAsc_Hp to put the highest HP first.
    /// </summary>
    protected List<DistanceCreature> getTeamAlgolithm(IComparer<CreatureBasic> _sortCompare, bool isMyTeam, int count = 0)
    {
        SkillTargetSearchInit();


        List<CreatureBasic> targetList = null;
        if (isMyTeam)
        {
            targetList = myTeamCreature;
        }
        else
        {
            targetList = otherTeamCreature;
        }

        if (targetList.Count > 1)
        {
            targetList.Sort(_sortCompare);


        }

        if (isMyTeam)
        {
            return getCreatureListCount(targetList, count);
        }
        else
        {
            return CheckResultSearchInfo(getCreatureListCount(targetList, count));
        }
    }

    /// <summary>
    /// Refreshes the rosters without SkillTargetSearchInit, so skillRangeTargetList and target
    /// markers are untouched and a new list is returned. Enemies within this detector's
    /// SkillMaxRange, or all of them when it is 0, are sorted nearest first.
    /// </summary>
    public List<DistanceCreature> getTeamNear(int count)
    {
        this.myTeamCreature = GetTempCreature(this.creatureBasic.isOriginAliance());
        this.otherTeamCreature = GetTempCreature(!this.creatureBasic.isOriginAliance());
        List<DistanceCreature> rstList = new List<DistanceCreature>();
        Vector3 targetPos = creatureBasic.creatureTransform.localPosition;

        for (int i = 0; i < otherTeamCreature.Count; i++)
        {
            CreatureBasic rstRtcObj = otherTeamCreature[i];

            int distanceInfo = IsTargetInsideRange(targetPos, rstRtcObj);
            bool isSetCreature = false;

            if (distanceInfo < actionDistance.SkillMaxRange || actionDistance.SkillMaxRange == 0)
            {
                isSetCreature = true;
            }

            if (isSetCreature)
            {
                DistanceCreature addTarget = new DistanceCreature();
                addTarget.targetCreature = rstRtcObj;
                addTarget.distance = distanceInfo;
                rstList.Add(addTarget);
            }
        }


        if (rstList.Count > 1)
        {
            rstList.Sort(new RecerseDisc_Distance());
        }

        // Trimming removes from the end, so after the nearest-first sort the farthest entries are
        // dropped until count remain.
        if (count > 0)
        {
            while (true)
            {
                if (rstList.Count > count)
                {
                    rstList.RemoveAt(rstList.Count - 1);
                }
                else
                {
                    break;
                }
            }
        }

        if (rstList.Count > 0)
        {
            DistanceCreature inDistance = rstList[0];
            Vector3 attackerPos = BattleDataManager.Instance.getCreaturePivotPos(inDistance.targetCreature);
            int tCount = rstList.Count;

            for (int i = 1; i < tCount; ++i)
            {
                DistanceCreature rstRtcObj = rstList[i];
                int distanceInfo = IsTargetInsideRange(attackerPos, rstRtcObj.targetCreature);
            }


        }

        // The provoke filter applies only when the creature's own detector has SkillMaxRange 0;
        // with a positive range, the list is returned unfiltered.
        if (creatureBasic.actionDector.actionDistance.SkillMaxRange > 0)
        {
            return rstList;
        }
        else
        {
            return CheckResultSearchInfo(rstList);
        }
    }

    /// <summary>
    /// Nearest-first enemy search that writes into skillRangeTargetList. With isCheckActionSkill,
    /// an enemy qualifies if it is closer than SkillMaxRange, if that range is 0, or if it lies
    /// within boundRange; without it, every enemy qualifies.
    /// </summary>
    protected List<DistanceCreature> getOtherTeamNearOrderList(int count = 0, int boundRange = 0, bool isCheckActionSkill = true)
    {
        SkillTargetSearchInit();

        List<DistanceCreature> rstList = skillRangeTargetList;
        Vector3 targetPos = creatureBasic.creatureTransform.localPosition;

        for (int i = 0; i < otherTeamCreature.Count; i++)
        {
            CreatureBasic rstRtcObj = otherTeamCreature[i];

            int distanceInfo = IsTargetInsideRange(targetPos, rstRtcObj);
            bool isSetCreature = false;


            if (isCheckActionSkill)
            {
                if (distanceInfo < actionDistance.SkillMaxRange || actionDistance.SkillMaxRange == 0 || boundRange >= distanceInfo)
                {
                    isSetCreature = true;
                }
            }
            else
            {
                isSetCreature = true;
            }

            if (isSetCreature)
            {
                DistanceCreature addTarget = new DistanceCreature();
                addTarget.targetCreature = rstRtcObj;
                addTarget.distance = distanceInfo;

                rstList.Add(addTarget);
            }
        }


        if (rstList.Count > 1)
        {
            rstList.Sort(new RecerseDisc_Distance());
        }

        if (count > 0)
        {
            while (true)
            {
                if (rstList.Count > count)
                {
                    rstList.RemoveAt(rstList.Count - 1);
                }
                else
                {
                    break;
                }
            }
        }

        // Clustering: entries whose distance from the nearest target's pivot exceeds boundRange
        // are removed, and the nearest entry is always kept. With boundRange 200, a target 250
        // from the first one is dropped while one 150 away stays.
        if (boundRange > 0 && rstList.Count > 0)
        {
            DistanceCreature inDistance = rstList[0];
            Vector3 attackerPos = BattleDataManager.Instance.getCreaturePivotPos(inDistance.targetCreature);
            for (int i = 1; i < rstList.Count; ++i)
            {
                DistanceCreature rstRtcObj = rstList[i];
                int distanceInfo = IsTargetInsideRange(attackerPos, rstRtcObj.targetCreature);
                if (distanceInfo > boundRange)
                {
                    rstList.Remove(rstRtcObj);
                    // Stepping i back after Remove makes the loop revisit the index that the next
                    // element shifted into.
                    --i;
                }
            }


        }

        if (creatureBasic.actionDector.actionDistance.SkillMaxRange > 0)
        {
            return rstList;
        }
        else
        {
            return CheckResultSearchInfo(rstList);
        }        
    }

    /// <summary>
    /// Farthest-first counterpart. With isCheckActionSkill, any positive boundRange makes every
    /// enemy qualify. The cluster is measured around the farthest target, and the provoke filter is
    /// always applied.
    /// </summary>
    protected List<DistanceCreature> getOtherTeamFarOrderList(int count = 0, int boundRange = 0, bool isCheckActionSkill = true)
    {
        SkillTargetSearchInit();

        List<DistanceCreature> rstList = skillRangeTargetList;
        Vector3 targetPos = creatureBasic.creatureTransform.localPosition;

        for (int i = 0; i < otherTeamCreature.Count; i++)
        {
            CreatureBasic rstRtcObj = otherTeamCreature[i];

            int distanceInfo = IsTargetInsideRange(targetPos, rstRtcObj);
            bool isSetCreature = false;


            if (isCheckActionSkill)
            {
                if (distanceInfo < actionDistance.SkillMaxRange || actionDistance.SkillMaxRange == 0 || boundRange > 0)
                {
                    isSetCreature = true;
                }
            }
            else
            {
                isSetCreature = true;
            }

            if (isSetCreature)
            {
                DistanceCreature addTarget = new DistanceCreature();
                addTarget.targetCreature = rstRtcObj;
                addTarget.distance = distanceInfo;

                rstList.Add(addTarget);
            }
        }


        if (rstList.Count > 1)
        {
            rstList.Sort(new SortDisc_Distance());
        }

        if (count > 0)
        {
            while (true)
            {
                if (rstList.Count > count)
                {
                    rstList.RemoveAt(rstList.Count - 1);
                }
                else
                {
                    break;
                }
            }
        }



        if (boundRange > 0 && rstList.Count > 0)
        {
            DistanceCreature inDistance = rstList[0];
            Vector3 attackerPos = BattleDataManager.Instance.getCreaturePivotPos(inDistance.targetCreature);

            // preCount shrinks with each removal, so the loop bound follows the shortened list.
            int preCount = rstList.Count;
            for (int i = 1; i < preCount; ++i)
            {
                DistanceCreature rstRtcObj = rstList[i];
                int distanceInfo = IsTargetInsideRange(attackerPos, rstRtcObj.targetCreature);
                if (distanceInfo > boundRange)
                {
                    rstList.Remove(rstRtcObj);
                    //인핸스드 포문 인덱스 체크 
                    preCount--;
                    --i;
                }
            }


        }

        return CheckResultSearchInfo(rstList);
    }

    /// <summary>
    /// Under provoke, every entry except the provoking creature is removed in place; if that
    /// creature is not in the list, the result is empty. With no provoke, or an empty list, the
    /// input comes back unchanged.
    /// </summary>
    private List<DistanceCreature> CheckResultSearchInfo(List<DistanceCreature> listInfo)
    {
        if (listInfo.Count > 0)
        {
            //도발 체크 - 도발 상태라면 해당 유닛에게만 공격해야함
            CreatureBasic procCreature = BattleDataManager.Instance.getProvokeTargetCreature(creatureBasic);
            if (procCreature != null)
            {
                for (int i = 0; i < listInfo.Count; i++)
                {
                    if (listInfo[i].targetCreature != procCreature)
                    {
                        listInfo.RemoveAt(i);
                        --i;
                    }
                }
            }

        }

        return listInfo;
    }

    /// <summary>
    /// Compares by ascending distance, so sorting with it puts the nearest first.
    /// </summary>
    public class RecerseDisc_Distance : System.Collections.IComparer, IComparer<DistanceCreature>
    {
        #region IComparer 멤버

        public int Compare(DistanceCreature value1, DistanceCreature value2)
        {
            return value1.distance.CompareTo(value2.distance);
        }
        public int Compare(object value1, object value2)
        {
            return Compare((DistanceCreature)value1, (DistanceCreature)value2);
        }
        #endregion
    }

    /// <summary>
    /// The generic Compare, used by List&lt;DistanceCreature&gt;.Sort, orders by descending
    /// distance, so the farthest comes first.
    /// </summary>
    public class SortDisc_Distance : System.Collections.IComparer, IComparer<DistanceCreature>
    {
        #region IComparer 멤버
        public int Compare(DistanceCreature value1, DistanceCreature value2)
        {
            return value2.distance.CompareTo(value1.distance);
        }
        public int Compare(object value1, object value2)
        {
            return Compare((DistanceCreature)value2, (DistanceCreature)value1);
        }
        #endregion
    }

    /// <summary>
    /// Orders by ascending battleOrigin.hpAmount, so the lowest HP comes first.
    /// </summary>
    public class RecerseDisc_Hp : System.Collections.IComparer, IComparer<CreatureBasic>
    {
        #region IComparer 멤버

        public int Compare(CreatureBasic value1, CreatureBasic value2)
        {
            return value1.battleOrigin.hpAmount.CompareTo(value2.battleOrigin.hpAmount);
        }
        public int Compare(object value1, object value2)
        {
            return Compare((CreatureBasic)value1, (CreatureBasic)value2);
        }
        #endregion
    }
    /// <summary>
    /// The generic Compare orders by descending hpAmount, so the highest HP comes first.
    /// </summary>
    public class RecerseAsc_Hp : System.Collections.IComparer, IComparer<CreatureBasic>
    {
        #region IComparer 멤버

        public int Compare(CreatureBasic value1, CreatureBasic value2)
        {
            return value2.battleOrigin.hpAmount.CompareTo(value1.battleOrigin.hpAmount);
        }
        public int Compare(object value1, object value2)
        {
            return Compare((CreatureBasic)value2, (CreatureBasic)value1);
        }
        #endregion
    }

    #endregion

    /// <summary>
    /// Rosters of active, living creatures per side. SkillTargetSearchInit and getTeamNear replace
    /// them, and the other searches read them.
    /// </summary>
    List<CreatureBasic> myTeamCreature = new List<CreatureBasic>();
    List<CreatureBasic> otherTeamCreature = new List<CreatureBasic>();

    /// <summary>
    /// On "actDone", a HIT_APEAR throw stops dealing damage and counts one more done step; other
    /// events and throw kinds are ignored.
    /// </summary>
    public virtual void SendThrowEventInfo(string strEvent, ThrowObject targetThrow)
    {
        switch(strEvent)
        {
            case "actDone":
                   if(targetThrow.throwInfos.throwKind == ThrowObject.THROW_KIND.HIT_APEAR)
                {
                    targetThrow.damageAbleCount = 0;
                    targetThrow.throwDoneCount++;
                }
                break;
        }
    }


    public virtual void ThrowPhysicTrigger2D_Creature(bool isSameTeam, CreatureBasic trigerCreature, ThrowObject myThrowObj)
    {
    }

    public virtual void ThrowPhysicTrigger2D_Throw(bool isSameTeam, ThrowObject trigerThrow, ThrowObject myThrowObj)
    {
    }

    public virtual void ThrowPhysicTrigger2D_AttObj(bool isSameTeam, CreatureBasic trigerCreature, ThrowObject myThrowObj)
    {
    }

    public virtual void SetRemoteEffect(NoteActionInfo actionInfo, Vector3 toPos)
    {
    }

    public virtual bool CheckAiActionAble(BattleInfos.EnumAction targetAction)
    {

        // By default the AI may use every action.
        return true;
    }



    public virtual List<DistanceCreature> SkillTargetSearch()
    {
        // Returns null by default, so callers need an override or a null check.
        return null;
    }


    /// <summary>
    /// Returns the provoking creature when there is one. Otherwise it steps a cursor through
    /// saveCreatureList, wrapping at maxTargetCount: with maxTargetCount 3 and five saved
    /// creatures, successive calls give entries 0, 1, 2, 0 and so on. If the cursor is past the
    /// list, or the pick is dead or inactive, that call returns null while the cursor still
    /// advances.
    /// </summary>
    protected CreatureBasic GetRandOrderTarget(int maxTargetCount)
    {
        CreatureBasic trgCreature = null;
        //도발체크
        trgCreature = BattleDataManager.Instance.getProvokeTargetCreature(creatureBasic);

        //saveCreatureList.Count가 유효값이여야함.
        if ((trgCreature == null) && (saveCreatureList != null) && (saveCreatureList.Count > 0))
        {
            if (checkCustomValue >= maxTargetCount)
            {
                checkCustomValue = 0;
            }
            if (saveCreatureList.Count >= (checkCustomValue + 1))
            {
                trgCreature = saveCreatureList[checkCustomValue].targetCreature;
            }
            checkCustomValue++;
            if ((trgCreature == null) || (trgCreature.IsDead) || (trgCreature.cachedGameObject.activeSelf == false))
                trgCreature = null;
        }

        return trgCreature;
    }

    /// <summary>
    /// Delegates to the scene control, choosing the ally or enemy search by this creature's
    /// original side and passing bFindMust through.
    /// </summary>
    protected CreatureBasic FindFrontBackMyTeam(bool isFront, bool bFindMust = false)
    {
        CreatureBasic trgCreature = null;
        if (creatureBasic.isOriginAliance())
            trgCreature = BattleDataManager.Instance.getSceneControl().FindFrontBackAliance(isFront, true, bFindMust, true);
        else
            trgCreature = BattleDataManager.Instance.getSceneControl().FindFrontBackEnemy(isFront, true, bFindMust);        

        return trgCreature;
    }

    /// <summary>
    /// A provoking creature replaces the front/back search entirely.
    /// </summary>
    protected CreatureBasic FindFrontBackOtherTeam(bool isFront = true)
    {
        CreatureBasic trgCreature = null;
        //도발체크 - 도발이면 무조건 the One임.
        trgCreature = BattleDataManager.Instance.getProvokeTargetCreature(creatureBasic);
        if (trgCreature == null)
        {
            if (creatureBasic.isOriginAliance())
                trgCreature = BattleDataManager.Instance.getSceneControl().FindFrontBackEnemy(isFront, true, false);
            else
                trgCreature = BattleDataManager.Instance.getSceneControl().FindFrontBackAliance(isFront, true, false, true);
        }
        return trgCreature;
    }

    /// <summary>
    /// Reads a count from the ability's statusInfoJson: the action selects the section and
    /// etcInfoNo the key, so Action2 with etcInfoNo 1 reads ["action2"]["etc1_count"]. Actions
    /// without a section return 0.
    /// </summary>
    protected int GetEtcTargetCount(BattleInfos.EnumAction action, int etcInfoNo = 1)
    {
        string targetActStr = string.Empty;
        switch(action)
        {
            case BattleInfos.EnumAction.Action1:
                targetActStr = "action1";
                break;

            case BattleInfos.EnumAction.Action2:
                targetActStr = "action2";
                break;

            case BattleInfos.EnumAction.Action3:
                targetActStr = "action3";
                break;

            case BattleInfos.EnumAction.Action4:
                targetActStr = "action4";
                break;

            case BattleInfos.EnumAction.ToSkill_1:
                targetActStr = "skill";
                break;
            case BattleInfos.EnumAction.toTouch:
                targetActStr = "attack";
                break;
        }

        if (string.IsNullOrEmpty(targetActStr) == false)
        {
            return creatureBasic.ability.mAbility.statusInfoJson[targetActStr]["etc" + etcInfoNo + "_count"].AsInt;
        }

        return 0;
    }

    /// <summary>
    /// Makes a thrown object bob up and down. After an optional delay it aims for a height
    /// moveHeightByPos away from its current local y, caps vertical speed at a random value, and
    /// pushes with negative gravity while rising and positive gravity while falling. Within 100
    /// units of that height it starts a new wave in the opposite direction and ends; it also ends
    /// when the object is deactivated.
    /// </summary>
    protected IEnumerator Throw_Wave(ThrowObject throwObj, float moveHeightByPos, float delay)
    {
        if(delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        var toPos = throwObj.cachedTransform.localPosition;
        toPos.y += moveHeightByPos;
        var body2d = throwObj.body;
        // Random.Range with int arguments excludes the upper bound, so this gives 1 to 9, scaled
        // to 0.1 to 0.9.
        float randVelo = UnityEngine.Random.Range(1, 10) * 0.1f;
        while (true)
        {
            if(throwObj.cachedGameObject.activeSelf)
            {
                var vecInfo = body2d.velocity;
                if (vecInfo.y >= randVelo)
                {
                    vecInfo.y = randVelo;
                    body2d.velocity = vecInfo;
                }
                else
                {
                    if (vecInfo.y <= randVelo * -1)
                    {
                        vecInfo.y = randVelo * -1;
                        body2d.velocity = vecInfo;
                    }
                }

                Vector3 destPos = new Vector3(throwObj.cachedTransform.localPosition.x, toPos.y, 0);
                var infoDist = Vector3.Distance(destPos, new Vector3(throwObj.cachedTransform.localPosition.x, throwObj.cachedTransform.localPosition.y, 0));
                if (infoDist < 100)
                {
                    StartCoroutine(Throw_Wave(throwObj, moveHeightByPos * -1, 0f));
                    break;
                }
                else
                {
                    if (moveHeightByPos > 0)
                    {
                        body2d.gravityScale = -0.5f;
                    }
                    else
                    {
                        body2d.gravityScale = 0.5f;
                    }
                }
            }
            else
            {
                break;
            }
            yield return null;
        }
    }


    /// <summary>
    /// Single entry point for data-driven targeting. self and all add to skillRangeTargetList and
    /// return it; allience and enemy choose the side, then TargetData picks the search. Some
    /// branches return new lists and others return skillRangeTargetList.
    /// </summary>
    public List<DistanceCreature> getTargets(TargetType _type, int count = 0, int boundRange = 0, bool isCheckActionSkill = true)
    {
        SkillTargetSearchInit();
        bool isAllience = false;
        switch (_type.FirstOptions)
        {
            case TargetType.FirstOption.self:
                DistanceCreature data = new DistanceCreature();
                data.distance = 0;
                data.targetCreature = this.creatureBasic;
                skillRangeTargetList.Add(data);
                return skillRangeTargetList;
            case TargetType.FirstOption.all:
                // The false final argument stops getTeamList from clearing skillRangeTargetList
                // and makes it build new lists, which are then appended with allies before
                // enemies.
                List<DistanceCreature> allienceList = getTeamList(true, 0, true, false);
                List<DistanceCreature> enemyList = getTeamList(false, 0, true, false);
                skillRangeTargetList.AddRange(allienceList);
                skillRangeTargetList.AddRange(enemyList);
                return skillRangeTargetList;
            case TargetType.FirstOption.allience:
                isAllience = true;
                break;
            case TargetType.FirstOption.enemy:
                isAllience = false;
                break;
        }
        switch (_type.TargetData)
        {
            case TargetType.Option.random:
                // getRandomTeam returns an empty list when count is 0.
                return this.getRandomTeam(isAllience, count);
            case TargetType.Option.low_hp:
                return this.getTeamAlgolithm(new RecerseDisc_Hp(), isAllience, count);
            case TargetType.Option.high_hp:
                return this.getTeamAlgolithm(new RecerseAsc_Hp(), isAllience, count);
            case TargetType.Option.range:
                skillRangeTargetList = getOtherTeamNearOrderListInTargets(count, _type.Range);
                break;
            case TargetType.Option.all:
                return getTeamList(isAllience, count);
            case TargetType.Option.specialcharacter:
                return getTeamList(isAllience).FindAll(
                delegate (DistanceCreature target)
                {
                    return _type.CheckSpecialChar(target.targetCreature.ability.mInfo.CharNo);
                });
            case TargetType.Option.far:
                // For allies, far uses getTeamList, which already sorts farthest first.
                if (isAllience)
                {
                    return getTeamList(isAllience, count);
                }
                return getOtherTeamFarOrderListInTargets(count, _type.Range, true);
            case TargetType.Option.near:
                if (isAllience)
                {
                    // getTeamList is farthest first, so reversing it gives nearest first before
                    // trimming to count.
                    List<DistanceCreature> nearList = getTeamList(isAllience);
                    nearList.Reverse();
                    if (count > 0 && nearList.Count > count)
                        nearList.RemoveRange(count, nearList.Count - count);
                    return nearList;
                }
                skillRangeTargetList = getOtherTeamNearOrderListInTargets(count, _type.Range, true);
                break;
        }


        return skillRangeTargetList;
    }

    /// <summary>
    /// Shuffles a copy of the chosen roster by random keys and wraps up to cnt entries, leaving
    /// distance unset. A cnt of 0 gives an empty list, and a new System.Random is created on every
    /// call.
    /// </summary>
    private List<DistanceCreature> getRandomTeam(bool isMyTeam, int cnt)
    {
        List<CreatureBasic> tempList = new List<CreatureBasic>();
        if (isMyTeam)
        {
            tempList.AddRange(myTeamCreature);
        }
        else
        {
            tempList.AddRange(otherTeamCreature);
        }

        System.Random rnd = new System.Random();
        tempList = tempList.OrderBy(x => rnd.Next()).ToList();

        List<DistanceCreature> dList = new List<DistanceCreature>();
        for (int i = 0; i < tempList.Count && i < cnt; i++)
        {
            var raw = new DistanceCreature();
            raw.targetCreature = tempList[i];
            dList.Add(raw);
        }
        return dList;
    }

    /// <summary>
    /// Like getOtherTeamNearOrderList, but with isCheckActionSkill only boundRange decides reach: 0
    /// admits every enemy, and otherwise the distance must be at most boundRange. The same radius
    /// then clusters the result around the nearest target.
    /// </summary>
    protected List<DistanceCreature> getOtherTeamNearOrderListInTargets(int count = 0, int boundRange = 0, bool isCheckActionSkill = true)
    {
        SkillTargetSearchInit();

        List<DistanceCreature> rstList = skillRangeTargetList;
        Vector3 targetPos = creatureBasic.creatureTransform.localPosition;

        for (int i = 0; i < otherTeamCreature.Count; i++)
        {
            CreatureBasic rstRtcObj = otherTeamCreature[i];

            int distanceInfo = IsTargetInsideRange(targetPos, rstRtcObj);
            bool isSetCreature = false;


            if (isCheckActionSkill)
            {
                if (boundRange == 0 || boundRange >= distanceInfo)
                {
                    isSetCreature = true;
                }
            }
            else
            {
                isSetCreature = true;
            }

            if (isSetCreature)
            {
                DistanceCreature addTarget = new DistanceCreature();
                addTarget.targetCreature = rstRtcObj;
                addTarget.distance = distanceInfo;

                rstList.Add(addTarget);
            }
        }


        if (rstList.Count > 1)
        {
            rstList.Sort(new RecerseDisc_Distance());
        }

        if (count > 0)
        {
            while (true)
            {
                if (rstList.Count > count)
                {
                    rstList.RemoveAt(rstList.Count - 1);
                }
                else
                {
                    break;
                }
            }
        }

        if (boundRange > 0 && rstList.Count > 0)
        {
            DistanceCreature inDistance = rstList[0];
            Vector3 attackerPos = BattleDataManager.Instance.getCreaturePivotPos(inDistance.targetCreature);

            int preCount = rstList.Count;
            for (int i = 1; i < preCount; ++i)
            {
                DistanceCreature rstRtcObj = rstList[i];
                int distanceInfo = IsTargetInsideRange(attackerPos, rstRtcObj.targetCreature);
                if (distanceInfo > boundRange)
                {
                    rstList.Remove(rstRtcObj);
                    //인핸스드 포문 인덱스 체크 
                    preCount--;
                    --i;
                }
            }


        }

        if (creatureBasic.actionDector.actionDistance.SkillMaxRange > 0)
        {
            return rstList;
        }
        else
        {
            return CheckResultSearchInfo(rstList);
        }
    }

    /// <summary>
    /// Far counterpart: an enemy qualifies when it is strictly closer than boundRange or when
    /// boundRange is 0. The list is sorted farthest first, clustered around the farthest target,
    /// and always passed through the provoke filter.
    /// </summary>
    protected List<DistanceCreature> getOtherTeamFarOrderListInTargets(int count = 0, int boundRange = 0, bool isCheckActionSkill = true)
    {
        SkillTargetSearchInit();

        List<DistanceCreature> rstList = skillRangeTargetList;
        Vector3 targetPos = creatureBasic.creatureTransform.localPosition;

        for (int i = 0; i < otherTeamCreature.Count; i++)
        {
            CreatureBasic rstRtcObj = otherTeamCreature[i];

            int distanceInfo = IsTargetInsideRange(targetPos, rstRtcObj);
            bool isSetCreature = false;


            if (isCheckActionSkill)
            {
                if (distanceInfo < boundRange || boundRange == 0)
                {
                    isSetCreature = true;
                }
            }
            else
            {
                isSetCreature = true;
            }

            if (isSetCreature)
            {
                DistanceCreature addTarget = new DistanceCreature();
                addTarget.targetCreature = rstRtcObj;
                addTarget.distance = distanceInfo;

                rstList.Add(addTarget);
            }
        }


        if (rstList.Count > 1)
        {
            rstList.Sort(new SortDisc_Distance());
        }

        if (count > 0)
        {
            while (true)
            {
                if (rstList.Count > count)
                {
                    rstList.RemoveAt(rstList.Count - 1);
                }
                else
                {
                    break;
                }
            }
        }



        if (boundRange > 0 && rstList.Count > 0)
        {
            DistanceCreature inDistance = rstList[0];
            Vector3 attackerPos = BattleDataManager.Instance.getCreaturePivotPos(inDistance.targetCreature);

            int preCount = rstList.Count;
            for (int i = 1; i < preCount; ++i)
            {
                DistanceCreature rstRtcObj = rstList[i];
                int distanceInfo = IsTargetInsideRange(attackerPos, rstRtcObj.targetCreature);
                if (distanceInfo > boundRange)
                {
                    rstList.Remove(rstRtcObj);
                    //인핸스드 포문 인덱스 체크 
                    preCount--;
                    --i;
                }
            }


        }

        return CheckResultSearchInfo(rstList);
    }


    public virtual void AniEnd(Spine.AnimationState state, int trackIndex)
    { }
    #endregion
}
