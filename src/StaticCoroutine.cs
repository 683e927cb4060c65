/*
 * Gives code without its own MonoBehaviour a shared object to run coroutines on. It also hosts
 * three effects: spawning and tinting a particle prefab, a squash-and-stretch scale bounce, and a
 * curved move. In the curved move, X and Y are animated by separate coroutines with different
 * random timing splits. The timed effects advance with unscaledDeltaTime, so they keep moving
 * while Time.timeScale is 0. The instance is found or created on the first access to Instance, and
 * a created one survives scene loads along with its coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StaticCoroutine : MonoBehaviour
{
    private static StaticCoroutine _Instance; //단일패턴의 전역변수 인스턴스

    /// <summary>
    /// Callback that receives the animated object when a PingPong finishes.
    /// </summary>
    public delegate void PingPongCallback(GameObject obj);

    public static StaticCoroutine Instance
    {
        get
        {
            // Prefers an instance already in the scene, and builds a new GameObject kept across
            // scene loads only when none exists. A found instance is used as it is and is not
            // marked here.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(StaticCoroutine)) as StaticCoroutine;
                if (_Instance == null)
                {
                    _Instance = new GameObject("StaticCoroutine").AddComponent<StaticCoroutine>();
                    DontDestroyOnLoad(_Instance);
                }
            }

            return _Instance;
        }
    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// Runs the enumerator on this object, so the coroutine does not depend on the caller's own
    /// object staying active.
    /// </summary>
    public void startStaticCoroutine(IEnumerator www)
    {
        StartCoroutine(www);
    }

    public void stopStaticCoroutine(IEnumerator www)
    {
        // StopCoroutine stops the coroutine only when given the same enumerator object that was
        // started. A null enumerator is ignored.
        if (www != null)
        {
            StopCoroutine(www);
        }
    }

    public void StartParticleEffect(GameObject targetObject, string particlePath, Color color, Vector3 toPos, bool isColorChild = true)
    {
        // The coroutine runs up to its first yield inside this call, so the particle is created
        // and colored before this returns.
        StartCoroutine(ParticleEffectRator(targetObject, particlePath, color, toPos, isColorChild));
    }

    private IEnumerator ParticleEffectRator(GameObject targetObject, string particlePath, Color color, Vector3 toPos, bool isColorChild)
    {
        // The prefab's root must carry a ParticleControl, or the calls below throw on a null
        // reference.
        GameObject particle = Resources.Load(particlePath) as GameObject;
        particle = NGUITools.AddChild(targetObject, particle);
        particle.transform.localPosition = new Vector3(0, 0, 0);
        particle.transform.localScale = new Vector3(1, 1, 1);
        ParticleControl particleColtrol = particle.GetComponent<ParticleControl>();
        // The sorting order comes from the current popup depth with FRONT placement.
        particleColtrol.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
        particleColtrol.SetColor(false, color);

        // Set after the reset above, so toPos is the final local position under targetObject.
        particle.transform.localPosition = toPos;

        // The new particle is now a child of targetObject, so it is tinted again here, along with
        // every active ParticleControl on or below the target.
        if (isColorChild && targetObject.transform.childCount > 0)
        {
            ParticleControl[] particleList = targetObject.GetComponentsInChildren<ParticleControl>();
            for (int li = 0; li < particleList.Length; li++)
            {
                if (particleList[li] == this)
                    continue;

                particleList[li].SetColor(isColorChild, color);
            }
        }

        yield return null;
    }

    public void PingPong(GameObject targetObj, float delay = 0, bool isReverse = false, bool isRelativeSize = false, PingPongCallback finishCallback = null, float basicScaleValue = 0)
    {
        IEnumerator effect = PingPongEffectRator(targetObj, delay, isReverse, isRelativeSize, finishCallback, basicScaleValue);
        StartCoroutine(effect);
    }

    private IEnumerator PingPongEffectRator(GameObject targetObj, float delay, bool isReverse = false, bool isRelativeSize = false, PingPongCallback finishCallback = null, float basicScaleValue = 0)
    {
        if (targetObj != null)
        {
            // Waits delay seconds of unscaled time. With a delay of 0, the first check normally
            // passes without waiting a frame.
            float timer = 0;
            while (true)
            {
                timer += Time.unscaledDeltaTime;
                if (timer > delay)
                {
                    break;
                }
                yield return null;
            }

            // The base scale is read after the delay. A nonzero basicScaleValue replaces its x and
            // y, and the base scale matters only when isRelativeSize is set.
            Vector3 basicScale = targetObj.transform.localScale;
            if (basicScaleValue != 0)
            {
                basicScale.x = basicScaleValue;
                basicScale.y = basicScaleValue;
            }

            // If the object is gone or inactive after the delay, no animation runs and
            // finishCallback is not called.
            if ((targetObj != null) && (targetObj.activeSelf))
            {
                // Each keyframe takes 0.1 s, so the normal bounce lasts about 0.4 s and the
                // reverse one about 0.3 s.
                float lerpTime = 0.1f;
                float currentLerpTime = 0f;
                List<Vector2> effectVectorList = new List<Vector2>();
                // The reverse bounce squashes to 1.3 by 0.7, springs to 0.9 by 1.1, then shrinks
                // to zero. isRelativeSize multiplies these by the base scale, e.g. a base of 2
                // makes the first target 2.6 by 1.4.
                if (isReverse)
                {
                    Vector2 info;
                    if (isRelativeSize)
                    {
                        info.x = basicScale.x * 1.3f;
                        info.y = basicScale.y * 0.7f;
                    }
                    else
                    {
                        info.x = 1.3f;
                        info.y = 0.7f;
                    }
                    effectVectorList.Add(info);

                    if (isRelativeSize)
                    {
                        info.x = basicScale.x * 0.9f;
                        info.y = basicScale.y * 1.1f;
                    }
                    else
                    {
                        info.x = 0.9f;
                        info.y = 1.1f;
                    }
                    effectVectorList.Add(info);

                    info.x = 0;
                    info.y = 0;
                    effectVectorList.Add(info);
                }
                else
                {
                    // The normal bounce goes to 1.2 by 0.8, then 0.9 by 1.1, then 1.15 by 1.05,
                    // and settles at 1 by 1, or at the base scale when relative.
                    Vector2 info;
                    if (isRelativeSize)
                    {
                        info.x = basicScale.x * 1.2f;
                        info.y = basicScale.y * 0.8f;
                    }
                    else
                    {
                        info.x = 1.2f;
                        info.y = 0.8f;
                    }
                    effectVectorList.Add(info);

                    if (isRelativeSize)
                    {
                        info.x = basicScale.x * 0.9f;
                        info.y = basicScale.y * 1.1f;
                    }
                    else
                    {
                        info.x = 0.9f;
                        info.y = 1.1f;
                    }
                    effectVectorList.Add(info);
                    
                    if (isRelativeSize)
                    {
                        info.x = basicScale.x * 1.15f;
                        info.y = basicScale.y * 1.05f;
                    }
                    else
                    {
                        info.x = 1.15f;
                        info.y = 1.05f;
                    }
                    effectVectorList.Add(info);

                    if (isRelativeSize)
                    {
                        info.x = basicScale.x * 1.0f;
                        info.y = basicScale.y * 1.0f;
                    }
                    else
                    {
                        info.x = 1;
                        info.y = 1;
                    }
                    effectVectorList.Add(info);
                }
                

                for (int i = 0; i < effectVectorList.Count; i++)
                {
                    if (targetObj == null)
                        break;

                    Vector2 info = effectVectorList[i];
                    // Each segment starts from the scale actually on the object, because the loop
                    // below stops before writing the exact target.
                    float startX = targetObj.transform.localScale.x;
                    float startY = targetObj.transform.localScale.y;
                    while (true)
                    {
                        // Yields before each step, so a segment first changes the scale one frame
                        // later. A destroyed object ends the segment.
                        yield return null;

                        if (targetObj == null)
                            break;

                        currentLerpTime += Time.unscaledDeltaTime;
                        if (currentLerpTime > lerpTime)
                        {
                            currentLerpTime = lerpTime;
                            break;
                        }

                        // Sine easing makes each segment fast at first and slow at the end; at t
                        // of 0.5 the progress is about 0.71.
                        float t = currentLerpTime / lerpTime;
                        t = Mathf.Sin(t * Mathf.PI * 0.5f);

                        float scaletoX = Mathf.Lerp(startX, info.x, t);
                        float scaletoY = Mathf.Lerp(startY, info.y, t);

                        // Z scale is forced to 1, whatever it was before.
                        targetObj.transform.localScale = new Vector3(scaletoX, scaletoY, 1);
                    }

                    currentLerpTime = 0f;
                }

                // This also runs when the object was destroyed mid-bounce, so the callback may
                // receive a destroyed reference.
                if (finishCallback != null)
                {
                    finishCallback(targetObj);
                }
            }
        }
    }

    #region PointToPoint
    /// <summary>
    /// X and Y run as two coroutines over the same duration, and only the Y coroutine calls
    /// finishDelegate, when its second phase completes. tumDistance sets each axis's waypoint
    /// offset.
    /// </summary>
    public void setPoinyToMove(Common_Cached target, Vector3 startPos, Vector3 endPos, Vector2 tumDistance, float duration, System.Action finishDelegate)
    {
        StartCoroutine(PointToPointMoveX(target, startPos, endPos, tumDistance.x, duration));
        StartCoroutine(PointToPointMoveY(target, startPos, endPos, tumDistance.y, duration, finishDelegate));
    }

    private IEnumerator PointToPointMoveX(Common_Cached target, Vector3 startPos, Vector3 endPos, float tumDistanceX, float lerpTime)
    {
        // Random.Range(2, 5) on ints yields 2 to 4, so X reaches its waypoint after 20 to 40
        // percent of the time. For example, a duration of 1 with a draw of 3 gives 0.3 s out and
        // 0.7 s back.
        float lerpTime1 = lerpTime * Random.Range(2, 5) * 0.1f;
        float lerpTime2 = lerpTime - lerpTime1;
        float currentLerpTime = 0f;
        int moveXStatus = 0;
        // The X waypoint is offset from the start position, while the Y waypoint is offset from
        // the end position.
        float moveToSideX = startPos.x + tumDistanceX;
        float moveToX = 0;
        while (true)
        {
            switch (moveXStatus)
            {
                // 처음위치 ==> X 이동 해주는 위치.
                case 0:
                    {
                        bool isEnd = false;

                        currentLerpTime += Time.unscaledDeltaTime;
                        if (currentLerpTime > lerpTime1)
                        {
                            currentLerpTime = lerpTime1;
                            isEnd = true;
                        }

                        if (currentLerpTime <= lerpTime1)
                        {
                            float t = currentLerpTime / lerpTime1;
                            // Eases out toward the waypoint. When the phase ends, currentLerpTime
                            // is clamped, t becomes exactly 1, and the waypoint itself is written.
                            t = Mathf.Sin(t * Mathf.PI * 0.5f);
                            moveToX = Mathf.Lerp(startPos.x, moveToSideX, t);
                        }

                        if (isEnd == true)
                        {
                            moveXStatus = 1;
                            currentLerpTime = 0f;
                        }
                    }
                    break;

                // X 이동해주는 위치 ==> 마지막 위치
                case 1:
                    {
                        bool isEnd = false;

                        currentLerpTime += Time.unscaledDeltaTime;
                        if (currentLerpTime > lerpTime2)
                        {
                            currentLerpTime = lerpTime2;
                            isEnd = true;
                        }

                        if (currentLerpTime <= lerpTime2)
                        {
                            float t = currentLerpTime / lerpTime2;
                            // Eases in from the waypoint: one minus cosine starts slowly and
                            // speeds up toward endPos.x.
                            t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                            moveToX = Mathf.Lerp(moveToSideX, endPos.x, t);
                        }

                        if (isEnd == true)
                        {
                            moveXStatus = 2;
                        }
                    }
                    break;
            }

            if (moveXStatus >= 2)
            {
                break;
            }

            Vector3 targetPos = target.cachedTransform.localPosition;
            // Writes only X and keeps the current Y, so the Y coroutine can run alongside it. Z is
            // set to 0.
            target.cachedTransform.localPosition = new Vector3(moveToX, targetPos.y, 0);

            yield return null;
        }
    }

    private IEnumerator PointToPointMoveY(Common_Cached target, Vector3 startPos, Vector3 endPos, float tumDistanceY, float lerpTime, System.Action finishDelegate)
    {
        // Uses 6 to 8 tenths of the duration, so Y heads toward its waypoint for longer than X
        // does, which makes the path curve.
        float lerpTime1 = lerpTime * Random.Range(6, 9) * 0.1f;
        float lerpTime2 = lerpTime - lerpTime1;
        float currentLerpTime = 0f;
        int moveYStatus = 0;
        // For example, an end y of 100 with a tumDistance.y of 30 gives a waypoint of 130, which Y
        // approaches before settling back to 100.
        float moveToSideY = endPos.y + tumDistanceY;
        float moveToY = 0;
        while (true)
        {
            switch (moveYStatus)
            {
                // 처음위치 ==> Y 이동 해주는 위치.
                case 0:
                    {
                        bool isEnd = false;

                        currentLerpTime += Time.unscaledDeltaTime;
                        if (currentLerpTime > lerpTime1)
                        {
                            currentLerpTime = lerpTime1;
                            isEnd = true;
                        }

                        if (currentLerpTime <= lerpTime1)
                        {
                            float t = currentLerpTime / lerpTime1;
                            t = Mathf.Sin(t * Mathf.PI * 0.5f);
                            moveToY = Mathf.Lerp(startPos.y, moveToSideY, t);
                        }

                        if (isEnd == true)
                        {
                            moveYStatus = 1;
                            currentLerpTime = 0f;
                        }
                    }
                    break;

                // Y 이동해주는 위치 ==> 마지막 위치
                case 1:
                    {
                        bool isEnd = false;

                        currentLerpTime += Time.unscaledDeltaTime;
                        if (currentLerpTime > lerpTime2)
                        {
                            currentLerpTime = lerpTime2;
                            isEnd = true;
                        }

                        if (currentLerpTime <= lerpTime2)
                        {
                            float t = currentLerpTime / lerpTime2;
                            t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                            moveToY = Mathf.Lerp(moveToSideY, endPos.y, t);
                        }

                        if (isEnd == true)
                        {
                            moveYStatus = 2;

                            if (finishDelegate != null)
                            {
                                // Runs on the frame Y finishes. X runs on its own timer of equal
                                // total length and may still have a frame left.
                                finishDelegate();
                            }
                        }
                    }
                    break;
            }

            if (moveYStatus >= 2)
            {
                break;
            }

            Vector3 targetPos = target.cachedTransform.localPosition;
            // Writes only Y, keeping the X that the other coroutine set.
            target.cachedTransform.localPosition = new Vector3(targetPos.x, moveToY, 0);
            yield return null;
        }
    }
    #endregion
}
