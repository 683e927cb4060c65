/// <summary>
/// Throw를 발사할 때 생성하는 클래스
/// </summary>
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using static BattleInfos;
using LitJson;
using Spine.Unity;

//ThrowObject 상태값 변수들
//ThrowObject 상태값 Flag
//ThrowObject 기본 함수
//ThrowObject 기본 Flag 체크 함수
//ThrowObject 이펙트 디스플레이 함수
//ThrowObject Collider 컨트롤 함수
//ThrowObject Physic 컨트롤 함수
//ThrowObject 위치 컨트롤 함수

//ThrowObject AI 컨트롤 함수

/// <summary>
/// 투창, 투검, 마법책 스킬에서 사용하는 각종 Prefab 투사체들
/// </summary>
public class ThrowObject : PrefabBasic
{
    // Characters whose projectiles have their own effects, by creature number (CharNo). Their numbers
    // are not in this code base, so they sit below every real one (the tutorial fields creatures 4 and 5).
    enum SpecialCharacter { Inner_Rimette = -7, Inner_Cande, Inner_Levy, Inner_Lapice, Levy_Young, Inner_MinyolN, Age_Muulan }

    /// <summary>
    /// Shared by every ThrowObject instance. Each BasicAwake copies it into ThrowObjectNo and then
    /// increments it, so instances are numbered 0, 1, 2… in the order their Awake runs.
    /// </summary>
    private static int StaticThrowObjectNo;
    private int ThrowObjectNo;
    /// <summary>
    /// When throwInfos.isPhysicObj is set, this child object and its box act as the projectile's
    /// solid body. setThrowInfos sizes the box from the trigger collider and puts it on the
    /// MyThrowInfo or EnemyThrowInfo layer, depending on the attacker's side.
    /// </summary>
    public GameObject throwPhysicObj;
    public BoxCollider2D throwPhysicCol;
    /// <summary>
    /// Per-launch values reset by CommonValueInit in initThrow and released by DestroyInit in
    /// DestroyObj.
    /// </summary>
    public ThrowCreatureBasic thisThrowCreatureBasic;//던지는 투사체의 기본 값들
    public Transform thisTransform;
	/// <summary>
	/// Container for the projectile's particles. initThrow and throwParticleControl switch it on
	/// before the chosen particle is shown.
	/// </summary>
	public Common_Cached particleAreaCached;

    /// <summary>
    /// The particle that setDefaultParticle selects. finishThrow hides it again through
    /// targetParticle.
    /// </summary>
    public ParticleControl defaultParticleControl;//던져진 이후 적용되는 파티클 인식자

    //**컬리더 Type
    public CircleCollider2D circleCol;
    /// <summary>
    /// Only one of circleCol and boxCol is the hit trigger for a launch, chosen in setThrowInfos
    /// and recorded in boxKind. initThrow zeroes and disables both, so they detect nothing until
    /// setTriggerOn.
    /// </summary>
    public BoxCollider2D boxCol;

    /// <summary>
    /// If this is unassigned, setRigidBody fetches the Rigidbody2D from this GameObject the first
    /// time it runs.
    /// </summary>
    public Rigidbody2D body;
    public SkeletonAnimation skeletonAnimation;
    public Common_Action commonAction;
    /// <summary>
    /// Keeps the iterator started by setAutoTraceDirect so that finishThrow can stop that specific
    /// coroutine.
    /// </summary>
    IEnumerator autoTraceAngleRator;

    //**데미지 대상자(Attacker) 정보
    CreatureBasic AttackerCreature;

    public EtcOption buffDebuffInfos;//받은 스텟 변화 이펙트 정보 들
    /// <summary>
    /// Per-launch attack data. Its damageAbleCount caps hits, forceTargetList limits hit effects,
    /// and noteAction is passed to setTargetAttack.
    /// </summary>
    public AttackInfos attInfos;

    /// <summary>
    /// NONE after initThrow, then BOX or CIRCLE from setThrowInfos. setTriggerOn and setTriggerOff
    /// treat any value other than BOX as the circle.
    /// </summary>
    COLINDER_KIND boxKind;

    public NoteActionInfo throwAction;
    /// <summary>
    /// Local position from the previous frame. The angle code compares it with the current position
    /// to turn the projectile along its movement.
    /// </summary>
    public Vector3 prevPos;
    /// <summary>
    /// Creatures a HIT_SPEAR throw has already hit. setThrowInfos clears it at the start of each
    /// launch, so a spear hits each creature at most once per launch.
    /// </summary>
    private List<CreatureBasic> m_CreatureList_AlreadyColl = new List<CreatureBasic>();
    /// <summary>
    /// Hits counted this launch. TriggerDetected stops dealing hits once it reaches
    /// attInfos.damageAbleCount.
    /// </summary>
    public int damageAbleCount;

    /// <summary>
    /// When non-empty, TriggerDetected only counts creatures found in this list. It is allocated in
    /// BasicAwake because initThrow and DestroyObj clear it.
    /// </summary>
    public List<CreatureBasic> forceOnlyTarget;

    ParticleControl targetParticle;

    // 테스트용
    public bool isPassDamage;
    /// <summary>
    /// When set, the next finishThrow call that is not forced clears the flag and returns without
    /// ending the throw. This lets one Spine animation end pass without removing the projectile.
    /// </summary>
    public bool isPreventAniFinishTriger;
    /// <summary>
    /// BasicStart sets a 4.5 max distance with linear rolloff. finishThrow stops it and drops its
    /// clip.
    /// </summary>
    public AudioSource audioEffect;

    /// <summary>
    /// These four names are passed to the string-based StartCoroutine and StopCoroutine, which find
    /// coroutines by method name. They must match the coroutine methods exactly, or the stop and
    /// start calls in initThrow, setThrowInfos, finishThrow and setWaveDamageDurationRator will no
    /// longer find them.
    /// </summary>
    private static string strValue1 = "throwSpineAlphaOut";
    private static string strValue2 = "UpdateRator";
    private static string strValue3 = "delayForForce";
    private static string strValue4 = "waveDamageDurationRator";

    /// <summary>
    /// When set, UpdateRator pins the projectile to this creature's pivot each frame and skips its
    /// attacker-alive check. initThrow and DestroyObj reset it to null.
    /// </summary>
    CreatureBasic traceCreature;
    public int effectWaveCount;
    /// <summary>
    /// The scene's ground, left and right remover colliders, fetched in BasicStart. A contact with
    /// any of them ends the throw through finishThrow(true, false).
    /// </summary>
    Remover checkRemover;
    public int throwDoneCount;
    /// <summary>
    /// Per-launch configuration. initThrow replaces it with a fresh instance, and setThrowInfos
    /// then swaps in the caller's one.
    /// </summary>
    public ThrowInfos throwInfos = new ThrowInfos();

    /// <summary>
    /// The bone and skeleton transform that FollowTargetPivot and ExcuteAct use to place the
    /// projectile on the caster's bone.
    /// </summary>
    Bone targetPivot;
    Transform parentSkeleton;

    /// <summary>
    /// Handle to the running FollowTargetPivot, so a new follow or ExcuteAct can stop it. At most
    /// one follower runs at a time.
    /// </summary>
    Coroutine followCorutine;

    /// <summary>
    /// Makes sure the Spine Event, Start and End handlers are added only once per instance. Without
    /// it, reusing the instance would stack duplicate AniEvent and AniEnd calls.
    /// </summary>
    bool bInitOnce;

    public enum COLINDER_KIND
    {
        NONE,
        BOX,
        CIRCLE,
    }

    public enum THROW_EFFECT_KIND
    {
        NONE,
        THROW,
        EFFECT,
    }

    /// <summary>
    /// How TriggerDetected treats a hit. HIT_GROUND_STAND ends on its first creature hit and is not
    /// ended by the ground. HIT_ONE ends once the hit cap is reached. HIT_APEAR keeps flying after
    /// hits. STAND_TRIGER is never ended by hits or ground there. HIT_SPEAR damages each creature
    /// once. HIT_EXPLOSION damages everything in ThrowExRadious and ends.
    /// </summary>
    public enum THROW_KIND
    {
        NONE,
        HIT_ONE,
        HIT_APEAR,
        HIT_EXPLOSION,
        HIT_GROUND_STAND,
        STAND_TRIGER,
        HIT_SPEAR,
    }

