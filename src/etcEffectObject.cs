/*
 * Shows a Spine effect for an EtcOption on a creature. Init_EtcOptionSpine or
 * InitSpinData_FromEtcOptionKey loads the skeleton and records the option. Either SetStartEffect
 * overload then registers the effect with the creature, plays the animation mirrored to the
 * creature's facing and starts UpdateRator. UpdateRator follows the creature every frame and draws
 * the effect just above it. When the animation ends, BasicFinish unregisters the effect, stops the
 * follower and hides the object.
 */
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class EtcEffectObject : PrefabBasic
{
    private EtcOption etcInfo;

    public EtcOption EtcInfo
    {
        get
        {
            return etcInfo;
        }
    }

    private bool bIsSetStarted = false;
    /// <summary>
    /// True while the second SetStartEffect overload has AniEnd subscribed, so a repeat call
    /// unsubscribes before subscribing again.
    /// </summary>
    private bool isCalledAni = false;
    /// <summary>
    /// Recorded from the IsAlreadyAdded argument and reset by BasicFinish.
    /// </summary>
    private bool bAlreadyAdded = false;

    #region Strings
    private string strValue1 = "UpdateRator";
    #endregion

    protected override void BasicAwake()
    {
        base.BasicAwake();

        if (CreatureBasic.Is3DConverting)
            cachedTransform.localRotation = Quaternion.Euler(15f, 0f, 0f);
    }

    protected override void BasicStart()
    {
        base.BasicStart();
    }

    /// <summary>
    /// Runs when the animation ends. It removes this effect from the target creature before
    /// clearing the reference, so basicTargetCreature must still be set.
    /// </summary>
    public override void BasicFinish()
    {
        base.BasicFinish();
        basicTargetCreature.RemoveEtcEffect(etcInfo, this);
        basicTargetCreature = null;
        StopCoroutine(strValue1);
        cachedGameObject.SetActive(false);
        bAlreadyAdded = false;
    }

    /// <summary>
    /// Records the option, loads the skeleton from the given bundle and starts the animation in one
    /// call. faceRight is -1 when the creature faces right, which mirrors the effect on X.
    /// </summary>
    public void SetStartEffect(CreatureBasic targetCreature, EtcOption data, string strBundle, string strData, bool isLoop = true, string strAction = "play")
    {
        basicTargetCreature = targetCreature;
        basicTargetCreature.AddEtcEffect(data, this);
        etcInfo = data;
        float faceRight = 1;
        if (targetCreature.facingRight)
            faceRight *= -1;

        SingleInstance<SpineManager>.Instance.ChangeSpine(skeleton, strBundle, strData, strAction);

        skeleton.state.SetAnimation(0, strAction, isLoop);

        skeleton.cachedTransform.localScale = new Vector3(faceRight, 1, 1);
        skeleton.IgnoreTimeScale = true;
        skeleton.SpineColor = Color.white;

        skeleton.state.End += AniEnd;

        if (isActiveAndEnabled)
        {
            StopCoroutine(strValue1);
        }

        StartCoroutine(strValue1);
    }
    /// <summary>
    /// Reuses the spine and option set earlier by Init_EtcOptionSpine. With IsAlreadyAdded true,
    /// the creature is not asked to add the effect again.
    /// </summary>
    public void SetStartEffect(CreatureBasic targetCreature, bool isLoop = true, string strAction = "play", bool IsAlreadyAdded = false)
    {
        bIsSetStarted = true;
        bAlreadyAdded = IsAlreadyAdded;
        basicTargetCreature = targetCreature;
        if (!IsAlreadyAdded)
            basicTargetCreature.AddEtcEffect(etcInfo, this);

        float faceRight = 1;
        if (targetCreature.facingRight)
            faceRight *= -1;

        if (isCalledAni == true)
        {
            isCalledAni = false;
            skeleton.state.End -= AniEnd;
        }

        skeleton.state.SetAnimation(0, strAction, isLoop);

        skeleton.cachedTransform.localScale = new Vector3(faceRight, 1, 1);
        skeleton.IgnoreTimeScale = true;
        skeleton.SpineColor = Color.white;

        skeleton.state.End += AniEnd;

        isCalledAni = true;
        bIsSetStarted = false;

        StopCoroutine(strValue1);
        StartCoroutine(strValue1);
    }

    public void AniEnd(Spine.AnimationState state, int trackIndex)
    {
        BasicFinish();
    }

    /// <summary>
    /// Renderers are cached once. addOrder is 2 for OptionKind 1 and 1 otherwise. Example: a
    /// creature at sorting order 100 puts the effect at 101, or at 102 for kind 1.
    /// </summary>
    private IEnumerator UpdateRator()
    {
        Transform thisTransform = cachedTransform;
        Renderer effectSkeletonRender = skeleton.cachedRenderer;
        Renderer creatureSkeletonRender = basicTargetCreature.skeletonAnimation.cachedRenderer;

        int addOrder = 1;
        if (etcInfo.OptionKind == 1)
            addOrder = 2;

        while (true)
        {
            // BasicFinish nulls the target, which ends this loop on its next frame.
            if (basicTargetCreature == null)
                break;

            Vector3 toPos = basicTargetCreature.PivotPos;
            // The effect sits half the collider height below the creature's pivot.
            toPos.y = toPos.y - basicTargetCreature.CreatureCol.size.y * 0.5f;
            thisTransform.localPosition = toPos;

            effectSkeletonRender.sortingOrder = creatureSkeletonRender.sortingOrder + addOrder;
            yield return null;
        }
    }

    public override void DestroyObj()
    {
        etcInfo = null;
        basicTargetCreature = null;
        Destroy(cachedGameObject);
    }

    /// <summary>
    /// Builds a bare EtcOption from the key with zero values and loads the bundle "EtcEffect_" plus
    /// the key's number, so key 5 loads "EtcEffect_5". BUFF_REFLECT_DAMAGE plays "play_hit" once;
    /// every other key loops "play".
    /// </summary>
    internal void InitSpinData_FromEtcOptionKey(ENUM_ETC_OPTION eKey)
    {
        EtcOption data = new EtcOption((int)eKey, 0, 0, 0, EtcOption.ENUM_ETC_VALUE_TYPE.DEFAULT, false);
        if (eKey == ENUM_ETC_OPTION.BUFF_REFLECT_DAMAGE)
        {
            string strEffectType = CommonNew.StrBuilder.AppendFormat("EtcEffect_{0}", (int)eKey).ToString();
            Init_EtcOptionSpine(data, strEffectType, "EtcSkeletonData", false, "play_hit");
        }
        else
        {
            string strEffectType = CommonNew.StrBuilder.AppendFormat("EtcEffect_{0}", (int)eKey).ToString();
            Init_EtcOptionSpine(data, strEffectType, "EtcSkeletonData", true, "play");
        }
    }
    /// <summary>
    /// Loads the spine and resets its scale and color without playing an animation or attaching to
    /// a creature. A SetStartEffect overload must follow to show it.
    /// </summary>
    public void Init_EtcOptionSpine(EtcOption data, string strBundle, string strData, bool isLoop = true, string strAction = "play")
    {
        etcInfo = data;

        SingleInstance<SpineManager>.Instance.ChangeSpine(skeleton, strBundle, strData, strAction);
        skeleton.cachedTransform.localScale = new Vector3(1, 1, 1);
        skeleton.IgnoreTimeScale = true;
        skeleton.SpineColor = Color.white;
    }
}
