/*
 * Plays the guild grade-up Spine animation and then calls back the caller. onInit loads the
 * skeleton from an asset bundle, adds it under the popup above other renderers, and hooks its
 * animation events. SetEventStart picks the clip for the grade and stores the callback. A "sound/"
 * event plays a sound, and the "actFinish" event hides the popup and runs the callback once.
 */
using System;
using UnityEngine;
using Spine;

public class Popup_GuildUpgradeEffect : PopupInstance<Popup_GuildUpgradeEffect> 
{
    static Popup_GuildUpgradeEffect()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildUpgradeEffect/Popup_GuildUpgradeEffect";
    }



    #region Variable(Inspector)

    [SerializeField]
    SkeletonAnimation _Skeleton;
    #endregion // Variable

    #region Variable

    Action FinishCall;

    #endregion // Variable


    #region Base Method

    protected override void onInit()
    {
        base.onInit();
        // Exiting is turned off, so the popup closes only through the animation's finish event or
        // a grade out of range.
        IsEnableExit = false;

        string boundleName = "GuildUpgradeGradeSkeleton";
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(boundleName, boundleName);
        GameObject tGo = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>(boundleName, boundleName);
        tGo = NGUITools.AddChild(cachedGameObject, tGo);
        _Skeleton = tGo.GetComponent<SkeletonAnimation>();

        _Skeleton = tGo.GetComponent<SkeletonAnimation>();
        // A very high sorting order draws the skeleton over the popup's NGUI content.
        _Skeleton.cachedRenderer.sortingOrder = 10000;
        _Skeleton.cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _Skeleton.cachedTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        _Skeleton.state.Event += (Spine.AnimationState state, int trackIndex, Spine.Event e) =>
        {
            string animationName = state.GetCurrent(trackIndex).animation.name;
            string eventKey = e.ToString();

            // A sound event key is split on '/' and the second part is the sound name. Example:
            // "sound/boom" plays "boom" from the guild upgrade effect group.
            if (eventKey.Contains("sound/"))
            {
                string soundName = eventKey.Split('/')[1];
                SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_GuildUpgrade", soundName);
            }
            else
            {
                switch (eventKey)
                {
                    case "actFinish":
                        PopupInstance<Popup_GuildUpgradeEffect>.Hide();
                        // The callback is cleared after it runs, so it fires only once per
                        // SetEventStart.
                        if (FinishCall != null)
                        {
                            FinishCall();
                            FinishCall = null;
                        }
                        break;
                }
            }
        };

        // The skeleton stays hidden until SetEventStart activates it.
        _Skeleton.cachedGameObject.SetActive(false);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    #endregion // Base Method

    #region Method

    public void SetEventStart(Guild.ENUM_GUILD_GRADE grade, Action finishCall = null)
    {
        FinishCall = finishCall;
        // The clip index is the grade's enum value minus one, and only indices 1 to 5 have clips.
        // Example: a grade whose value is 3 plays "play2". A value of 1 gives 0, so the popup just
        // hides without playing and the callback is not run.
        int tGradeNumber = (int)grade - 1;
        if (tGradeNumber > 0 && tGradeNumber < 6)
        {
            _Skeleton.cachedGameObject.SetActive(true);
            _Skeleton.state.SetAnimation(0, CommonNew.StrBuilder2.AppendFormat("play{0}",tGradeNumber).ToString(), false);
        }
        else
        {
            PopupInstance<Popup_GuildUpgradeEffect>.Hide();
        }
    }
    #endregion // Method

}
