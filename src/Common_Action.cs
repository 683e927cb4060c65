/*
 * Runs tween coroutines on this component in three slots: move, scale and alpha. Each slot is held
 * in its own field, so the three can run together, and a new request in a slot stops the previous
 * one. Each coroutine waits out its delay, reads the start value, derives the end from actionTo
 * (absolute) or actionBy (relative), then advances an eased t from 0 to 1 every frame before
 * snapping to the exact end. At the finish it clears its slot before calling the finish delegate
 * with the target's GameObject, so the delegate may start a new action in that same slot. Requests
 * made while this GameObject is inactive are dropped, and their delegate never runs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 액션만 붙일 수 있도록 단순화한 액션 클래스.
/// Move/Scale은 별도의 코루틴으로 관리해서 따로 동작 가능
/// </summary>
public class Common_Action : Common_Cached
{
    /// <summary>
    /// A null slot means it is idle. Stop* methods set it to null, and so does the coroutine itself
    /// when it finishes.
    /// </summary>
    private IEnumerator actionMoveRator = null;
    private IEnumerator actionScaleRator = null;
    private IEnumerator actionAlphaRator = null;

    //============================================
    // Public Methods
    //============================================
    public void ActionMove(ActionKind kind, ActionType type, ActionEaseType easeType, Common_Cached targetCached, Vector3 moveVec, float delay, float duration, ActionFinishDelegate finishDelefate = null, bool isIgnoreTimeScale = false, bool isLocal = true, float speedValue = 1f)
    {
        // Only this GameObject's own active flag is checked. When it is off, the request is
        // silently skipped.
        if (cachedGameObject.activeSelf)
        {
            // Stops the previous move first, so this component never drives two moves at once.
            StopMoveAction(); // 기존 액션 종료

            // The coroutine runs on this component while moving another object's transform.
            // Stopping or deactivating this object ends the tween wherever the target happens to
            // be.
            actionMoveRator = ActionRator(kind, type, easeType, targetCached.cachedTransform, moveVec, delay, duration, finishDelefate, isIgnoreTimeScale, isLocal, speedValue);
            StartCoroutine(actionMoveRator);
        }
    }

    public void ActionScale(ActionKind kind, ActionType type, ActionEaseType easeType, Common_Cached targetCached, Vector3 scaleVec, float delay, float duration, ActionFinishDelegate finishDelefate = null, bool isIgnoreTimeScale = false, float speedValue = 1f)
    {
        if (cachedGameObject.activeSelf)
        {
            StopScaleAction(); // 기존 액션 종료

            // Scale always uses localScale, so isLocal is passed as true.
            actionScaleRator = ActionRator(kind, type, easeType, targetCached.cachedTransform, scaleVec, delay, duration, finishDelefate, isIgnoreTimeScale, true, speedValue);
            StartCoroutine(actionScaleRator);
        }
    }

    public void ActionAlpha(ActionType type, ActionEaseType easeType, UIWidget targetWiget, float alphaValue, float delay, float duration, ActionFinishDelegate finishDelefate = null, bool isIgnoreTimeScale = false)
    {
        if (cachedGameObject.activeSelf)
        {
            // Both alpha overloads share one slot, so fading a widget stops a running Spine fade
            // on this component, and the reverse.
            StopAlphaAction(); // 기존 액션 종료

            actionAlphaRator = ActionAlphaRator(type, easeType, targetWiget, alphaValue, delay, duration, finishDelefate, isIgnoreTimeScale);
            StartCoroutine(actionAlphaRator);
        }
    }

    public void ActionAlpha(ActionType type, ActionEaseType easeType, SkeletonAnimation targetSkeleton, float alphaValue, float delay, float duration, ActionFinishDelegate finishDelefate, bool isIgnoreTimeScale)
    {
        if (cachedGameObject.activeSelf)
        {
            StopAlphaAction(); // 기존 액션 종료

            actionAlphaRator = ActionAlphaRator(type, easeType, targetSkeleton, alphaValue, delay, duration, finishDelefate, isIgnoreTimeScale);
            StartCoroutine(actionAlphaRator);
        }
    }

    public void StopMoveAction()
    {
        // Stopping leaves the target where it is. There is no snap to the end value and no finish
        // delegate.
        if (actionMoveRator != null)
            StopCoroutine(actionMoveRator);
        actionMoveRator = null;
    }

    public void StopScaleAction()
    {
        if (actionScaleRator != null)
            StopCoroutine(actionScaleRator);
        actionScaleRator = null;
    }

    public void StopAlphaAction()
    {
        if (actionAlphaRator != null)
            StopCoroutine(actionAlphaRator);
        actionAlphaRator = null;
    }

    public void StopAllActions()
    {
        // Stops all three slots. Targets stay at their current values.
        StopMoveAction();
        StopScaleAction();
        StopAlphaAction();
    }

    #region Action Functions
    //============================================
    // Action Functions
    //============================================
    /// <summary>
    /// localPosition & localScale ActionRator
    /// </summary>
    private IEnumerator ActionRator(ActionKind kind, ActionType type, ActionEaseType easeType, Transform targetTrans, Vector3 vecInfo, float delay, float duration, ActionFinishDelegate finishDelefate, bool isIgnoreTimeScale, bool isLocal, float speedValue)
    {
        // Delay
        float timer = 0f;
        // Time is added before the comparison, so a delay of 0 exits here on the same frame
        // without yielding. speedValue also scales the delay; for example, delay 1 at speed 2
        // takes about half a second.
        while (true)
        {
            if (isIgnoreTimeScale)
                timer += Time.unscaledDeltaTime * speedValue;
            else
                timer += Time.deltaTime * speedValue;

            if (timer >= delay)
                break;

            yield return null;
        }

        // Lerp Values
        float lerpTime = duration;

        // Current Time
        float currentLerpTime = 0f;

        // Action Values (Start->Finish)
        Vector3 startValue = Vector3.zero;
        Vector3 finishValue = Vector3.zero;

        // The start is read after the delay, so the tween begins from wherever the target is at
        // that moment, not where it was when the action was requested.
        switch (kind)
        {
            case ActionKind.move:
                {
                    if (isLocal)
                        startValue = targetTrans.localPosition;
                    else
                        startValue = targetTrans.position;
                }
                break;
            case ActionKind.scale:
                {
                    startValue = targetTrans.localScale;
                }
                break;
        }

        // For actionBy, moving from (10,0,0) by (0,100,0) ends at (10,100,0). Unlike alpha, no
        // clamping is applied.
        switch (type)
        {
            case ActionType.actionTo: // ActionTo : vecInfo를 목표값으로 한다.
                {
                    finishValue = vecInfo;
                }
                break;
            case ActionType.actionBy: // ActionBy : 현재값에 vecInfo를 더해서 목표값으로 한다.
                {
                    finishValue = startValue + vecInfo;
                }
                break;
        }

        // 액션 시작
        bool isFinish = false;
        while (true)
        {
            isFinish = false;

            // Time advances before the first value is applied, so t is already above 0 on the
            // first frame.
            if (isIgnoreTimeScale)
                currentLerpTime += Time.unscaledDeltaTime * speedValue;
            else
                currentLerpTime += Time.deltaTime * speedValue;

            // We want to lerp until at least timeToLerp, and then set our position to the target
            if (currentLerpTime > lerpTime)
            {
                // Clamping makes the last frame land exactly on t = 1. For example, with a
                // duration of 0.5 and 0.2 s frames, time runs 0.2, 0.4, then 0.6 clamped to 0.5,
                // and the action finishes on the third frame.
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            // t : lerp's value
            float t = currentLerpTime / lerpTime;
            // At t = 0.5, easeIn gives about 0.293, easeOut about 0.707, and easeInOut 0.5. At t =
            // 0.25, easeInOut gives 0.15625. linear has no case, so t stays raw.
            switch (easeType)
            {
                case ActionEaseType.easeIn: t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f); break; // Ease-in
                case ActionEaseType.easeOut: t = Mathf.Sin(t * Mathf.PI * 0.5f); break; // Ease-out
                case ActionEaseType.easeInOut: t = t * t * (3f - 2f * t); break; // Ease-inout
            }

            // ActionKind에 따른 연산 수행
            switch (kind)
            {
                case ActionKind.move:
                    {
                        if (isLocal)
                            targetTrans.localPosition = Vector3.Lerp(startValue, finishValue, t);
                        else
                            targetTrans.position = Vector3.Lerp(startValue, finishValue, t);
                    }
                    break;
                // Any kind other than move lands here and scales.
                default:
                    {
                        targetTrans.localScale = Vector3.Lerp(startValue, finishValue, t);
                    }
                    break;
            }

            if (isFinish)
            {
                IEnumerator ir = null;
                GameObject go = targetTrans.gameObject;

                switch (kind)
                {
                    case ActionKind.move:
                        {
                            // Writes finishValue directly, so float error in the eased t cannot
                            // leave the target slightly off.
                            if (isLocal)
                                targetTrans.localPosition = finishValue;
                            else
                                targetTrans.position = finishValue;

                            // The slot is cleared before the delegate runs. A later StopMoveAction
                            // then does nothing, and the delegate can start a new move.
                            actionMoveRator = ir;
                        }
                        break;
                    default:
                        {
                            targetTrans.localScale = finishValue;
                            actionScaleRator = ir;
                        }
                        break;
                }

                if (finishDelefate != null)
                    finishDelefate(go); // Delegate로 종료 알려줌

                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// UIWidget의 Alpha값을 제어하기 위한 ActionRator
    /// </summary>
    private IEnumerator ActionAlphaRator(ActionType type, ActionEaseType easeType, UIWidget targetWiget, float toAlpha, float delay, float duration, ActionFinishDelegate finishDelefate, bool isIgnoreTimeScale)
    {
        // When ignoring time scale, the delay is counted in unscaled time. Otherwise
        // WaitForSeconds waits in scaled time. Unlike ActionRator, alpha has no speedValue.
        if (isIgnoreTimeScale)
        {
            // Delay
            float timer = 0f;
            while (true)
            {
                timer += Time.unscaledDeltaTime;

                if (timer >= delay)
                    break;

                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(delay);
        }

        // Lerp Values
        float lerpTime = duration;

        // Current Time
        float currentLerpTime = 0f;

        // Action Values (Start->Finish)
        float startValue = targetWiget.alpha;
        // Starts equal to the start alpha, so a type that sets nothing leaves the alpha unchanged.
        float finishValue = startValue;

        switch (type)
        {
            case ActionType.actionTo: // ActionTo : toAlpha를 목표값으로 한다.
                {
                    finishValue = toAlpha;
                }
                break;
            case ActionType.actionBy: // ActionBy : 현재값에 toAlpha를 더해서 목표값으로 한다.
                {
                    finishValue = startValue + toAlpha;

                    // Only actionBy is clamped to the 0 to 1 range; for example, 0.8 + 0.5 gives 1
                    // and 0.3 − 0.5 gives 0. An actionTo target is used as given.
                    if (finishValue >= 1f)
                        finishValue = 1f;
                    else if (finishValue < 0f)
                        finishValue = 0f;
                }
                break;
        }

        // 액션 시작
        bool isFinish = false;
        while (true)
        {
            isFinish = false;

            if (isIgnoreTimeScale)
                currentLerpTime += Time.unscaledDeltaTime;
            else
                currentLerpTime += Time.deltaTime;

            // We want to lerp until at least timeToLerp, and then set our position to the target
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            // t : lerp's value
            float t = currentLerpTime / lerpTime;
            switch (easeType)
            {
                case ActionEaseType.easeIn: t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f); break; // Ease-in
                case ActionEaseType.easeOut: t = Mathf.Sin(t * Mathf.PI * 0.5f); break; // Ease-out
                case ActionEaseType.easeInOut: t = t * t * (3f - 2f * t); break; // Ease-inout
            }

            // 알파값 계산
            targetWiget.alpha = Mathf.Lerp(startValue, finishValue, t);

            if (isFinish)
            {
                // Snaps to the exact target alpha after the eased step.
                targetWiget.alpha = finishValue;

                IEnumerator ir = null;
                GameObject go = targetWiget.cachedGameObject;

                // Clears the shared alpha slot before notifying, with the same reason as the move
                // slot.
                actionAlphaRator = ir;

                if (finishDelefate != null)
                    finishDelefate(go); // Delegate로 종료 알려줌

                break;
            }

            yield return null;
        }
    }


    /// <summary>
    /// Spine의 Alpha값을 제어하기 위한 ActionRator
    /// </summary>
    private IEnumerator ActionAlphaRator(ActionType type, ActionEaseType easeType, SkeletonAnimation targetSkeleton, float toAlpha, float delay, float duration, ActionFinishDelegate finishDelefate, bool isIgnoreTimeScale)
    {
        if (isIgnoreTimeScale)
        {
            // Delay
            float timer = 0f;
            while (true)
            {
                timer += Time.unscaledDeltaTime;

                if (timer >= delay)
                    break;

                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(delay);
        }

        // Lerp Values
        float lerpTime = duration;

        // Current Time
        float currentLerpTime = 0f;

        // Action Values (Start->Finish)
        float startValue = targetSkeleton.SpineColor.a;
        // A local copy of the colour. RGB is kept and only alpha changes, and a change takes
        // effect only when it is assigned back to SpineColor.
        Color startColor = targetSkeleton.SpineColor;
        float finishValue = startValue;

        switch (type)
        {
            case ActionType.actionTo: // ActionTo : toAlpha를 목표값으로 한다.
                {
                    finishValue = toAlpha;
                }
                break;
            case ActionType.actionBy: // ActionBy : 현재값에 toAlpha를 더해서 목표값으로 한다.
                {
                    finishValue = startValue + toAlpha;

                    if (finishValue >= 1f)
                        finishValue = 1f;
                    else if (finishValue < 0f)
                        finishValue = 0f;
                }
                break;
        }

        // 액션 시작
        bool isFinish = false;
        while (true)
        {
            isFinish = false;

            if (isIgnoreTimeScale)
                currentLerpTime += Time.unscaledDeltaTime;
            else
                currentLerpTime += Time.deltaTime;

            // We want to lerp until at least timeToLerp, and then set our position to the target
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            // t : lerp's value
            float t = currentLerpTime / lerpTime;
            switch (easeType)
            {
                case ActionEaseType.easeIn: t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f); break; // Ease-in
                case ActionEaseType.easeOut: t = Mathf.Sin(t * Mathf.PI * 0.5f); break; // Ease-out
                case ActionEaseType.easeInOut: t = t * t * (3f - 2f * t); break; // Ease-inout
            }

            // 알파값 계산
            startColor.a = Mathf.Lerp(startValue, finishValue, t);
            // Written back every frame so the skeleton shows each intermediate alpha.
            targetSkeleton.SpineColor = startColor;

            if (isFinish)
            {
                startColor.a = finishValue;
                // The final exact alpha, assigned back in the same way.
                targetSkeleton.SpineColor = startColor;

                IEnumerator ir = null;
                GameObject go = targetSkeleton.cachedGameObject;

                actionAlphaRator = ir;

                if (finishDelefate != null)
                    finishDelefate(go); // Delegate로 종료 알려줌

                break;
            }

            yield return null;
        }
    }
    #endregion
}

/// <summary>
/// Only move is matched explicitly in ActionRator; every other kind takes the scale branch.
/// </summary>
public enum ActionKind { move, scale }
/// <summary>
/// actionTo treats the value as the target; actionBy adds it to the start value.
/// </summary>
public enum ActionType { actionTo, actionBy }
/// <summary>
/// linear has no case in the easing switches, so t is used unchanged.
/// </summary>
public enum ActionEaseType { linear, easeIn, easeOut, easeInOut }
/// <summary>
/// Called once, when an action completes; it is not called when the action is stopped early.
/// </summary>
public delegate void ActionFinishDelegate(GameObject targetObj);
