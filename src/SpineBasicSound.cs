/*
 * Plays effect sounds for Spine animation events whose name contains "sound/", and offers an
 * animation-start hook for subclasses. The handlers are attached in Start and attached again
 * whenever the skeleton raises CallbackReset.
 */
using UnityEngine;

public class SpineBasicSound : MonoBehaviour
{
    public string BundleName;
    public bool IsLocalization;

    SkeletonAnimation Spine;

    void Start()
    {
        Spine = GetComponent<SkeletonAnimation>();
        SetEvent();

        Spine.CallbackReset += SetEvent;
    }

    void SetEvent()
    {
        // With no state yet, nothing is attached, and the CallbackReset path gets another try.
        if (Spine.state != null)
        {
            Spine.state.Event += EventFunc;
            Spine.state.Start += EventStartFunc;
        }
    }

    /// <summary>
    /// 시작 모션 및 사운드 체크
    /// </summary>
    /// <param name="state">스킨 정보</param>
    /// <param name="trackIndex">트랙 인덱스 (0번고정)</param>
    protected virtual void EventStartFunc(Spine.AnimationState state, int trackIndex)
    {
    }

    // 사운드 이벤트 처리
    // 해당 해외 음원 처리로 인하여 virtual 처리
    protected virtual void EventFunc(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string eventName = e.ToString();

        if (eventName.Contains("sound/"))
        {
            // The clip name is the second segment, e.g. "sound/hit" plays "hit".
            string[] eventNameSplit = eventName.Split('/');

            if (Scene.FocusSceneName.CompareTo("PlayGameScene") == 0)
            {
                // Inside the game scene, a named bundle goes through playEffect. An empty bundle
                // name, or any other scene, uses playEffectOne.
                if (string.IsNullOrEmpty(BundleName) == false) { SingleInstance<SoundManager>.Instance.playEffect(BundleName, eventNameSplit[1], true, 1.0f); }
                else { SingleInstance<SoundManager>.Instance.playEffectOne(BundleName, eventNameSplit[1], 1.0f); }
            }
            else { SingleInstance<SoundManager>.Instance.playEffectOne(BundleName, eventNameSplit[1], 1.0f); }
        }
    }
}
