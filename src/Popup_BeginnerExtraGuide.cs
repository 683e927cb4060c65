/*
 * Beginner guide popup that chooses its typed comment by number and closes from its close button,
 * using the slide-in and typing animation of Popup_GuideIllust.
 */
using UnityEngine;

public class Popup_BeginnerExtraGuide : Popup_GuideIllust<Popup_BeginnerExtraGuide>
{
    static Popup_BeginnerExtraGuide()
    {
        _IsBg = false;
        _IsBgExit = true;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Guide/Popup_BeginnerExtraGuide";
    }

    #region Inspector
    [SerializeField]
    private UIButton closeBtn;
    #endregion Inspector

    protected override void onInit()
    {
        base.onInit();
        closeBtn.onClick.Add(new EventDelegate(this, "onClickClose"));
    }

    #region Variables
    private int _ExtraGuide;
    /// <summary>
    /// Setting the number loads the comment, e.g. 3 reads the string key
    /// BeginnerExtraGuideComment_3; set it on the instance from Show, before typing begins after
    /// the slide-in.
    /// </summary>
    public int ExtraGuideNo
    {
        get
        {
            return _ExtraGuide;
        }
        set
        {
            _ExtraGuide = value;
            Comment = StringManager.Instance.getString("BeginnerExtraGuideComment_" + _ExtraGuide);
        }
    }

    private void onClickClose()
    {
        onClickExit();
    }
    #endregion Variables
}
