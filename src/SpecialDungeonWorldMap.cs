/*
 * World map node for the special dungeon. It sets its Spine animation, tint and dungeon object
 * visibility from the player's event content status. The check runs on Start and again whenever
 * the object is re-enabled. The completion callback switches a finished OPEN animation to a
 * looping PLAY.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class SpecialDungeonWorldMap : DungeonWorldMap
{
    public SpecialDungeonWorldMap()
    {
    }
    protected override void Start()
    {
        base.Start();
        // m_skAnim must be set before the coroutine starts, because CheckContentsOpen reads its
        // current track.
        m_skAnim = GetComponent<SkeletonAnimation>();
        StartCoroutine("CheckContentsOpen");
    }
    /// <summary>
    /// When OPEN finishes, PLAY loops on track 0. On any completed animation the dungeon object is
    /// shown unless the status is DISABLE.
    /// </summary>
    protected override void CompleteDelegate(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        string currentAnim = state.GetCurrent(trackIndex).Animation.name;
        if (currentAnim == "OPEN")
        {
            m_skAnim.state.SetAnimation(0, "PLAY", true);
        }
        if (e_ContentsStatus != OpenContent.ENUM_CONTENT_STATUS.DISABLE)
        {
            m_dungeonObj.cachedGameObject.SetActive(true);
        }
    }
    void OnEnable()
    {
        // Unity calls OnEnable before Start, when m_skAnim is still null. The guard skips that
        // first call, and Start runs the check instead.
        if (m_skAnim != null)
        {
            StartCoroutine("CheckContentsOpen");
        }
    }
    public IEnumerator CheckContentsOpen()
    {
        // Skips the status refresh while OPEN is playing, so the opening is not cut off.
        // GetCurrent(0) is dereferenced without a check, so track 0 must already have an entry.
        if (m_skAnim.state.GetCurrent(0).Animation.name != "OPEN")
        {
            e_ContentsStatus = MonoSingleInstance<AccountManager>.Instance.Player.OpenEventContentStatus("SPECIAL_DUNGEON", 1);
            // The color is reset to white first, so only the DISABLE case leaves it black.
            m_skAnim.SpineColor = Color.white;

            switch (e_ContentsStatus)
            {
                case OpenContent.ENUM_CONTENT_STATUS.ENABLE:
                    m_skAnim.state.SetAnimation(0, "PLAY", true);
                    m_dungeonObj.cachedGameObject.SetActive(true);
                    break;
                case OpenContent.ENUM_CONTENT_STATUS.DISABLE:
                    m_skAnim.SpineColor = Color.black;
                    m_skAnim.state.SetAnimation(0, "CLOSE", true);
                    break;
                case OpenContent.ENUM_CONTENT_STATUS.OPENED:
                    ContentsOpen();
                    break;
            }
        }
        yield return null;
    }
    /// <summary>
    /// A click opens the selection popup unless the status is DISABLE, which shows a coming-soon
    /// message instead.
    /// </summary>
    override protected void OnClickDungeon()
    {
        if (e_ContentsStatus != OpenContent.ENUM_CONTENT_STATUS.DISABLE)
        {
            PopupInstance<Popup_SpecialDungeonSelect>.Show();
        }
        else
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("COMMING_SOON"));
        }
    }
}