    public enum ENUM_POINT_TO_MOVE_EASE
    {
        Linear,
        EaseIn,
        EaseOut,
    }

    public enum ENUM_POINT_TO_MOVE_BOUNCE
    {
        NONE,
        LEFT,
        RIGHT,
        UP,
        DOWN,
    }

    /// <summary>
    /// Replaces any earlier follower with a new one for the given bone, so the projectile rides the
    /// caster's bone until ExcuteAct releases it.
    /// </summary>
    public void StartFollowTargetPivot(Bone _targetPivot, Transform _parentSk, CharacterAction_Default cd)
    {
        parentSkeleton = _parentSk;
        targetPivot = _targetPivot;
        
        if (followCorutine != null)
        {
            StopCoroutine(followCorutine);
        }
        followCorutine = StartCoroutine(FollowTargetPivot(cd));
    }

    /// <summary>
    /// The caster's animation name is captured once at the start. Each frame the projectile is
    /// snapped to the bone's world position. As soon as the caster, its skeleton or its animation
    /// changes, the projectile is switched off through SetFinishActive, which skips finishThrow's
    /// gates, audio stop and fade.
    /// </summary>
    IEnumerator FollowTargetPivot(CharacterAction_Default cd)
    {
        string startAni = cd.GetCreatureBasic.skeletonAnimation.AnimationName;

        while (true)
        {
            if(cd == null || cd.GetCreatureBasic == null || cd.GetCreatureBasic.skeletonAnimation == null || startAni != cd.GetCreatureBasic.skeletonAnimation.AnimationName)
            {
                SetFinishActive();
                break;
            }

            cachedTransform.position = targetPivot.GetWorldPosition(parentSkeleton);
            yield return null;
        }

    }

    /// <summary>
    /// One last snap to the bone, then the follower stops, so the throw starts from where the bone
    /// is at release instead of trailing it.
    /// </summary>
    public void ExcuteAct()
    {
        if (targetPivot != null && parentSkeleton != null)
            cachedTransform.position = targetPivot.GetWorldPosition(parentSkeleton);
        if (followCorutine != null)
            StopCoroutine(followCorutine);
    }
    
    #region ** IUnitControl 구현
    /// <summary>
    /// Runs once per instance. It creates forceOnlyTarget before any initThrow clears it and takes
    /// the next shared sequence number.
    /// </summary>
    protected override void BasicAwake()
    {
        base.BasicAwake();
        forceOnlyTarget = new List<CreatureBasic>();
        ThrowObjectNo = StaticThrowObjectNo;
        StaticThrowObjectNo++;

    }

    protected override void BasicStart()
    {
        base.BasicStart();
        // Looked up once here. TriggerDetected compares contacts against these colliders.
        checkRemover = SingleInstance<BattleDataManager>.Instance.getSceneControl().remover;

		float minMax = 4.5f;
		audioEffect.maxDistance = minMax;
		audioEffect.rolloffMode = AudioRolloffMode.Linear;
    }
    #endregion

    #region ** ThrowObject 상태값 Flag 설정 함수
    /// <summary>
    /// Entry point for each launch. It does nothing on an inactive object. Otherwise it resets
    /// everything through initThrow, then stores the caller's data, sizes the hit trigger, sets up
    /// the optional solid body, shows the particle and restarts the per-frame coroutines. Assigning
    /// throwInfos has to follow initThrow, because initThrow overwrites it with a fresh ThrowInfos.
    /// </summary>
    public void setThrowInfos(
        CreatureBasic basic,
        NoteActionInfo actionKind,
        EtcOption buffDebuffInfos,
        AttackInfos attInfos,
        ThrowInfos infos)
    {
        if (cachedGameObject.activeSelf == false)
        {
            return;
        }
        // Clearing here, before any trigger can fire, is what limits a HIT_SPEAR to one hit per
        // creature per launch.
        m_CreatureList_AlreadyColl.Clear();
        
        initThrow(attInfos.attackerCreature.ability.mInfo.CharNo);

        throwInfos = infos;
        AttackerCreature = basic;
        throwAction = actionKind;
        this.attInfos = attInfos;
        this.buffDebuffInfos = buffDebuffInfos; 

        // A non-zero circle size selects the circle trigger. Otherwise the box values are used,
        // even if they are zero.
        if(throwInfos.ThrowSizeCircle != 0)
        {
            circleCol.radius = throwInfos.ThrowSizeCircle;
            boxKind = COLINDER_KIND.CIRCLE;
        }
        else
        {
            boxCol.offset = new Vector2(throwInfos.ThrowCenterX, throwInfos.ThrowCenterY);
            boxCol.size = new Vector2(throwInfos.ThrowSizeX, throwInfos.ThrowSizeY);
            boxKind = COLINDER_KIND.BOX;
        }

        if(throwInfos.isPhysicObj == true)
        {
            // The solid box copies the trigger's shape. For a circle it becomes a square whose
            // side is the diameter, so radius 20 gives a 40 by 40 box.
            throwPhysicObj.SetActive(true);
            throwPhysicCol.enabled = true;
            throwPhysicCol.offset = boxCol.offset;
            throwPhysicCol.size = boxCol.size;
            if (boxKind == COLINDER_KIND.CIRCLE)
            {
                throwPhysicCol.offset = circleCol.offset;
                throwPhysicCol.size = Vector2.one * (circleCol.radius * 2f);
            }

            // Keeps allied and enemy physic throws on separate layers.
            if (AttackerCreature.isOriginAliance() == true)
                throwPhysicObj.layer = (int)CreatureBasic.CreatureLayerName.MyThrowInfo;
            else
                throwPhysicObj.layer = (int)CreatureBasic.CreatureLayerName.EnemyThrowInfo;

			// Runs after the copy above, so the trigger ends up 20% larger than the solid body.
			// For example, box 100 by 50 becomes 120 by 60, and radius 20 becomes 24. Both
			// colliders are scaled whichever one is in use.
			Vector2 targetSize = boxCol.size;
			boxCol.size = targetSize * 1.2f; 
			float targetRadius = circleCol.radius;
			circleCol.radius = targetRadius * 1.2f;

            body.fixedAngle = throwInfos.isPhysicFixAngle;
        }
        else
        {
            // A throw that is not physical turns off the solid body, so it only interacts through
            // its trigger.
            throwPhysicObj.SetActive(false);
            throwPhysicCol.enabled = false;
        }

		throwParticleControl(
            attCreature: AttackerCreature, 
            actionInfo: throwAction.action);

        // Stopping first keeps a single UpdateRator and UpdateAngleRator per instance. The angle
        // updater only runs when isArrowAngle is set.
        StopCoroutine(strValue2);
        StopCoroutine("UpdateAngleRator");
        if (cachedGameObject.activeSelf == true)
        {
            StartCoroutine(strValue2);
            if (throwInfos.isArrowAngle == true)
                StartCoroutine("UpdateAngleRator");
        }
    }

    // 시작할 때 파티클 이 변하는 내용은 일단 남겨두겠음
    public ParticleControl throwParticleControl(
        CreatureBasic attCreature,
        BattleInfos.EnumAction actionInfo)
    {
        // Returns null with no attacker or for NoneAction. Inner_Cande, and Inner_Rimette's
        // ToSkill_1, skip setDefaultParticle, so targetParticle keeps its earlier value.
        if(attCreature == null || actionInfo == BattleInfos.EnumAction.NoneAction)
            return null;

        int orderForce = SingleInstance<BattleDataManager>.Instance.OrderThrowParticle;

        int charNo = attCreature.ability.mInfo.CharNo;

        switch (charNo)
        {
            case (int)SpecialCharacter.Inner_Rimette: //리메뜨: 본체(中)
                if (actionInfo != BattleInfos.EnumAction.ToSkill_1)
                {
                    targetParticle = setDefaultParticle();
                }
                break;
            case (int)SpecialCharacter.Inner_Cande:
                break;
            default:
                targetParticle = setDefaultParticle();
                break;
        }

        // The particle area is switched on before the particle itself, because a child under an
        // inactive parent stays hidden.
        if(targetParticle != null)
        {
            particleAreaCached.cachedGameObject.SetActive(true);
            targetParticle.cachedGameObject.SetActive(true);
        }



        return targetParticle;
    }

