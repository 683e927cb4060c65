/*
 * Plays a layered Spine summon animation for one giant, then hands control back through a
 * delegate. SetGiantSummonInfo stores the delegate, side, position and giant number, loads
 * giant-specific data for the face, eye and symbol layers and shared data for the rest, sets draw
 * order, hides six layers and preloads two sound clips. SetGiantStartEffect shows the object,
 * starts the summon music and first animations, and subscribes the handlers that chain the layers.
 * The start effect reveals the stein layers, the pupil starts the face, and the face's actFinish
 * calls the delegate and hides the object. ClickPass jumps straight to that ending.
 */
using UnityEngine;
using System.Collections;

public class GiantSummonMaker: Common_Cached
{
    /// <summary>
    /// Saved by SetGiantSummonInfo and passed back unchanged to the delegate when the summon ends.
    /// </summary>
    SceneControl.GiantStartDelegate giantStartDelegate;
    bool isAlianceInfo;
    Vector3 frontMyTeamInfo;
    int giantNo = 0;

    public SkeletonAnimation effectSkeleton_start_effect;
    public SkeletonAnimation effectSkeleton_giant_face;
    public SkeletonAnimation effectSkeleton_stein_hair;
    public SkeletonAnimation effectSkeleton_stein_eye;
    public SkeletonAnimation effectSkeleton_stein_eye_simbol;
    public SkeletonAnimation effectSkeleton_stein_pupill;
    public SkeletonAnimation effectSkeleton_stein_face;

    /// <summary>
    /// Handle of the running face-scale coroutine, kept so a repeated pupil event stops the old one
    /// before starting another.
    /// </summary>
    IEnumerator giantRutineRator = null;
    public UIButton passButton;

    /// <summary>
    /// strValue1 marks event names that carry a sound; strValue2 is formatted with the giant
    /// number, so 3 gives Sound_GamePlay_GiantSummonFace_3.
    /// </summary>
    string strValue1 = "sound/";
    string strValue2 = "Sound_GamePlay_GiantSummonFace_{0}";
    string strValue3 = "Sound_GamePlay_GiantSummon_SummonCommon";
    string strValue4 = "Sound_BackGround_PlayGame_Basic";
    string strValue5 = "summon_giant_bgm";
    string strValue6 = "play";

