/*
 * Shows a short, self-closing banner with a platform message at y=-280. Its background fades in
 * over 0.75 seconds and then fades out over another 0.75 seconds, and the end of the fade-out
 * closes the popup through onClickExit. setText sets the message and sizes the background to fit
 * it.
 */
using UnityEngine;
using System.Collections;

public class Popup_LoginPlatform : PopupInstance<Popup_LoginPlatform>
{
    // ─────────────────────────────────────────────────────────────
    // Static - Manual
    //=========================================================================
    static Popup_LoginPlatform()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_LoginPlatform/Popup_LoginPlatform";
    }
    //=========================================================================
    public UILabel PlatformLabel;
    public UISprite BgSprite;

    protected override void onStart()
    {
        base.onStart();

        PopupPos = new Vector3(0.0f, -280.0f, 0.0f);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        // The background is made transparent before the five-frame wait so that it never shows at
        // full alpha first.
        BgSprite.alpha = 0.0f;

        for(int i = 0; i < 5; ++i)
            yield return null;

        Hashtable valueHash = new Hashtable();
        valueHash.Add("looptype", iTween.LoopType.none);
        valueHash.Add("easetype", iTween.EaseType.easeOutSine);
        valueHash.Add("time", 0.75f);
        valueHash.Add("onupdatetarget", cachedGameObject);
        valueHash.Add("onupdate", "onUpdateBgAlpha");
        valueHash.Add("from", 0);
        valueHash.Add("to", 1);
        valueHash.Add("oncompletetarget", cachedGameObject);
        // When the fade-in completes, it chains to onNextAlpha, which starts the fade-out.
        valueHash.Add("oncomplete", "onNextAlpha");

        iTween.ValueTo(cachedGameObject, valueHash);
    }

    void onUpdateBgAlpha(float value)
    {
        BgSprite.alpha = value;
    }

    void onNextAlpha()
    {
        Hashtable valueHash = new Hashtable();
        valueHash.Add("looptype", iTween.LoopType.none);
        valueHash.Add("easetype", iTween.EaseType.easeInSine);
        valueHash.Add("time", 0.75f);
        valueHash.Add("onupdatetarget", cachedGameObject);
        valueHash.Add("onupdate", "onUpdateBgAlpha");
        valueHash.Add("from", 1);
        valueHash.Add("to", 0);
        valueHash.Add("oncompletetarget", cachedGameObject);
        // The end of this fade triggers closing, so the popup goes away without any user input.
        valueHash.Add("oncomplete", "onClickExit");

        iTween.ValueTo(cachedGameObject, valueHash);
    }

    public void setText(string text)
    {
        PlatformLabel.text = text;
        // Pads the background 40 units past the label; for example, a 200-wide label gives a
        // 240-wide background.
        BgSprite.width = PlatformLabel.width + 40;
    }
}