    /// <summary>
    /// Picks defaultParticleControl and sorts it at BattleDataManager's throw-particle order in
    /// front of NGUI.
    /// </summary>
    private ParticleControl setDefaultParticle()
    {
        targetParticle = defaultParticleControl;

		int orderForce = SingleInstance<BattleDataManager>.Instance.OrderThrowParticle;
        targetParticle.SetSortingOrder(orderForce, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

        return targetParticle;
    }
    #endregion


    #region ** ThrowObject Spine 이벤트 함수
    /// <summary>
    /// Handles Spine events from the projectile's animation. Any event whose text contains "sound"
    /// is played by SoundManager through audioEffect, keyed by the attacker's CharNo and the full
    /// event text. "time_pause_finish" ends the attacker's skill time pause. Every other event goes
    /// to the attacker's action detector together with this throw. All events are ignored once
    /// there is no attacker.
    /// </summary>
    void AniEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (AttackerCreature == null)
            return;

        string strEvent = e.ToString();
        if (strEvent.Contains("sound"))
        {
            string[] result = strEvent.Split('/');
            AudioSource auSrc = audioEffect;
            if (auSrc != null)
                SingleInstance<SoundManager>.Instance.playSoundEvent(AttackerCreature.ability.mInfo.CharNo, strEvent, auSrc);
        }
        else
        {
            switch (strEvent)
            {
                case "time_pause_finish":
                    AttackerCreature.actionDector.SkillTimePauseOff();
                    break;
                
                default:
                    AutoActionDetecter cd = AttackerCreature.actionDector;
                    cd.SendThrowEventInfo(strEvent, this);
                    break;
            }
        }
    }

    void AniStart(Spine.AnimationState state, int trackIndex)
    {
    }

    /// <summary>
    /// Any animation end on any track calls finishThrow with its defaults, which are not forced.
    /// isPreventAniFinishTriger can therefore swallow one such end.
    /// </summary>
    void AniEnd(Spine.AnimationState state, int trackIndex)
    {
        finishThrow();
    }
    #endregion

    #region ** ThrowObject 기본 함수

    /// <summary>
    /// Puts a reused instance back to its launch state. It stops four named coroutines, zeroes
    /// counters and targets, and restores the Spine speed, colour and scale. It disables and zeroes
    /// both colliders, resets the local transform, tilts the skeleton 15° on X in 3D mode, and
    /// resets the body with zero gravity. The attackerNo argument is not read.
    /// </summary>
    void initThrow(int attackerNo = 0)
    {
        StopCoroutine(strValue1);
        StopCoroutine(strValue2);
        StopCoroutine(strValue3);
        StopCoroutine(strValue4);

        thisThrowCreatureBasic.CommonValueInit();
        throwDoneCount = 0;
        traceCreature = null;

        damageAbleCount = 0;
        effectWaveCount = 0;
        forceOnlyTarget.Clear();

        isPreventAniFinishTriger = false;
        isPassDamage = false;

        skeletonAnimation.enabled = true;
        skeletonAnimation.IgnoreTimeScale = false;
        skeletonAnimation.timeScaleRate = 1f;
        skeletonAnimation.SpineColor = Color.white;
        skeletonAnimation.cachedTransform.localScale = Vector3.one;

        // Sorting order, time scale and handler subscription are done only the first time a Spine
        // state exists, guarded by bInitOnce.
        if (skeletonAnimation.state != null && bInitOnce == false)
        {
            skeletonAnimation.state.TimeScale = 1.0f;
            
            // 투창은 이상하게 Ngui로 앞에 출력되버림
            skeletonAnimation.cachedRenderer.sortingOrder = SingleInstance<BattleDataManager>.Instance.OrderThrow;
            skeletonAnimation.state.events.Clear(true);
            skeletonAnimation.state.Event += AniEvent;
            skeletonAnimation.state.Start += AniStart;
            skeletonAnimation.state.End += AniEnd;

            bInitOnce = true;
        }

		particleAreaCached.cachedGameObject.SetActive(true);
        throwInfos = new ThrowInfos();
        // Colliders stay disabled and zero-sized until setThrowInfos sizes them and setTriggerOn
        // enables one, so a reset projectile cannot hit anything.
        boxCol.enabled = false;
        boxCol.size = new Vector2(0f, 0f);
        boxCol.offset = new Vector2(0f, 0f);
        circleCol.enabled = false;
        circleCol.radius = 0f;
        circleCol.offset = new Vector2(0f, 0f);
        boxKind = COLINDER_KIND.NONE;
        thisTransform.localScale = Vector3.one;
        thisTransform.localPosition = Vector3.zero;
        thisTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);

        if(CreatureBasic.Is3DConverting) 
        {
            skeletonAnimation.cachedTransform.localRotation = Quaternion.Euler(15, 0, 0); 
        }

        setRigidBody();

