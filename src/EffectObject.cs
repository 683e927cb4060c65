/*
 * Drives a Spine-animated throw effect in battle. setThrowForEffect resets the skeleton's color,
 * scale, rotation and sorting order, and hooks its animation events once. After that, sound events
 * play through audioEffect, and the end of an animation starts the alpha fade-out. setPoinyToMove
 * runs a coroutine that carries a target transform from a start point to an end point, optionally
 * through a computed arc point and optionally following a creature. When the move ends, the
 * GiantMinimi delegate, if given, receives giantMinimiThrowInfo and that info's references are
 * cleared; with auto-remove on, finishThrow then fades the skeleton out and deactivates the
 * object.
 */
using Spine;
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class EffectObject : PrefabBasic
{
    /// <summary>
    /// Handed to the delegate given to setPoinyToMove when a move finishes. Its creature and
    /// passive references are set to null right afterwards and again in DestroyObj.
    /// </summary>
    public GiantMinimiThrowInfos giantMinimiThrowInfo;
    public AudioSource audioEffect;
    public Common_Action effectAction;
    /// <summary>
    /// Parent area of the throw particles. setThrowForEffect hides it, and throwParticleControl
    /// shows it again when it returns a particle.
    /// </summary>
    public Common_Cached particleAreaCached;
    public ParticleControl defaultParticleControl;
    public SkeletonAnimation effectSkeleton;

    /// <summary>
    /// Creature whose CharNo selects the sound in AniEvent; set by setThrowForEffect and cleared by
    /// DestroyObj.
    /// </summary>
    private CreatureBasic AttackerCreature;

    /// <summary>
    /// Guards the Spine hookup so that calling setThrowForEffect again on the same object does not
    /// attach AniEvent and AniEnd a second time.
    /// </summary>
    private bool isInitEndEvent = false;

    #region Strings
    /// <summary>
    /// Substring that marks a Spine event as a sound event in AniEvent.
    /// </summary>
    private string strValue1 = "sound";
    /// <summary>
    /// Name of the fade coroutine, used with the string overloads of StartCoroutine and
    /// StopCoroutine so finishThrow can stop a running fade before starting it again.
    /// </summary>
    private string strValue2 = "throwSpineAlphaOut";
    #endregion

    /// <summary>
    /// Prepares the object for a new throw. It resets color to opaque white and scale and time
    /// scale to one, so nothing from an earlier fade or throw carries over.
    /// </summary>
    public void setThrowForEffect(CreatureBasic attCreature, BattleInfos.EnumAction actionInfo, CreatureBasic traceTarget = null, int forceOrder = 0, bool isParticleOn = true)
    {
        particleAreaCached.cachedGameObject.SetActive(false);
        AttackerCreature = attCreature;

        effectSkeleton.enabled = true;
        effectSkeleton.IgnoreTimeScale = false;
        effectSkeleton.timeScaleRate = 1;

        effectSkeleton.SpineColor = new Color(1f, 1f, 1f, 1f);
        effectSkeleton.cachedTransform.localScale = new Vector3(1, 1, 1);
        effectSkeleton.cachedTransform.localRotation = new Quaternion(0, 0, 0, 0);

        // In 3D-converted battles, the whole object is tilted 15 degrees about X.
        if (CreatureBasic.Is3DConverting)
            cachedTransform.localRotation = Quaternion.Euler(15f, 0f, 0f);

        // Sorting order and the event hookup need a Spine state. Without one, only the transform
        // and color resets above take effect.
        if (effectSkeleton.state != null)
        {
            effectSkeleton.state.TimeScale = 1f;

            // A nonzero forceOrder overrides the shared effect order from BattleDataManager; 0
            // selects the shared order.
            if (forceOrder != 0)
                effectSkeleton.cachedRenderer.sortingOrder = forceOrder;
            else
                effectSkeleton.cachedRenderer.sortingOrder = SingleInstance<BattleDataManager>.Instance.OrderEffect;

            if (!isInitEndEvent)
            {
                // Events already queued on the state are dropped before the handlers are attached.
                effectSkeleton.state.events.Clear(true);
                effectSkeleton.state.Event += AniEvent;
                effectSkeleton.state.End += AniEnd;

                isInitEndEvent = true;
            }
        }
    }

    /// <summary>
    /// Any event whose text contains "sound" is passed, in full, to SoundManager.playSoundEvent
    /// along with the attacker's CharNo and audioEffect. Nothing plays while audioEffect is unset.
    /// </summary>
    private void AniEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string aniEventName = e.ToString();

        if (aniEventName.Contains(strValue1))
        {
            string[] eventNames = aniEventName.Split('/');
            AudioSource _audioEffect = audioEffect;
            if (_audioEffect != null)
            {
                SingleInstance<SoundManager>.Instance.playSoundEvent(AttackerCreature.ability.mInfo.CharNo, aniEventName, _audioEffect);
            }
        }
    }

    private void AniStart(Spine.AnimationState state, int trackIndex)
    {
    }

    /// <summary>
    /// The end of any animation on the skeleton starts the fade-out through finishThrow.
    /// </summary>
    private void AniEnd(Spine.AnimationState state, int trackIndex)
    {
        finishThrow();
    }

    /// <summary>
    /// Returns null for a missing attacker or NoneAction. Otherwise it gives the default particle
    /// the shared throw-particle sorting order and activates both that particle and the particle
    /// area.
    /// </summary>
    public ParticleControl throwParticleControl(CreatureBasic attCreature, BattleInfos.EnumAction actionInfo)
    {
        if (attCreature == null || actionInfo == BattleInfos.EnumAction.NoneAction)
            return null;

        ParticleControl retParticle = null;

        int throwOrder = SingleInstance<BattleDataManager>.Instance.OrderThrowParticle;
        int charNo = attCreature.ability.mInfo.CharNo;
        retParticle = setDefaultParticle();

        if (retParticle != null)
        {
            particleAreaCached.cachedGameObject.SetActive(true);
            retParticle.cachedGameObject.SetActive(true);
        }
        return retParticle;
    }
    private ParticleControl setDefaultParticle()
    {
        int throwOrder = SingleInstance<BattleDataManager>.Instance.OrderThrowParticle;
        defaultParticleControl.SetSortingOrder(throwOrder);
        return defaultParticleControl;
    }

    /// <summary>
    /// Stops any fade already running by name, then starts a new one with a duration argument of 0,
    /// so fades never stack. Inactive objects are skipped, since Unity cannot start coroutines on
    /// them.
    /// </summary>
    public void finishThrow()
    {
        if (cachedGameObject.activeSelf)
        {
            StopCoroutine(strValue2);

            if (cachedGameObject.activeSelf)
                StartCoroutine(strValue2, 0);
        }
    }

    /// <summary>
    /// Lerps the skeleton color from its current value to the same color with alpha 0. It runs on
    /// unscaled time, so battle speed changes made through Time.timeScale do not slow it. Elapsed
    /// time is clamped to duration on the last step, and then SetFinishActive hides the object.
    /// </summary>
    private IEnumerator throwSpineAlphaOut(float duration)
    {
        Color startColor = effectSkeleton.SpineColor;
        Color endColor = startColor; endColor.a = 0f;

        float lerpTime = duration;
        float currentLerpTime = 0f;

        while (true)
        {
            bool isFinish = false;

            currentLerpTime += Time.unscaledDeltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            float perc = currentLerpTime / lerpTime;

            effectSkeleton.SpineColor = Color.Lerp(startColor, endColor, perc);

            if (isFinish)
                break;

            yield return null;
        }

        SetFinishActive();
    }

    /// <summary>
    /// Stops every coroutine on this object, including a running point-to-point move. It then
    /// deactivates the object and clears the inherited IsActving flag.
    /// </summary>
    private void SetFinishActive()
    {
        StopAllCoroutines();

        cachedGameObject.SetActive(false);
        IsActving = false;
    }


    /// <summary>
    /// Starts the move only while this object is active; on an inactive object the call does
    /// nothing. target is the object whose transform moves, but this object runs the coroutine,
    /// handles the finish and supplies giantMinimiThrowInfo.
    /// </summary>
    public void setPoinyToMove(EffectObject target, CreatureBasic targetOther, Vector3 startPos, Vector3 endPos, ThrowObject.PointToPointType type, float typeValue, float delay, float duration, bool isGuided = false, bool isAutoRemove = true, GiantMinimiDelegate minimiDelegate = null)
    {
        if (cachedGameObject.activeSelf)
        {
            StartCoroutine(PointToPointRator(target, targetOther, startPos, endPos, type, typeValue, delay, duration, isGuided, isAutoRemove, minimiDelegate));
        }
    }

    /// <summary>
    /// Moves the target in up to two phases. For types other than Basic and BasicOut, the first
    /// phase takes 40% of duration and goes from startPos to an arc point, typePos. The second
    /// phase takes the rest of duration, or all of it for Basic and BasicOut, and goes from the
    /// current position to endPos. X and Y use different easing curves, which bends the path. Time
    /// comes from scaled Time.deltaTime.
    /// </summary>
    private IEnumerator PointToPointRator(EffectObject target, CreatureBasic otherCreature, Vector3 startPos, Vector3 endPos, ThrowObject.PointToPointType type, float typeValue, float delay, float duration, bool isGuided, bool isAutoRemove, GiantMinimiDelegate minimiDelegate = null)
    {
        Transform targetTransform = target.cachedTransform;
        Transform targetOtherTransform = null;
        // A guided throw aims at the pivot of otherCreature, re-read on every frame of the second
        // phase.
        if (isGuided)
        {
            if (otherCreature != null)
            {
                targetOtherTransform = otherCreature.creatureTransform;
                endPos = UpdateTargetCreaturePos(otherCreature);
            }
            else
            {
                // Without a creature to follow, the throw flies to the given end point.
                isGuided = false;
            }
        }

        float lerpTime = duration;
        float currentLerpTime = 0f;

        float moveToX = 0;
        float moveToY = 0;

        // Example: a duration of 1.0 gives 0.4 s for the first phase and 0.6 s for the second.
        float backLerpDuration = duration * 0.4f;
        float endLerpDuration = lerpTime - backLerpDuration;

        bool isBasicMove = false;
        if (type == ThrowObject.PointToPointType.Basic || type == ThrowObject.PointToPointType.BasicOut)
        {
            endLerpDuration = duration;
            isBasicMove = true;
        }

        float backLerpTimeX = 0f;
        float backLerpTimeY = 0f;
        // typePos is the intermediate arc point. For Basic and BasicOut it stays at startPos, and
        // the first phase is skipped.
        Vector3 typePos = startPos;
        switch (type)
        {
            // MoveBack pulls back away from the target by typeValue in X and rises by 1.3 times
            // typeValue. Example: typeValue 20 with the target to the right puts the point 20 to
            // the left of and 26 above startPos.
            case ThrowObject.PointToPointType.MoveBack:
                {
                    float moveX = typeValue;
                    float moveY = typeValue * 1.3f;

                    typePos.y = typePos.y + moveY;
                    if (startPos.x < endPos.x)
                        typePos.x = typePos.x - moveX;
                    else
                        typePos.x = typePos.x + moveX;
                }
                break;
            // MoveUp overshoots toward the target by half the horizontal distance. It rises by the
            // vertical distance plus 50, or by typeValue when the vertical distance is smaller
            // than typeValue.
            case ThrowObject.PointToPointType.MoveUp:
                {
                    float distanceX = 0;
                    float plusValueX = 0;
                    Vector3 updatedStartPos = new Vector3(startPos.x, 0, 0);
                    Vector3 updatedEndPos = new Vector3(endPos.x, 0, 0);
                    distanceX = Vector3.Distance(updatedStartPos, updatedEndPos);

                    float distanceY = 0;
                    updatedStartPos = new Vector3(0, startPos.y, 0);
                    updatedEndPos = new Vector3(0, endPos.y, 0);
                    distanceY = Vector3.Distance(updatedStartPos, updatedEndPos);
                    if (distanceY < typeValue)
                        distanceY = typeValue;
                    else
                        distanceY += 50;
                    
                    plusValueX = distanceX * 0.5f;
                    
                    // Integer Random.Range excludes its upper bound, so the X factor is 1.0, 1.1
                    // or 1.2 and the Y factor is 1.0 or 1.1. Example: start x 0 and end x 200 give
                    // an X offset of 100, 110 or 120.
                    plusValueX *= UnityEngine.Random.Range(10, 13) * 0.1f;
                    distanceY = distanceY * UnityEngine.Random.Range(10, 12) * 0.1f;

                    typePos.y = typePos.y + distanceY;

                    if (startPos.x < endPos.x)
                        typePos.x = typePos.x + plusValueX;
                    else
                        typePos.x = typePos.x - plusValueX;
                }
                break;
            // MinionThrow rises by exactly typeValue. It moves half the horizontal distance toward
            // the target, times a random 1.0, 1.1 or 1.2.
            case ThrowObject.PointToPointType.MinionThrow:
                {
                    float distanceX = 0;
                    float plusValueX = 0;
                    Vector3 updatedStartPos = new Vector3(startPos.x, 0, 0);
                    Vector3 updatedEndPos = new Vector3(endPos.x, 0, 0);
                    distanceX = Vector3.Distance(updatedStartPos, updatedEndPos);

                    float distanceY = typeValue;

                    plusValueX = distanceX * 0.5f;
                    plusValueX *= UnityEngine.Random.Range(10, 13) * 0.1f;

                    // The horizontal offset never drops below 30. Example: a gap of 40 gives 20 to
                    // 24, which is raised to 30.
                    if (plusValueX < 30)
                        plusValueX = 30;

                    typePos.y = typePos.y + distanceY;

                    if (startPos.x < endPos.x)
                        typePos.x = typePos.x + plusValueX;
                    else
                        typePos.x = typePos.x - plusValueX;
                }
                break;
            // MoveDown mirrors MoveUp below startPos. The drop is the vertical distance minus 50,
            // or typeValue when the distance is smaller than typeValue.
            case ThrowObject.PointToPointType.MoveDown:
                {
                    float distanceX = 0;
                    float plusValueX = 0;
                    Vector3 updatedStartPos = new Vector3(startPos.x, 0, 0);
                    Vector3 updatedEndPos = new Vector3(endPos.x, 0, 0);
                    distanceX = Vector3.Distance(updatedStartPos, updatedEndPos);

                    float distanceY = 0;
                    updatedStartPos = new Vector3(0, startPos.y, 0);
                    updatedEndPos = new Vector3(0, endPos.y, 0);
                    distanceY = Vector3.Distance(updatedStartPos, updatedEndPos);
                    if (distanceY < typeValue)
                        distanceY = typeValue;
                    else
                        distanceY -= 50;

                    plusValueX = distanceX * 0.5f;
                    plusValueX *= UnityEngine.Random.Range(10, 13) * 0.1f;
                    distanceY = distanceY * UnityEngine.Random.Range(10, 12) * 0.1f;

                    typePos.y = typePos.y - distanceY;

                    if (startPos.x < endPos.x)
                        typePos.x = typePos.x + plusValueX;
                    else
                        typePos.x = typePos.x - plusValueX;
                }
                break;
        }

        // First phase: from startPos to typePos over backLerpDuration.
        if (isBasicMove == false)
        { 
            while (true)
            {
                // With auto-remove on, coming within 10 units of endPos ends the whole coroutine
                // here. By then CheckPointtoPointFinish has already run the delegate and
                // finishThrow.
                if (isAutoRemove && CheckPointtoPointFinish(targetTransform.localPosition, endPos, minimiDelegate))
                    yield break;

                bool isFinish = false;

                backLerpTimeX += Time.deltaTime;
                backLerpTimeY += Time.deltaTime;

                // Elapsed time is clamped so the last frame lands exactly on typePos. Both timers
                // advance together, so either clamp marks the phase as done.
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
                    // For the arc types, X eases in (1 - cos) and Y eases out (sin), so the object
                    // rises quickly and drifts sideways late. MoveBack swaps the two curves.
                    switch (type)
                    {
                        case ThrowObject.PointToPointType.MoveBack:
                            perc = Mathf.Sin(perc * Mathf.PI * 0.5f);
                            break;
                        case ThrowObject.PointToPointType.MoveUp:
                        case ThrowObject.PointToPointType.MoveDown:
                        case ThrowObject.PointToPointType.MinionThrow:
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
                        case ThrowObject.PointToPointType.MoveBack:
                            perc = 1f - Mathf.Cos(perc * Mathf.PI * 0.5f);
                            break;
                        case ThrowObject.PointToPointType.MoveUp:
                        case ThrowObject.PointToPointType.MoveDown:
                        case ThrowObject.PointToPointType.MinionThrow:
                            perc = Mathf.Sin(perc * Mathf.PI * 0.5f);
                            break;
                    }

                    moveToY = Mathf.Lerp(startPos.y, typePos.y, perc);
                }

                Vector3 targetPos = targetTransform.localPosition;
                // Z is forced to 0 on every frame.
                targetTransform.localPosition = new Vector3(moveToX, moveToY, 0);

                if (isFinish)
                    break;

                yield return null;
            }
        }

        
        // Second phase: both timers restart. For Basic and BasicOut no first phase ran, so the
        // lerp starts from the transform's position at this moment rather than from startPos.
        backLerpTimeX = 0f;
        backLerpTimeY = 0f;
        Vector3 targetStartPos = targetTransform.localPosition;
        while (true)
        {
            // The end point follows the creature each frame, while the lerp fraction keeps
            // advancing on time.
            if (isGuided)
            {
                if (otherCreature != null)
                {
                    endPos = UpdateTargetCreaturePos(otherCreature);
                }
                else
                {
                    endPos = targetOtherTransform.localPosition;
                }
            }
            if (isAutoRemove && CheckPointtoPointFinish(targetTransform.localPosition, endPos, minimiDelegate))
                break;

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
                // Here X eases out with sin and Y eases in with 1 - cos for MoveBack and the arc
                // types. BasicOut eases out on both axes, and Basic stays linear.
                switch (type)
                {
                    case ThrowObject.PointToPointType.MoveBack:
                        perc = Mathf.Sin(perc * Mathf.PI * 0.5f);
                        break;
                    case ThrowObject.PointToPointType.MoveUp:
                    case ThrowObject.PointToPointType.MoveDown:
                    case ThrowObject.PointToPointType.MinionThrow:
                        perc = Mathf.Sin(perc * Mathf.PI * 0.5f);
                        break;
                    case ThrowObject.PointToPointType.BasicOut:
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
                    case ThrowObject.PointToPointType.MoveBack:
                        perc = 1f - Mathf.Cos(perc * Mathf.PI * 0.5f);
                        break;
                    case ThrowObject.PointToPointType.MoveUp:
                    case ThrowObject.PointToPointType.MoveDown:
                    case ThrowObject.PointToPointType.MinionThrow:
                        perc = 1f - Mathf.Cos(perc * Mathf.PI * 0.5f);
                        break;
                    case ThrowObject.PointToPointType.BasicOut:
                        perc = Mathf.Sin(perc * Mathf.PI * 0.5f);
                        break;
                }

                moveToY = Mathf.Lerp(targetStartPos.y, endPos.y, perc);
            }

            Vector3 targetPos = targetTransform.localPosition;
            targetTransform.localPosition = new Vector3(moveToX, moveToY, 0);

            // When time runs out, the delegate fires and the info is cleared even with auto-remove
            // off; only the fade-out depends on isAutoRemove.
            if (isFinish)
            {
                if (minimiDelegate != null)
                {
                    minimiDelegate(giantMinimiThrowInfo);
                    giantMinimiThrowInfo.executeCreature = null;
                    giantMinimiThrowInfo.targetCreature = null;
                    giantMinimiThrowInfo.targtPassive = null;
                }

                if (isAutoRemove)
                {
                    finishThrow();
                }

                break;
            }
                

            yield return null;
        }
    }

    private Vector3 UpdateTargetCreaturePos(CreatureBasic targetCreature)
    {
        return SingleInstance<BattleDataManager>.Instance.getCreaturePivotPos(targetCreature);
    }

    /// <summary>
    /// Returns true once nowPos is within 10 units of finishPos, using full 3D distance. Before
    /// returning, it runs the same finish steps as the timed end: the delegate, clearing the info,
    /// then finishThrow.
    /// </summary>
    private bool CheckPointtoPointFinish(Vector3 nowPos, Vector3 finishPos, GiantMinimiDelegate minimiDelegate)
    {
        if (Vector3.Distance(nowPos, finishPos) < 10f)
        {
            if(minimiDelegate != null)
            {
                minimiDelegate(giantMinimiThrowInfo);
                giantMinimiThrowInfo.executeCreature = null;
                giantMinimiThrowInfo.targetCreature = null;
                giantMinimiThrowInfo.targtPassive = null;
            }

            finishThrow();
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Stops coroutines before destroying the object so no move or fade touches it afterwards. It
    /// also drops the creature references held here and in the throw info.
    /// </summary>
    public override void DestroyObj()
    {
        StopAllCoroutines();
        AttackerCreature = null;

        giantMinimiThrowInfo.executeCreature = null;
        giantMinimiThrowInfo.targetCreature = null;
        giantMinimiThrowInfo.targtPassive = null;

        Destroy(cachedGameObject);
    }
}
