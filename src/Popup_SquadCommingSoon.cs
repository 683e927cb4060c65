using System.Collections;
using UnityEngine;
public class Popup_SquadCommingSoon : PopupInstance<Popup_SquadCommingSoon>
{
    public UISprite BgSprite;

    static Popup_SquadCommingSoon()
    {
        _IsBg = false; _IsBgExit = false; _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Squad/Popup_SquadCommingSoon";
    }

    protected override void onInit()
    {
        base.onInit();
        IsEnableExit = false;
    }
	
    protected override void UIUpdate()
    {
        base.UIUpdate();
        BgSprite.alpha = 0f;
		Hashtable args = new Hashtable();
        args.Add("looptype", iTween.LoopType.none);
        args.Add("easetype", iTween.EaseType.easeOutCubic);
#if ANIMATION_FAST_DEBUG
        args.Add("time", 0);
#else
        args.Add("time", 0.5f);
#endif
        args.Add("to", 1f);
        args.Add("from", 0f);
        args.Add("onupdatetarget", cachedGameObject);
        args.Add("onupdate", "onUpdateCommingSoon");
        args.Add("oncompletetarget", cachedGameObject);
        args.Add("oncomplete", "onFinishCommingSoon");
        iTween.ValueTo(cachedGameObject, args);
    }

    private void onUpdateCommingSoon(float value)
    {
        BgSprite.alpha = value;
    }

    private void onFinishCommingSoon()
    {
        Hashtable args = new Hashtable();
        args.Add("looptype", iTween.LoopType.none);
        args.Add("easetype", iTween.EaseType.easeInCubic);
#if ANIMATION_FAST_DEBUG
        args.Add("time", 0);
#else
        args.Add("time", 0.5f);
#endif
        args.Add("from", 1f);
        args.Add("to", 0f);
        args.Add("onupdatetarget", cachedGameObject);
        args.Add("onupdate", "onUpdateCommingSoon");
        args.Add("oncompletetarget", cachedGameObject);
        args.Add("oncomplete", "onClickExit");
        iTween.ValueTo(cachedGameObject, args);
    }

}