    void Update()
    {
        bool checkFlg = false;
        int touchNo = 0;

        // Only when fewer than three touches are down does it look for the first touch that ended
        // this frame; the flag and index stay local to the frame.
        if (Input.touchCount < 3)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    checkFlg = true;
                    touchNo = i;
                    break;
                }
            }
        }
    }

    public void SetGiantSummonInfo(int giantNo, SceneControl.GiantStartDelegate startDelegate,bool isAliance, Vector3 frontMyTeam)
    {
        // The pass button is hidden when the player's ScenarioNo is 0 and shown otherwise.
        if(MonoSingleInstance<AccountManager>.Instance.Player.ScenarioNo == 0)
        {
            passButton.cachedGameObject.SetActive(false);
        }
        else
        {
            passButton.cachedGameObject.SetActive(true);
        }

        giantStartDelegate = startDelegate;
        isAlianceInfo = isAliance;
        frontMyTeamInfo = frontMyTeam;
        this.giantNo = giantNo;

        // Per-giant skeleton names: giantNo 3 gives GiantSummonEffect_GiantFace_3. The other four
        // layers load the same data for every giant.
        string giantFaceName = CommonNew.StrBuilder.AppendFormat("GiantSummonEffect_GiantFace_{0}",giantNo).ToString();
        string steinEyeName = CommonNew.StrBuilder.AppendFormat("GiantSummonEffect_SteinEye_{0}", giantNo).ToString();
        string giantSimbolName = CommonNew.StrBuilder.AppendFormat("GiantSummonEffect_GiantSimbol_{0}", giantNo).ToString();
        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_giant_face, giantFaceName, "GiantSummonSkeletonData");
        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_stein_eye, steinEyeName, "SteinEye");
        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_stein_eye_simbol, giantSimbolName, "giant_summon_simbolSkeletonData");        
        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_stein_face, "GiantSummonEffect_SteinFace", "SteinFace");
        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_start_effect, "GiantSummonEffect_StartEffect", "StartEffect");
        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_stein_pupill, "GiantSummonEffect_SteinPupill", "SteinPupill");
        SingleInstance<SpineManager>.Instance.ChangeSpine(effectSkeleton_stein_hair, "GiantSummonEffect_SteinHair", "SteinHair");
        // Face scale starts at 1 here; SetGiantStartEffect raises it to 2, and the pupil's event
        // eases it back to 1.
        effectSkeleton_giant_face.cachedTransform.localScale = new Vector3(1, 1, 1);

        effectSkeleton_start_effect.isPreventBattleSpeedValue = true;
        effectSkeleton_giant_face.isPreventBattleSpeedValue = true;
        effectSkeleton_stein_face.isPreventBattleSpeedValue = true;
        effectSkeleton_stein_eye.isPreventBattleSpeedValue = true;
        effectSkeleton_stein_pupill.isPreventBattleSpeedValue = true;
        effectSkeleton_stein_hair.isPreventBattleSpeedValue = true;
        effectSkeleton_stein_eye_simbol.isPreventBattleSpeedValue = true;

        // Within the sorting layer, higher orders draw on top: the start effect at the back, then
        // the giant face, then the stein layers, with the symbol in front.
        effectSkeleton_start_effect.cachedRenderer.sortingOrder = 1;
        effectSkeleton_giant_face.cachedRenderer.sortingOrder = 2;
        effectSkeleton_stein_face.cachedRenderer.sortingOrder = 7;
        effectSkeleton_stein_eye.cachedRenderer.sortingOrder = 8;
        effectSkeleton_stein_pupill.cachedRenderer.sortingOrder = 9;
        effectSkeleton_stein_hair.cachedRenderer.sortingOrder = 10;
        effectSkeleton_stein_eye_simbol.cachedRenderer.sortingOrder = 11;

        // Six layers start transparent; the symbol layer is not included and keeps its current
        // colour.
        effectSkeleton_start_effect.SpineColor = new Color(1f, 1f, 1f, 0f);
        effectSkeleton_giant_face.SpineColor = new Color(1f, 1f, 1f, 0f);
        effectSkeleton_stein_face.SpineColor = new Color(1f, 1f, 1f, 0f);
        effectSkeleton_stein_eye.SpineColor = new Color(1f, 1f, 1f, 0f);
        effectSkeleton_stein_pupill.SpineColor = new Color(1f, 1f, 1f, 0f);
        effectSkeleton_stein_hair.SpineColor = new Color(1f, 1f, 1f, 0f);

        // Every layer has IgnoreTimeScale set, in line with the unscaled time used by the
        // face-scale coroutine.
        effectSkeleton_start_effect.IgnoreTimeScale = true;
        effectSkeleton_stein_eye_simbol.IgnoreTimeScale = true;
        effectSkeleton_giant_face.IgnoreTimeScale = true;
        effectSkeleton_giant_face.timeScaleRate = 0.83f;
        effectSkeleton_stein_face.IgnoreTimeScale = true;
        effectSkeleton_stein_eye.IgnoreTimeScale = true;
        effectSkeleton_stein_pupill.IgnoreTimeScale = true;
        effectSkeleton_stein_hair.IgnoreTimeScale = true;

        string audioName1 = CommonNew.StrBuilder.AppendFormat(strValue2, giantNo).ToString();
        // Both clips are requested ahead of time with no callback, under the same names SoundEvent
        // later plays from.
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>(audioName1, null);
        string audioName2 = strValue3;
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<AudioClip>(audioName2, null);
    }

    public void SetGiantStartEffect()
    {
        cachedGameObject.SetActive(true);

        Vector2 screen_size = SingleInstance<PopupManager>.Instance.ScreenSize;

        SingleInstance<SoundManager>.Instance.playBackGround(strValue4, strValue5);

        float size_rate = 1.0f;

        float window_size = 1382;

        if (screen_size.x < window_size) //--보정범위 체크 
            size_rate = screen_size.x / window_size;

        // Doubling the face scale sets the starting size for the shrink that the pupil's event1
        // begins.
        effectSkeleton_giant_face.cachedTransform.localScale = new Vector3(2f, 2f, 1f);

        effectSkeleton_start_effect.state.events.Clear(true);
        effectSkeleton_giant_face.state.events.Clear(true);
        effectSkeleton_stein_pupill.state.events.Clear(true);

        // Each handler reacts to named events from its own skeleton, forming the chain that
        // reveals the layers in order.
        effectSkeleton_start_effect.state.Event += AniEventStartEffect;
        effectSkeleton_giant_face.state.Event += AniEventEffectGiantFace;
        effectSkeleton_stein_pupill.state.Event += AniEventSteinPupill;

        effectSkeleton_start_effect.SpineColor = new Color(1f, 1f, 1f, 1f);
        // The third SetAnimation argument is the loop flag, so both animations play once.
        effectSkeleton_start_effect.state.SetAnimation(0, strValue6, false);
        effectSkeleton_stein_eye_simbol.state.SetAnimation(0, "play", false);        
    }

    /// <summary>
    /// Eases targetSkeleton's scale from its current value to toScale over 5 seconds of unscaled
    /// time with a sine ease-out. For example, at 2.5 s, t = sin(0.5·π/2) ≈ 0.707, so a face going
    /// from 2 to 1 is at about 1.29.
    /// </summary>
    IEnumerator StartEffectGiantRator(SkeletonAnimation targetSkeleton, Vector3 toScale)
    {
        float lerpTime = 5f;
        float currentLerpTime = 0f;
        Vector3 startScale = targetSkeleton.cachedTransform.localScale;
        Vector3 endScale = toScale;

        while (true)
        {
            bool isFinish = false;

            // 보간 시간 업데이트.
            currentLerpTime += Time.unscaledDeltaTime;
            // Clamping makes the last frame use exactly t = 1, and the explicit assignment then
            // sets the end scale before leaving.
            if (currentLerpTime > lerpTime)
            {
                //-------------------------오버플로수단------------------------
                currentLerpTime = lerpTime;
                isFinish = true;
            }

            // 보간 퍼센테이지 계산.
            float t = currentLerpTime / lerpTime;
            t = Mathf.Sin(t*Mathf.PI*0.5f);

            targetSkeleton.cachedTransform.localScale = Vector3.Lerp(startScale, endScale, t);

            // 작업 종료로 판정되는 조건.
            if (isFinish == true)
            {
                targetSkeleton.cachedTransform.localScale = endScale;
                break;
            }
            yield return null;
        }
    }

    private void SoundEvent(string eventName, int skeletonNo)
    {
        // The part after the first slash names the sound, so an event named sound/roar plays roar.
        // Skeleton 2, the giant face, uses the giant's own clip bundle; the others use the common
        // summon bundle.
        if (eventName.Contains(strValue1))
        {
            string[] strVector = eventName.Split('/');
            string bundlePath = string.Empty;

            if (skeletonNo == 2)
            {
                bundlePath = CommonNew.StrBuilder.AppendFormat(strValue2, giantNo).ToString();
            }
            else
            {
                bundlePath = strValue3;
            }

            if (!string.IsNullOrEmpty(bundlePath))
            {
                SingleInstance<SoundManager>.Instance.playEffect(bundlePath, strVector[1]);
            }
        }
    }

    public void AniEventStartEffect(Spine.AnimationState state,int trackIndex, Spine.Event e)
    {
        var animationName = state.GetCurrent(trackIndex).animation.name;
        var eventName = e.ToString();
        
        // Only event1 is acted on: it makes the four stein layers visible and plays each of them
        // once.
        switch (eventName)
        {
            case "event1":
                effectSkeleton_stein_hair.SpineColor = new Color(1f, 1f, 1f, 1f);
                effectSkeleton_stein_hair.state.SetAnimation(0, strValue6, false);

                effectSkeleton_stein_face.SpineColor = new Color(1f, 1f, 1f, 1f);
                effectSkeleton_stein_face.state.SetAnimation(0, strValue6, false);

                effectSkeleton_stein_eye.SpineColor = new Color(1f, 1f, 1f, 1f);
                effectSkeleton_stein_eye.state.SetAnimation(0, strValue6, false);

                effectSkeleton_stein_pupill.SpineColor = new Color(1f, 1f, 1f, 1f);
                effectSkeleton_stein_pupill.state.SetAnimation(0, strValue6, false);
                break;
        }
    }

    public void AniEventEffectGiantFace(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        var animationName = state.GetCurrent(trackIndex).animation.name;
        var eventName = e.ToString();

        // Face events may carry sounds from the giant-specific bundle.
        SoundEvent(eventName, 2);

        switch (eventName)
        {
            // actFinish ends the summon: the delegate receives the stored side and position, then
            // the object is deactivated, which in Unity also stops its coroutines.
            case "actFinish":
                if (giantStartDelegate != null)
                {
                    giantStartDelegate(isAlianceInfo, frontMyTeamInfo);
                }
                cachedGameObject.SetActive(false);
                break;
        }
    }

    public void AniEventSteinPupill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        var animationName = state.GetCurrent(trackIndex).animation.name;
        var eventName = e.ToString();

        // Pupil events play sounds from the common bundle.
        SoundEvent(eventName, 4);

        switch (eventName)
        {
            case "event1":
                // Any earlier scale coroutine is stopped first so two never drive the face scale
                // at once; then the face becomes visible and plays once while it shrinks.
                if (giantRutineRator != null)
                {
                    StopCoroutine(giantRutineRator);
                    giantRutineRator = null;
                }
                giantRutineRator = StartEffectGiantRator(effectSkeleton_giant_face, new Vector3(1f, 1f, 1f));
                StartCoroutine(giantRutineRator);

                effectSkeleton_giant_face.SpineColor = new Color(1f, 1f, 1f, 1f);
                effectSkeleton_giant_face.state.SetAnimation(0, strValue6, false);
                break;
        }
    }

    /// <summary>
    /// Skipping gives the same ending as actFinish without waiting for the animations.
    /// </summary>
    public void ClickPass()
    {
        if (giantStartDelegate != null)
        {
            giantStartDelegate(isAlianceInfo, frontMyTeamInfo);
        }
        cachedGameObject.SetActive(false);
    }
}
