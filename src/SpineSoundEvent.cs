/*
 * Plays sounds for a skeleton's events, but only after SetSpineSoundEvent has attached the
 * handler. The clip is taken from one '/'-separated segment of the event name. SetSoundStatus
 * switches playback on or off, and nothing plays when eventSoundVolume is zero or below.
 */
using UnityEngine;
using Spine;

public class SpineSoundEvent : MonoBehaviour
{
    public float eventSoundVolume = 1.0f;

    string soundBundleName;
    SkeletonAnimation targetSkeleton;
    /// <summary>
    /// Index into the '/'-split event name, e.g. 2 picks "hit" from "sound/fx/hit".
    /// </summary>
    int filenameSplitPos;

    bool isSoundOn;

    public void SetSpineSoundEvent(SkeletonAnimation skeleton, string bundleName, int splitPos, bool onStatus = true)
    {
        targetSkeleton = skeleton;
        soundBundleName = bundleName;
        // Each call adds another subscription, so calling this twice on one skeleton plays each
        // sound twice.
        targetSkeleton.state.Event += EventSkeleton;

        filenameSplitPos = splitPos;
        SetSoundStatus(onStatus);
    }

    public void SetSoundStatus(bool isOn)
    {
        isSoundOn = isOn;
    }

    public void EventSkeleton(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string strAction = state.GetCurrent(trackIndex).animation.name;
        string eventName = e.ToString();

        SoundEvent(eventName);
    }

    void SoundEvent(string eventName)
    {
        if (isSoundOn && eventName.Contains("sound/"))
        {
            string[] eventNameSplit = eventName.Split('/');
            if (eventSoundVolume > 0.0f)
            {
                if (Scene.FocusSceneName.CompareTo("PlayGameScene") == 0)
                {
                    // playEffect is used only inside the game scene with a named bundle. Every
                    // other case uses playEffectOne.
                    if (string.IsNullOrEmpty(soundBundleName) == false) { SingleInstance<SoundManager>.Instance.playEffect(soundBundleName, eventNameSplit[filenameSplitPos], true, eventSoundVolume); }
                    else { SingleInstance<SoundManager>.Instance.playEffectOne(soundBundleName, eventNameSplit[filenameSplitPos], eventSoundVolume); }
                }
                else { SingleInstance<SoundManager>.Instance.playEffectOne(soundBundleName, eventNameSplit[filenameSplitPos], eventSoundVolume); }
            }
        }
    }
}
