/*
 * On click, plays one of action1, attack1 or win once on track 0 of the parent skeleton. Every
 * completed animation then sets looping idle back on track 0.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;

public class TouchCharacter : MonoBehaviour
{
    SkeletonAnimation m_skAnim;

    void Start()
    {
        m_skAnim = GetComponentInParent<SkeletonAnimation>();
        m_skAnim.state.Complete += delegateComplete;
        // Attaches the Complete handler again when the skeleton raises CallbackReset.
        m_skAnim.CallbackReset += SetDelegate;
    }

    void SetDelegate()
    {
        m_skAnim.state.Complete += delegateComplete;
    }

    void delegateComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        m_skAnim.state.SetAnimation(0, "idle", true);
    }

    void OnClick()
    {
        // Yields 0 to 2, so one of the three cases always runs.
        int randomIndex = UnityEngine.Random.Range(0, 3);
        string animName = "idle";
        switch (randomIndex)
        {
            case 0:
                animName = "action1";
                break;
            case 1:
                animName = "attack1";
                break;
            case 2:
                animName = "win";
                break;
        }
        m_skAnim.state.SetAnimation(0, animName, false);
    }
}