        // localPosition was just set to zero, so the angle code starts from the origin.
        prevPos = thisTransform.localPosition;
    }

    /// <summary>
    /// Ends the throw, subject to two gates. When called with isPreventDetectPass false, as
    /// TriggerDetected does for remover walls, a throw with isPreventDetectRemove survives. A call
    /// that is not forced while isPreventAniFinishTriger is set only clears the flag. Past the
    /// gates it stops sound, the trace coroutine and the particle, then either switches off at once
    /// or fades over finishAlphaDuration.
    /// </summary>
    public void finishThrow(bool isForceRemove = false, bool isPreventDetectPass = true)
    {
        if(!isPreventDetectPass && throwInfos.isPreventDetectRemove)
            return;
        if(isForceRemove == false && isPreventAniFinishTriger)
        {
            isPreventAniFinishTriger = false;
            return;
        }

        if(audioEffect.clip != null)
        {
            audioEffect.Stop();
            audioEffect.clip = null;
        }
        
        if(autoTraceAngleRator != null)
            StopCoroutine(autoTraceAngleRator);
        isPreventAniFinishTriger = false;
        
        if(targetParticle != null)
            targetParticle.cachedGameObject.SetActive(false);

        // Zero or negative fade time switches the object off immediately. For example, 0.3 fades
        // the skeleton over 0.3 seconds first.
        if (throwInfos.finishAlphaDuration <= 0)
        {
            SetFinishActive();
        }
        else
        {
            if (cachedGameObject.activeSelf == true)
            {
                StopCoroutine(strValue1);
                if (cachedGameObject.activeSelf == true)
                    StartCoroutine(strValue1, throwInfos.finishAlphaDuration);
            }
        }
    }

    /// <summary>
    /// Fades only the alpha, from the current Spine colour to zero. It uses unscaled time, so it
    /// completes even when game time is slowed or paused. With a duration of 0.5, alpha is at half
    /// after 0.25 s. The last step clamps to exactly zero before SetFinishActive.
    /// </summary>
    IEnumerator throwSpineAlphaOut(float duration)
    {
        Color startColor = skeletonAnimation.SpineColor;
        Color endColor = startColor;
        endColor.a = 0f;

        float lerpTime = duration;
        float currentLerpTime = 0f;

        while(true)
        {
            bool isFinish = false;
            currentLerpTime += Time.unscaledDeltaTime;

            if(currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }
            float perc = currentLerpTime / lerpTime;

            skeletonAnimation.SpineColor= Color.Lerp(startColor, endColor, perc);

            if(isFinish)
                break;
            yield return null;
        }

        SetFinishActive();
    }

    /// <summary>
    /// Stops every coroutine on this behaviour, including any fade or follow that called it, then
    /// deactivates the object. From then on setThrowInfos and the other starters that check
    /// activeSelf do nothing until it is reactivated.
    /// </summary>
    private void SetFinishActive()
    {
        StopAllCoroutines();
        cachedGameObject.SetActive(false);
        IsActving = false;
    }

    /// <summary>
    /// Rotates around Z by the angle of the vector from the current position back to the previous
    /// one. A frame where either the X or the Y change is zero leaves the rotation as it was.
    /// </summary>
    void arrowAngle()
    {
        Vector3 pos = thisTransform.localPosition;

        float compareX = prevPos.x - pos.x;
        float compareY = prevPos.y - pos.y;

        compareX = prevPos.x - pos.x;
        prevPos.y = prevPos.y - pos.y;
        if (compareY == 0 || compareX == 0)
            return;

        float angle = Mathf.Atan2(compareY, compareX) * Mathf.Rad2Deg;
        thisTransform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        prevPos = thisTransform.localPosition;
    }

    /// <summary>
    /// Runs every frame for the whole launch. During ToSkill_1 the projectile draws one sorting
    /// order above its attacker. A traced creature pins its position. With no traced creature, the
    /// throw is force-finished as soon as the attacker is gone or dead.
    /// </summary>
    IEnumerator UpdateRator()
    {
        while(true)
        {
            if (attInfos.noteAction.action == BattleInfos.EnumAction.ToSkill_1)
            {
                if (AttackerCreature != null)
                    skeletonAnimation.cachedRenderer.sortingOrder = AttackerCreature.skeletonAnimation.cachedRenderer.sortingOrder + 1;
            }

            if (traceCreature != null)
            {
                thisTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(traceCreature);
            }
            else if (AttackerCreature == null || AttackerCreature.cachedGameObject == null || AttackerCreature.IsDead == true)
            {
                finishThrow(true);
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Points the projectile back along its last frame's motion. Moving right by (10, 0) gives
    /// atan2(0, -10) = 180°. A frame without movement gives atan2(0, 0) = 0°, which resets the
    /// rotation.
    /// </summary>
    IEnumerator UpdateAngleRator()
    {
        thisTransform.rotation = getAngle(prevPos, thisTransform.localPosition);
        prevPos = thisTransform.localPosition;

        while (true)
        {
            Quaternion rot = getAngle(prevPos, thisTransform.localPosition);
            thisTransform.rotation = rot;
            prevPos = thisTransform.localPosition;
            yield return null;
        }
    }
    #endregion

    #region ** ThrowObject 충돌처리 함수
    /// <summary>
    /// Contacts on an inactive object are ignored, so a projectile finished earlier this frame
    /// deals no hits.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if(cachedGameObject.activeSelf == true)
        {
			TriggerDetected(col);
        }
    }

    /// <summary>
    /// Used only by physical throws. The collider is looked up in three registries: other throws,
    /// creature attack colliders and creature skeletons. Each registry checks independently, so one
    /// collider can produce several reports. The attacker itself is skipped for creatures. The
    /// friendly flag is true only when both sides are on the original alliance, so two enemy-side
    /// objects report false.
    /// </summary>
    void CheckPhysicObjectInfo(Collider2D col)
    {
        ThrowObject otherThrow = null;
        if (SingleInstance<PrefabManager>.Instance.ThrowColDic.TryGetValue(col, out otherThrow) == true)
        {
            bool isOtherFriendly = false;
            if(otherThrow.AttackerCreature.isOriginAliance() && AttackerCreature.isOriginAliance())
                isOtherFriendly = true;
            
            AttackerCreature.actionDector.ThrowPhysicTrigger2D_Throw(isOtherFriendly , otherThrow, this);
        }

        CreatureBasic otherAtt = null;
        if (SingleInstance<BattleDataManager>.Instance.colCreatureAttDic.TryGetValue(col, out otherAtt) == true)
        {
            if (otherAtt != AttackerCreature)
            {
                bool isOtherFriendly = false;
                if (otherAtt.isOriginAliance() && AttackerCreature.isOriginAliance())
                    isOtherFriendly = true;

                AttackerCreature.actionDector.ThrowPhysicTrigger2D_AttObj(isOtherFriendly, otherAtt, this);
            }
        }
        
        CreatureBasic otherCreature = null;
        if (SingleInstance<BattleDataManager>.Instance.colCreatureSkeletonDic.TryGetValue(col, out otherCreature) == true)
        {
            if (otherCreature != AttackerCreature)
            {
                bool isOtherFriendly = false;
                if (otherCreature.isOriginAliance() && AttackerCreature.isOriginAliance())
                    isOtherFriendly = true;

                AttackerCreature.actionDector.ThrowPhysicTrigger2D_Creature(isOtherFriendly ,otherCreature, this);
            }
        }
    }

    /// <summary>
    /// Restarts the lifetime timer, so the latest call sets the remaining life. The default is 1
    /// second.
    /// </summary>
    public void CheckTimeFin(float defaultValue = 1f)
    {
        StopCoroutine("CheckFinishTime");
        StartCoroutine("CheckFinishTime", defaultValue);
    }

    /// <summary>
    /// Counts scaled time, so it pauses with the game, unlike the fade. When the time is up it
    /// force-finishes the throw.
    /// </summary>
    IEnumerator CheckFinishTime(float defaultValue)
    {
        float accTime = 0f;
        while(true)
        {
            accTime += Time.deltaTime;
            if (accTime >= defaultValue)
            {
                finishThrow(true, true);
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Core hit logic. A physical throw first reports the contact. Only colliders registered as
    /// creature skeletons go on to damage or ground handling, and remover walls end the throw. Hits
    /// count only against the opposing side and only up to attInfos.damageAbleCount. What happens
    /// next depends on throwInfos.throwKind.
    /// </summary>
    void TriggerDetected(Collider2D col)
    {
        CreatureBasic colCreature = null;
        if (throwInfos.isPhysicObj == true)
        {
            CheckPhysicObjectInfo(col);
        }

        if (SingleInstance<BattleDataManager>.Instance.colCreatureSkeletonDic.TryGetValue(col, out colCreature) == true)
        {
            bool isDetected = false;

            // A provoking creature for the attacker replaces the forced-target list in place. The
            // change persists for the rest of the launch, and only listed creatures are detected.
            if (forceOnlyTarget.Count != 0)
            {
                CreatureBasic provokeTarget = SingleInstance<BattleDataManager>.Instance.getProvokeTargetCreature(AttackerCreature);
                
                if(provokeTarget != null)
                {
                    forceOnlyTarget.Clear();
                    forceOnlyTarget.Add(provokeTarget);
                }

                if(forceOnlyTarget.Find((target) => target == colCreature) != null)
                    isDetected = true;
            }
            else
            {
                isDetected = true;
            }

            bool isRunner = false;
            bool isGround = false;

            // Tag_Ground counts as ground unless isDontGroundTrigerAble is set. Ground lets the
            // throw end even when no creature is eligible.
            if (col.CompareTag("Tag_Ground") && throwInfos.isDontGroundTrigerAble == false)
                isGround = true;
            
            if (isGround == true || (isDetected == true && AttackerCreature != colCreature))
            {
                bool isMonsterAttacker = false;
                bool isEndThrow = false;

                // isRunner means the creature is on the opposite side from the attacker.
                // isMonsterAttacker only picks which layer an explosion searches.
                if (AttackerCreature.isOriginAliance() == true)
                {
                    if (colCreature != null && colCreature.isOriginAliance() == false)
                        isRunner = true;
                }
                else
                {
                    isMonsterAttacker = true;
                    if (colCreature != null && colCreature.isOriginAliance() == true)
                        isRunner = true;
                }

                // With a cap of 3, contacts 1 to 3 hit and later ones are ignored. A cap of 0
                // allows no hits. The counter also goes up for a HIT_SPEAR contact with a creature
                // it already hit, which deals no damage.
                if (isRunner && damageAbleCount < attInfos.damageAbleCount)
                {
                    damageAbleCount++;
                    
                    switch (throwInfos.throwKind)
                    {
                        case THROW_KIND.HIT_GROUND_STAND:
                            isEndThrow = true;
                            attackTarget(colCreature);
                            break;

                        case THROW_KIND.HIT_ONE:
                            attackTarget(colCreature);
                            if(damageAbleCount >= attInfos.damageAbleCount)
                                isEndThrow = true;
							break;

                        case THROW_KIND.HIT_APEAR:
                            attackTarget(colCreature);
                            break;

                        case THROW_KIND.STAND_TRIGER:
                            attackTarget(colCreature);
                            break;

                        case THROW_KIND.HIT_SPEAR:
                            if (CheckCreatureAlreadyCollision(colCreature) == false)
                                attackTarget(colCreature);
                            break;

                        case THROW_KIND.HIT_EXPLOSION:
                            isEndThrow = true;
                            throwExplosion(isMonsterAttacker, colCreature, col);
                            break;
                    }
                    
                }

                // STAND_TRIGER is never ended here. Otherwise a hit that ends the throw finishes
                // it at once. Ground contact finishes all kinds except HIT_GROUND_STAND, and
                // HIT_EXPLOSION still explodes on the ground. The ground effect is spawned before
                // finishThrow deactivates the object.
                if (throwInfos.throwKind != THROW_KIND.STAND_TRIGER)
                    if(isEndThrow == true)
                        finishThrow(true);
                    else if(isGround && throwInfos.throwKind != THROW_KIND.HIT_GROUND_STAND)
                    {
                        if(throwInfos.throwKind == THROW_KIND.HIT_EXPLOSION)
                            throwExplosion(isMonsterAttacker, colCreature, col);
                        setTriggerGroundEffect(col);
                        finishThrow(true);
                    }
            }
        }
        else if(col == checkRemover.groundRemover || col == checkRemover.leftRemover || col == checkRemover.rightRemover)
        {
            setTriggerGroundEffect(col);
            finishThrow(true, false);
        }
    }

    /// <summary>
    /// Returns true for a creature already hit this launch. Otherwise it records the creature and
    /// returns false, so the first contact counts and repeats do not.
    /// </summary>
    bool CheckCreatureAlreadyCollision(CreatureBasic colCreature)
    {
        CreatureBasic result = m_CreatureList_AlreadyColl.Find((target) => target == colCreature);
        if (result != null)
        {
            return true;
        }
        else
        {
            m_CreatureList_AlreadyColl.Add(colCreature);
        }
        return false;
    }

    /// <summary>
    /// Searches the opposing side's detection layer around the projectile's world position within
    /// ThrowExRadious. It damages every BoxCollider2D found there that is registered as a creature.
    /// These hits do not add to damageAbleCount.
    /// </summary>
    void throwExplosion(bool isMonster, CreatureBasic colCreature, Collider2D col)
    {
        string resultMask = string.Empty;
        if (isMonster == false)
            resultMask = CreatureBasic.CreatureLayerName.MonsterDected.ToString(); 
        else
            resultMask = CreatureBasic.CreatureLayerName.CharacterDected.ToString();

        Collider2D[] overlapCol = Physics2D.OverlapCircleAll(thisTransform.position, throwInfos.ThrowExRadious, 1 << LayerMask.NameToLayer( resultMask.ToString()));

        for (int i = 0; i < overlapCol.Length; i++)
        {
            CreatureBasic target = null;
            if (SingleInstance<CreateCharacterManager>.Instance.getListAllCreather().TryGetValue(overlapCol[i] as BoxCollider2D, out target) == true)
            {
                attackTarget(target);
            }
        }
    }

    /// <summary>
    /// No damage while isPassDamage is set or after the object has been switched off.
    /// </summary>
    void attackTarget(CreatureBasic targetCreature)
    {
        if (isPassDamage == false && cachedGameObject.activeSelf == true)
        {
            setTargetDamaged(targetCreature);
        }
    }

    /// <summary>
    /// forceTargetList, when non-empty, only decides whether a hit effect is shown. setTargetAttack
    /// still runs for every non-null target. The default effect is "battle_effect2" at double scale
    /// at the projectile's position, and some characters get their own effect.
    /// </summary>
    void setTargetDamaged(CreatureBasic targetCreature)
    {
        Vector3 toBasicEffectScale = new Vector3(1f,1f,1f);

        if (targetCreature != null)
        {
            bool isForce = true;
            
            if(attInfos.forceTargetList.Count != 0)
            {
                isForce = false;
                if(attInfos.forceTargetList.Find((target) => target == targetCreature) != null)
                    isForce = true;
            }

            if(isForce == true)
            {
                int charNo = AttackerCreature.ability.mInfo.CharNo;

                switch (charNo)
                {
                    case (int)SpecialCharacter.Inner_Levy:  // 레비노바
                        switch (throwAction.action)
                        {
                            case BattleInfos.EnumAction.Action1:
                                // Board에 이펙트 넣어주기
                                GameObject tmpObj;
                                string boardPath;

                                // The electric particle is loaded once per creature, under its
                                // particleArea, and kept on the creature for later hits.
                                if (targetCreature.electronicAirParticle == null)
                                {
                                    tmpObj = null;
                                    boardPath = "Prefabs/Particle/Electric_A_Air_1";
                                    tmpObj = Resources.Load(boardPath) as GameObject;
                                    tmpObj = NGUITools.AddChild(targetCreature.particleArea, tmpObj);

                                    targetCreature.electronicAirParticle = tmpObj.GetComponent<ParticleControl>();
                                }

                                ParticleControl pc = targetCreature.electronicAirParticle;

                                // Switching it off and on restarts the particle for each new hit.
                                pc.cachedGameObject.SetActive(false);

                                pc.cachedGameObject.SetActive(true);
                                
                                pc.SetSortingOrder(100, 0,  NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
                                pc.cachedTransform.localPosition = SingleInstance<BattleDataManager>.Instance.getCreatureLocalPivotPos(targetCreature);
                                break;

                            default:
                                toBasicEffectScale.x = 2f;
                                toBasicEffectScale.y = 2f;
                                DefaultThrowEffect(toBasicEffectScale, cachedTransform.localPosition, "battle_effect2");
                                break;
                        }

                        break;
                    
                    case (int)SpecialCharacter.Inner_Lapice:  // 라피체
                        switch(throwAction.action)
                        {
                            // Lapice's effects come from the attacker-tied effect pool. Actions
                            // other than these two show no effect.
                            case BattleInfos.EnumAction.toTouch:    // 전방의 타겟을 찌르면서 나가는 기본 공격
                                DefaultThrowEffect(toBasicEffectScale, cachedTransform.localPosition, "attack1_2", 0, true);
                                break;

                            case BattleInfos.EnumAction.Action1:   // 대상의 한 지점을 계속 찌르고 있는 상태
                                toBasicEffectScale.x = 1.5f;
                                toBasicEffectScale.y = 1.5f;
                                DefaultThrowEffect(toBasicEffectScale, cachedTransform.localPosition, "action1_3", 0, true);
                                break;
                        }

                        break;
                    
                    case (int)SpecialCharacter.Levy_Young: // 레비 Young
                        switch (throwAction.action)
                        {
                            case BattleInfos.EnumAction.Action1:
                                toBasicEffectScale.x = 2f;
                                toBasicEffectScale.y = 2f;
                                // Levy_Young's Action1 effect appears on the target's pivot
                                // instead of at the projectile.
                                Vector3 basePos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(targetCreature);
                                DefaultThrowEffect(toBasicEffectScale, basePos, "battle_effect2");
                                break;

                            default:
                                toBasicEffectScale.x = 2f;
                                toBasicEffectScale.y = 2f;
                                DefaultThrowEffect(toBasicEffectScale, cachedTransform.localPosition, "battle_effect2");
                                break;
                        }
                        break;
                    
                    default:
                        toBasicEffectScale.x = 2f;
                        toBasicEffectScale.y = 2f;
                        DefaultThrowEffect(toBasicEffectScale, cachedTransform.localPosition, "battle_effect2");
                        break;
                }                
            }
            AttackerCreature.actionDector.setTargetAttack(targetCreature, attInfos.noteAction, this);
        }
        
    }

    /// <summary>
    /// Spawns the ground or wall effect chosen by the attacker's CharNo. Three characters hand a
    /// specific action to SetRemoteEffect at the projectile's position, and everything else gets
    /// "battle_effect1" at double scale. All work happens before the first yield, so it runs inside
    /// StartCoroutine, before the caller's finishThrow.
    /// </summary>
    IEnumerator setTriggerGroundEffectRator(Collider2D col)
    {
        Vector3 vectorAni = new Vector3(0, 0, 0);
        Vector3 toBasicEffectScale = new Vector3(2f, 2f, 1f);

        int charNo = AttackerCreature.ability.mInfo.CharNo;

        switch (charNo)
        {
            case (int)SpecialCharacter.Inner_Rimette://당기는 리메뜨 "magnet" -> 이펙트 출력 함수
                if (throwAction.action == BattleInfos.EnumAction.ToSkill_1)
                    AttackerCreature.actionDector.SetRemoteEffect(throwAction, thisTransform.localPosition);
                else
                    DefaultThrowEffect(toBasicEffectScale, cachedTransform.localPosition, "battle_effect2");
                break;
            
            case (int)SpecialCharacter.Inner_MinyolN://폭발하는 미뇰N
                if (throwAction.action == BattleInfos.EnumAction.Action1)
                    AttackerCreature.actionDector.SetRemoteEffect(throwAction, thisTransform.localPosition);
                else
                    DefaultThrowEffect(toBasicEffectScale, cachedTransform.localPosition, "battle_effect2");
                break;

            case (int)SpecialCharacter.Age_Muulan: //소환 마을란
                if (throwAction.action == BattleInfos.EnumAction.ToSkill_1)
                    AttackerCreature.actionDector.SetRemoteEffect(throwAction, thisTransform.localPosition);
                else
                    DefaultThrowEffect(toBasicEffectScale, cachedTransform.localPosition, "battle_effect2");
                break;

            default:
                DefaultThrowEffect(toBasicEffectScale, cachedTransform.localPosition, "battle_effect1");
                break;
        }

        yield return null;
    }

    // 일단 NGUI 로 구현한걸 Spine으로 뿌린다
    public void DefaultThrowEffect(Vector3 toScale , Vector3 toPos, string aniName = "battle_effect2" ,int forceOrder = 0, bool isAttackerCreature = false)
    {
        // Does nothing without a PrefabManager. Otherwise it takes a free effect object, tied to
        // the attacker when isAttackerCreature is set. It sets the object up with NoneAction,
        // places it at toPos and toScale in local space, and plays aniName once on track 0.
        if (SingleInstance<PrefabManager>.IsInstanceNotNull())
        {
            EffectObject setEff = null;
            if (isAttackerCreature)
            {
                setEff = SingleInstance<PrefabManager>.Instance.getAbleEffectObj(AttackerCreature);
            }
            else
            {
                setEff = SingleInstance<PrefabManager>.Instance.getAbleEffectObj();
            }
            setEff.setThrowForEffect(AttackerCreature, BattleInfos.EnumAction.NoneAction, null, forceOrder, true);

            setEff.cachedTransform.localPosition = toPos;
            setEff.cachedTransform.localScale = toScale;
            setEff.effectSkeleton.state.SetAnimation(0, aniName, false);
        }
    }

	/// <summary>
	/// No effect on an inactive object, or for throws with isPreventDetectRemove.
	/// </summary>
	private void setTriggerGroundEffect(Collider2D col)
	{
        if(cachedGameObject.activeSelf == true)
        {
		    if(throwInfos.isPreventDetectRemove == false)
			    StartCoroutine(setTriggerGroundEffectRator(col));
        }
	}

    #endregion

    #region ** ThrowObject Collider 컨트롤 함수
    /// <summary>
    /// Enables the trigger recorded in boxKind, where NONE falls to the circle. With isAutoOff it
    /// is disabled again one frame later, which gives a single-frame hit pulse.
    /// </summary>
    public void setTriggerOn(bool isAutoOff = false)
    {
        if (boxKind == COLINDER_KIND.BOX)
        {
            boxCol.enabled = true;
            if (isAutoOff == true)
                if(cachedGameObject.activeSelf == true)
                    StartCoroutine("TriggerAutoOff", boxCol);
        }
        else
        {
            circleCol.enabled = true;
            if (isAutoOff == true)
                if(cachedGameObject.activeSelf == true)
                    StartCoroutine("TriggerAutoOff", circleCol);
        }
    }

    /// <summary>
    /// Waits one frame so the enabled collider can register contacts before it is disabled.
    /// </summary>
    IEnumerator TriggerAutoOff(BoxCollider2D col)
    {
        yield return null;
        col.enabled = false;
    }

    IEnumerator TriggerAutoOff(CircleCollider2D col)
    {
        yield return null;
        col.enabled = false;
    }

    public void setTriggerOff()
    {
        if(boxKind == COLINDER_KIND.BOX)
            boxCol.enabled = false;
        else
            circleCol.enabled = false;
    }
    #endregion

    #region ** ThrowObject Physic 컨트롤 함수

    /// <summary>
    /// Puts the body back to a dynamic, motionless state with the given gravity scale. The default
    /// of 0 means the projectile does not fall.
    /// </summary>
    public void setRigidBody(float gravity = 0f)
    {
        if (body == null)
            body = GetComponent<Rigidbody2D>();

        body.isKinematic = false;
        body.gravityScale = gravity;
        body.velocity = new Vector2(0f, 0f);
    }
    #endregion

    #region ** ThrowObject 위치 컨트롤 함수
    /// <summary>
    /// Restarts the chase, so only the latest target is followed.
    /// </summary>
    public void ChaseTarget(CreatureBasic cbTarget)
    {
        StopCoroutine("ChaseTargetUpdate");
        StartCoroutine("ChaseTargetUpdate", cbTarget);
    }

    /// <summary>
    /// Moves straight toward the target's local position at 50 units per second. A 0.02 s frame
    /// moves it 1 unit. There is no arrival check, so the loop runs until the target dies or
    /// coroutines are stopped.
    /// </summary>
    IEnumerator ChaseTargetUpdate(CreatureBasic cbTarget)
    {
        while(true)
        {
            if (cbTarget.IsDead)
                break;

            Vector3 dir = cbTarget.cachedTransform.localPosition - cachedTransform.localPosition;
            dir = dir.normalized;
            cachedTransform.localPosition += dir * Time.deltaTime * 50;
            yield return null;
        }
    }

    /// <summary>
    /// Places and scales the projectile, optionally arms its trigger, then resets the body before
    /// AddForce so leftover velocity cannot add to the push. The force is applied once in the
    /// default force mode. A push of (1000, 0) on mass 1 with a 0.02 s fixed step gives about 20
    /// units per second.
    /// </summary>
    public void SetThrowTypeBasic(Vector3 startPos, Vector3 startScale, Vector2 addForce, bool isTrigerOn = true, float gravity = 0f, int forceOrder = 0)
    {
        thisTransform.localPosition = startPos;
        thisTransform.localScale = startScale;
        
        if (isTrigerOn == true)
            setTriggerOn();
        
        setRigidBody(gravity);
        
        body.AddForce(addForce);

        if(forceOrder != 0)
        {
            skeletonAnimation.cachedRenderer.sortingOrder = forceOrder;
        }
    }

    /// <summary>
    /// Same as the overload above but keeps the current position.
    /// </summary>
    public void SetThrowTypeBasic(Vector3 startScale, Vector2 addForce, bool isTrigerOn, float gravity = 0f, int forceOrder = 0)
    {
        thisTransform.localScale = startScale;

        if (isTrigerOn == true)
            setTriggerOn();

        setRigidBody(gravity);

        body.AddForce(addForce);

        if (forceOrder != 0)
        {
            skeletonAnimation.cachedRenderer.sortingOrder = forceOrder;
        }
    }

    public Vector3 GetTargetPos(CreatureBasic targetObj)
    {
        Vector3 result = UpdateTargetCreaturePos(targetObj);

        return result;
    }

    Vector3 UpdateTargetCreaturePos(CreatureBasic targetCreature)
    {
        return SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(targetCreature);
    }

    /// <summary>
    /// Basic and BasicOut move straight to the end in one phase. The other types first travel to a
    /// via point built from typeValue, then on to the end.
    /// </summary>
    public enum PointToPointType
    {
        Basic,
        BasicOut,
        MoveBack,
        MoveUp,
        MoveDown,
        MinionThrow,
    }

    public delegate void ThrowFinishMoveToAction(ThrowObject throwTarget);

    /// <summary>
    /// Moves the transform of target, which need not be this object. Finishing and the delegate act
    /// on this ThrowObject. Nothing starts on an inactive object.
    /// </summary>
    public void setPoinyToMove(ThrowObject target, CreatureBasic targetOther, Vector3 startPos, Vector3 endPos, PointToPointType type, float typeValue, float delay, float duration, bool isGuided = false, bool isAutoRemove = true,ThrowFinishMoveToAction finishDelegate = null)
    {
        if (cachedGameObject.activeSelf == true)
        {
            StartCoroutine(PointToPointRator(target, targetOther, startPos, endPos, type, typeValue, delay, duration, isGuided, isAutoRemove, finishDelegate));
        }
    }

    /// <summary>
    /// Arrival means within 10 units in local space. The delegate runs before the forced
    /// finishThrow.
    /// </summary>
    bool CheckPointtoPointFinish(Vector3 nowPos, Vector3 finishPos, ThrowFinishMoveToAction finishDelegate)
    {
        if (Vector3.Distance(nowPos, finishPos) < 10)
        {
            if (finishDelegate != null)
            {
                finishDelegate(this);
            }
            finishThrow(true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Two-phase move. The first phase takes 40% of duration toward the via point, and the second
    /// takes the remaining 60% from wherever that left the object. Duration 1 gives 0.4 s and 0.6
    /// s. Basic types skip the first phase and use the full duration. When guided, the end point
    /// follows the creature's pivot every frame.
    /// </summary>
    IEnumerator PointToPointRator(ThrowObject target, CreatureBasic otherCreature, Vector3 startPos, Vector3 endPos, PointToPointType type, float typeValue, float delay, float duration, bool isGuided, bool isAutoRemove, ThrowFinishMoveToAction finishDelegate = null)
    {
        Transform targetTransform = target.thisTransform;
        Transform targetOtherTransform = null;

        if (isGuided == true)
        {
            // Guidance without a creature falls back to a fixed end point.
            if (otherCreature != null)
            {
                targetOtherTransform = otherCreature.creatureTransform;
                endPos = UpdateTargetCreaturePos(otherCreature);
            }
            else
            {
                isGuided = false;
            }
        }
            
        float lerpTime = duration;
        float currentLerpTime = 0f;

        float moveToX = 0f;
        float moveToY = 0f;

		float backLerpDuration = duration * 0.4f;
        float endLerpDuration = lerpTime - backLerpDuration;

        bool isBasicMove = false;
        if (type == PointToPointType.Basic || type == PointToPointType.BasicOut)
        {
            endLerpDuration = duration;
            isBasicMove = true;
        }

        float backLerpTimeX = 0f;
        float backLerpTimeY = 0f;
        Vector3 typePos = startPos;

        switch (type)
        {
            // Pulls back away from the end by typeValue and rises by 1.3 times typeValue. Start
            // (0, 0), end (500, 0) and typeValue 100 give a via point of (-100, 130).
            case PointToPointType.MoveBack:
				float basicXValue = typeValue;

				float basicYValue = typeValue * 1.3f;

				typePos.y += basicYValue;

                if (startPos.x < endPos.x)
                    typePos.x -= basicXValue;
                else
                    typePos.x += basicXValue;
                break;

            // Goes halfway horizontally toward the end and up by the vertical gap plus 50, or by
            // typeValue if the gap is smaller, with both scaled by 1.1. Start (0, 0), end (400,
            // 100) and typeValue 150 give (220, 165).
            case PointToPointType.MoveUp:
                float basicXValue2 = 0f;
                float basicYValue2 = 0f;

                Vector3 tmpPos = new Vector3(startPos.x, 0, 0);
                Vector3 tmpPos2 = new Vector3(endPos.x, 0, 0);
                
                basicXValue2 = Vector3.Distance(tmpPos, tmpPos2);

				Vector3 tmpPos3 = new Vector3(0, startPos.y, 0);
				Vector3 tmpPos4 = new Vector3(0, endPos.y, 0);

				basicYValue2 = Vector3.Distance(tmpPos3, tmpPos4);

                if (basicYValue2 < typeValue)
                {
                    basicYValue2 = typeValue;
                }
                else
                {
                    basicYValue2 += 50f;
                }

				float realXValue2 = basicXValue2 * 0.5f;
				float realYValue2 = basicYValue2;

				realXValue2 *= 1.1f;
				realYValue2 *= 1.1f;

				typePos.y += realYValue2;

                if (startPos.x < endPos.x)
                    typePos.x += realXValue2;
                else
                    typePos.x -= realXValue2;
                break;

            // Half the horizontal distance times 1.1, at least 30, and the height is exactly
            // typeValue. Start (0, 0) and end (40, 0) give 22, raised to 30.
            case PointToPointType.MinionThrow:
                float basicXValue3 = 0f;
                float basicYValue3 = 0f;

                Vector3 tmpPos7 = new Vector3(startPos.x, 0, 0);
                Vector3 tmpPos8 = new Vector3(endPos.x, 0, 0);

                basicXValue3 = Vector3.Distance(tmpPos7, tmpPos8);

                basicYValue3 = typeValue;

                float realXValue3 = basicXValue3 * 0.5f;
                float realYValue3 = basicYValue3;

                realXValue3 *= 1.1f;

                if (realXValue3 < 30f)
                {
                    realXValue3 = 30f;
                }

                typePos.y += realYValue3;

                if (startPos.x < endPos.x)
                    typePos.x += realXValue3;
                else
                    typePos.x -= realXValue3;
                break;

            // Mirror of MoveUp going down: the vertical gap minus 50, or typeValue if the gap is
            // smaller, with both scaled by 1.1.
            case PointToPointType.MoveDown:
                float basicXValue4 = 0f;
                float basicYValue4 = 0f;

                Vector3 tmpPos9 = new Vector3(startPos.x, 0, 0);
                Vector3 tmpPos10 = new Vector3(endPos.x, 0, 0);

                basicXValue4 = Vector3.Distance(tmpPos9, tmpPos10);

                Vector3 tmpPos11 = new Vector3(0, startPos.y, 0);
                Vector3 tmpPos12 = new Vector3(0, endPos.y, 0);

                basicYValue4 = Vector3.Distance(tmpPos11, tmpPos12);

                if (basicYValue4 < typeValue)
                {
                    basicYValue4 = typeValue;
                }
                else
                {
                    basicYValue4 -= 50f;
                }

                float realXValue4 = basicXValue4 * 0.5f;
                float realYValue4 = basicYValue4;

                realXValue4 *= 1.1f;
                realYValue4 *= 1.1f;

                typePos.y -= realYValue4;

                if (startPos.x < endPos.x)
                    typePos.x += realXValue4;
                else
                    typePos.x -= realXValue4;
                break;
        }

        // Both timers advance together, so the first phase ends after backLerpDuration. MoveBack
        // eases X out and Y in. The arc types ease X in and Y out, so the object rises quickly
        // first.
        if (isBasicMove == false)
        {
            while(true)
            {
                // Arrival can end the move even during the first phase.
                if (isAutoRemove == true)
                {
                    if (CheckPointtoPointFinish(targetTransform.localPosition, endPos, finishDelegate))
                        yield break;
                }

                bool isFinish = false;
                backLerpTimeX += Time.deltaTime;
                backLerpTimeY += Time.deltaTime;

                if (backLerpTimeX > backLerpDuration)
                {
                    backLerpTimeX = backLerpDuration;
                    isFinish = true;
                }
                if (backLerpTimeY > backLerpDuration)
                {
                    backLerpTimeY = backLerpDuration;
                    isFinish = true;
                }

                if (backLerpTimeX <= backLerpDuration)
                {
                    float perc = backLerpTimeX / backLerpDuration;
                    
                    switch (type)
                    {
                        case PointToPointType.MoveBack:
                            perc = Mathf.Sin(perc * Mathf.PI * 0.5f);
                            break;

                        case PointToPointType.MoveUp:
                        case PointToPointType.MoveDown:
                        case PointToPointType.MinionThrow:
                            perc = 1f - Mathf.Cos(perc * Mathf.PI * 0.5f);
                            break;
                    }

                    moveToX = Mathf.Lerp(startPos.x, typePos.x, perc);
                }

                if (backLerpTimeY <= backLerpDuration)
                {
                    float perc = backLerpTimeY / backLerpDuration;
                   
                    switch (type)
                    {
                        case PointToPointType.MoveBack:
                            perc = 1f - Mathf.Cos(perc * Mathf.PI * 0.5f);
                            break;

                        case PointToPointType.MoveUp:
                        case PointToPointType.MoveDown:
                        case PointToPointType.MinionThrow:
                            perc = Mathf.Sin(perc * Mathf.PI * 0.5f);
                            break;
                    }
                    moveToY = Mathf.Lerp(startPos.y, typePos.y, perc);
                }

                
                Vector3 targetPos = targetTransform.localPosition;
                Vector3 localPos;
                // In 3D mode the current Z is kept. Otherwise Z is flattened to 0.
                if (CreatureBasic.Is3DConverting)
                    localPos = new Vector3(moveToX, moveToY, targetTransform.localPosition.z);
                else
                    localPos = new Vector3(moveToX, moveToY, 0f);
                targetTransform.localPosition = localPos;
                
                
                if (isFinish == true)
                    break;

                yield return null;
            }
        }

        // The second phase starts from the actual position, so the path stays continuous into the
        // end point.
        backLerpTimeX = 0f;
        backLerpTimeY = 0f;
        Vector3 targetStartPos = targetTransform.localPosition;

        while(true)
        {
            if (isGuided == true)
            {
                if (otherCreature != null)
                    endPos = UpdateTargetCreaturePos(otherCreature);
                else
                    endPos = targetOtherTransform.localPosition;
            }

            if (isAutoRemove == true)
            {
                if (CheckPointtoPointFinish(targetTransform.localPosition, endPos, finishDelegate))
                    break;
            }

            bool isFinish = false;
            backLerpTimeX += Time.deltaTime;
            backLerpTimeY += Time.deltaTime;

            if (backLerpTimeX > endLerpDuration)
            {
                backLerpTimeX = endLerpDuration;
                isFinish = true;
            }
            if (backLerpTimeY > endLerpDuration)
            {
                backLerpTimeY = endLerpDuration;
                isFinish = true;
            }

            if (backLerpTimeX <= endLerpDuration)
            {
                float perc = backLerpTimeX / endLerpDuration;
               
                // Basic keeps a linear step. For MoveBack and the arc types, X eases out and Y
                // eases in, so the object drops late onto the end. BasicOut eases out on both
                // axes.
                switch (type)
                {
                    case PointToPointType.MoveBack:
                        perc = Mathf.Sin(perc * Mathf.PI * 0.5f);
                        break;

                    case PointToPointType.MoveUp:
                    case PointToPointType.MoveDown:
                    case PointToPointType.MinionThrow:
                        perc = Mathf.Sin(perc * Mathf.PI * 0.5f);
                        break;

                    case PointToPointType.BasicOut:
                        perc = Mathf.Sin(perc * Mathf.PI * 0.5f);
                        break;

                }
                
                moveToX = Mathf.Lerp(targetStartPos.x, endPos.x, perc);
            }

            if (backLerpTimeY <= endLerpDuration)
            {
                float perc = backLerpTimeY / endLerpDuration;

                switch (type)
                {
                    case PointToPointType.MoveBack:
                        perc = 1f - Mathf.Cos(perc * Mathf.PI * 0.5f);
                        break;

                    case PointToPointType.MoveUp:
                    case PointToPointType.MoveDown:
                    case PointToPointType.MinionThrow:
                        perc = 1f - Mathf.Cos(perc * Mathf.PI * 0.5f);
                        break;

                    case PointToPointType.BasicOut:
                        perc = Mathf.Sin(perc * Mathf.PI * 0.5f); 
                        break;
                }

                moveToY = Mathf.Lerp(targetStartPos.y, endPos.y, perc);
            }

            Vector3 targetPos = targetTransform.localPosition;
            Vector3 localPos;
            if (CreatureBasic.Is3DConverting)
                localPos = new Vector3(moveToX, moveToY, targetTransform.localPosition.z);
            else
                localPos = new Vector3(moveToX, moveToY, 0f);
            targetTransform.localPosition = localPos;

            // When time runs out, the delegate runs, and the throw is finished only when
            // isAutoRemove is set.
            if (isFinish == true)
            {
                if (finishDelegate != null)
                {
                    finishDelegate(this);
                }

                if (isAutoRemove == true)
                    finishThrow(true);
                break;
            }
            
            yield return null;
        }
    }

    /// <summary>
    /// Aims at the creature's pivot, or at the same X on BattleDataManager's ground throw height
    /// when isGroundPos is set.
    /// </summary>
    Vector3 targetTraceDiretPos(CreatureBasic targetCreature, bool isGroundPos = false)
    {
        Vector3 basePos = SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(targetCreature);

        if (isGroundPos == true)
        {
            basePos.y = SingleInstance<BattleDataManager>.Instance.GroundThrowBasicY;
        }
        return basePos;
    }

    /// <summary>
    /// Rotates toward the angle of (now − target). A target straight to the left gives exactly 0°,
    /// which is skipped and leaves the previous rotation in place. Now (0, 0) with the target at
    /// (100, 0) gives 180°.
    /// </summary>
    public void targetTraceDirectAngle(Vector3 targetPos)
    {
        Vector3 nowPos = thisTransform.localPosition;
        Quaternion rot = getAngle(nowPos, targetPos);
        if(rot.eulerAngles.z == 0f)
        {
            return;
        }
        if (thisTransform.rotation != rot)
            thisTransform.rotation = rot;
    }

    /// <summary>
    /// Z rotation in degrees of the vector from targetPos to nowPos, using atan2.
    /// </summary>
    Quaternion getAngle(Vector3 nowPos, Vector3 targetPos)
    {
        float compareX = nowPos.x - targetPos.x;
        float compareY = nowPos.y - targetPos.y;

        compareX = nowPos.x - targetPos.x;
        nowPos.y = nowPos.y - targetPos.y;

        float angle = Mathf.Atan2(compareY, compareX) * Mathf.Rad2Deg;

        Quaternion rot = Quaternion.Euler(new Vector3(0f, 0f, angle));


        return rot;
    }

    /// <summary>
    /// The iterator is kept so that finishThrow can stop the trace.
    /// </summary>
    public void setAutoTraceDirect(CreatureBasic targetCreature, bool isGroundPos = false)
    {
        if (cachedGameObject.activeSelf == true)
        {
            autoTraceAngleRator = traceTargetDirectRator(targetCreature, isGroundPos);
            StartCoroutine(autoTraceAngleRator);
        }
    }

    /// <summary>
    /// Re-aims every frame until the target reference becomes null.
    /// </summary>
    IEnumerator traceTargetDirectRator(CreatureBasic targetCreature, bool isGroundPos)
    {
        while (true)
        {
            if (targetCreature == null)
                break;

            targetTraceDirectAngle(targetTraceDiretPos(targetCreature, isGroundPos));

            yield return null;
        }
    }
    #endregion

    #region ** ThrowObject AI 컨트롤 함수
    /// <summary>
    /// Restarts the wave timer, and only on an active object.
    /// </summary>
    public void setWaveDamageDurationRator(int duration)
    {
        StopCoroutine(strValue4);
        if(cachedGameObject.activeSelf == true)
            StartCoroutine(strValue4, duration);
    }

    /// <summary>
    /// After 0.5 s the trigger is pulsed off and on once per second, duration times, so creatures
    /// still inside can be detected again. Then the throw fades out. With duration 3 the pulses
    /// come at 0.5, 1.5 and 2.5 s and the finish at 3.0 s. Duration 0 still pulses once, because
    /// the count drops only after a pulse.
    /// </summary>
    IEnumerator waveDamageDurationRator(int duration)
    {
        yield return new WaitForSeconds(0.5f);

        float remainDuration = duration;

        while(true)
        {
            setTriggerOff();
            setTriggerOn();

            remainDuration--;
            if (remainDuration <= 0f)
            {
                yield return new WaitForSeconds(0.5f);
                break;
            }

            yield return new WaitForSeconds(1f);
        }
        // Forces a 0.3 s fade for this end, whatever the launch configured.
        throwInfos.finishAlphaDuration = 0.3f;
        finishThrow(true);
    }
    #endregion


    /// <summary>
    /// Drops references to creatures before destroying the GameObject.
    /// </summary>
    public override void DestroyObj()
    {
        thisThrowCreatureBasic.DestroyInit();
        AttackerCreature = null;
        traceCreature = null;
        forceOnlyTarget.Clear();
        
        Destroy(cachedGameObject);
    }
}
