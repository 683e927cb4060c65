/*
 * Fades a light sprite in and out once per StartEffect call. onEnter hides it. StartEffect tweens
 * a value from 0 to 2 over 10 s, starting Delay + 4 s later. Each update maps the value to the
 * sprite's alpha, and a completion method given by name is called at the end.
 */
using UnityEngine;
using System.Collections;

public class Cell_UserBattleModeLightEffect : Common_Init {

    public UISprite LightEffect;

    protected override void onInit()
    {
        base.onInit();
    }

    protected override void onEnter()
    {
        base.onEnter();

        LightEffect.alpha = 0;
    }

    public void StartEffect(float Delay, GameObject CompleteTarget, string CompleteFunctionName)
    {
        Hashtable arg = new Hashtable();

        arg.Add("looptype", iTween.LoopType.none);
        arg.Add("easetype", iTween.EaseType.linear);
        arg.Add("time", 10f);
        arg.Add("delay", Delay + 4);
        arg.Add("onupdatetarget", gameObject);
        arg.Add("onupdate", "onUpdateLightEffect");
        // With no target, no completion callback is registered and CompleteFunctionName is
        // ignored.
        if (CompleteTarget != null)
        {
            arg.Add("oncompletetarget", CompleteTarget);
            arg.Add("oncomplete", CompleteFunctionName);
        }
        arg.Add("from", 0f);
        arg.Add("to", 2f);

        iTween.ValueTo(gameObject, arg);
    }

    void onUpdateLightEffect(float value)
    {
        // The alpha follows a triangle: it rises to 0.4 at value 1 (5 s in) and falls back to 0 at
        // value 2.
        if (value <= 1)
        {
            LightEffect.alpha = 0.4f * value;
        }
        else
        {
            LightEffect.alpha = 0.4f * (2 - value);
        }
    }

}
