/*
 * A countdown popup that waits about three seconds and then runs the caller's callback to start a
 * stage. It also shows the repeat count against the allowed maximum. StartAuto stores the callback
 * and starts the coroutine. The coroutine ends in StartStage, which calls the callback, clears it
 * and closes the popup. Closing while a callback is still pending clears the game manager's repeat
 * data.
 */
using UnityEngine;
using System.Collections;

public class Popup_StageEnterAuto : PopupInstance<Popup_StageEnterAuto>
{
    private int WaitMaxTime = 3;
    public UILabel SecondLabel;
    public UILabel RepeatLabel;

    static Popup_StageEnterAuto()
    {
        _IsBg = true;
        _IsBgExit = true;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_StageEnter/Popup_StageEnterAuto";
    }

    protected override void onInit()
    {
        base.onInit();
        IsEnableExit = false;
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        // The count turns red only when it goes above the maximum, not when it is equal to it.
        Color CountColor = (MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount > SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount) ? Color.red : Color.white;
        // The [rrggbb]...[-] markup colors only the current count.
        RepeatLabel.text = CommonNew.StrBuilder.AppendFormat("([{0}]{1}[-]/{2})", NGUIText.EncodeColor24(CountColor), MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount, SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount).ToString();
    }

    System.Action Callback = null;
    public void StartAuto(System.Action _Callback)
    {
        Callback = _Callback;
        StartCoroutine(SecondRoutine());
    }

    private IEnumerator SecondRoutine()
    {
        float StartWaitTime = Time.realtimeSinceStartup;
        while (true)
        {
            float TimeGap = Time.realtimeSinceStartup - StartWaitTime;

            // Shows whole seconds left, rounding elapsed time up. Example: elapsed 1.2 gives Ceil
            // 2, so 3-2=1 is shown.
            int RemainWaitTime = Mathf.Max(0, WaitMaxTime - Mathf.CeilToInt(TimeGap));
            SecondLabel.text = RemainWaitTime.ToString();

            yield return new WaitForSeconds(0.5f);

            // TimeGap is measured before the half-second wait. The loop ends on the first pass
            // that began at 3 seconds or later, so the stage starts roughly 3 to 3.5 seconds after
            // StartAuto.
            if (TimeGap >= WaitMaxTime) break;
        }

        StartStage();

        yield break;
    }

    private void StartStage()
    {
        // Callback is cleared before onClickExit, so the exit override sees null and keeps the
        // repeat data.
        Callback();
        Callback = null;
        onClickExit();
    }

    protected override void onClickExit()
    {
        base.onClickExit();

        // A non-null Callback here means the popup is closing before the countdown finished.
        if (Callback != null) SingleInstance<PlayGameManager>.Instance.StageRepeatData = null;
    }
}
