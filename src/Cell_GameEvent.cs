/*
 * While the cell is in use, polls the account's game-event data once a second. Whenever the event
 * rate changes, it reports the new rate as a fraction through EventCallback. When the cell goes
 * out of use, it resets the rate to 0 and reports that. IsEnable tracks whether the selected event
 * is currently active.
 */
using UnityEngine;
using System.Collections;

public class Cell_GameEvent : Common_Init
{
    public bool IsEnable {
        get;
        private set;
    }

    float _EventRate = 0;

    [HideInInspector]
    public GameEvent.ENUM_EVENT_TYPE EventType = GameEvent.ENUM_EVENT_TYPE.none;

    System.Action<float> _EventCallback = null;
    public System.Action<float> EventCallback
    {
        get
        {
            return _EventCallback;
        }
        set
        {
            _EventCallback = value;
        }
    }

    protected override void onUse()
    {
        base.onUse();

        _EventRate = 0;
        // The rate is reset before the loop starts, so the first poll reports any nonzero rate.
        StartCoroutine("EventRoutine");
    }

    protected override void onNotUse()
    {
        base.onNotUse();

        _EventRate = 0;
        if (EventCallback != null)
        {
            EventCallback(_EventRate);
        }
    }

    IEnumerator EventRoutine()
    {
        while (true)
        {
            // With no event type set, the loop only waits and reports nothing.
            if (EventType != GameEvent.ENUM_EVENT_TYPE.none)
            {
                GameEvent data = MonoSingleInstance<AccountManager>.Instance.GameEventData.getEvent(EventType);

                float _TargetRate = 0;
                if (data != null && data.IsEnableEvent)
                {
                    // The rate is stored as a percentage: 150 becomes 1.5.
                    _TargetRate = data.Rate / 100f;
                    IsEnable = true;
                }
                else
                {
                    IsEnable = false;
                }

                // The callback fires only on a change, so a steady rate is reported once.
                if (_EventRate != _TargetRate)
                {
                    _EventRate = _TargetRate;

                    if (EventCallback != null)
                    {
                        EventCallback(_EventRate);
                    }
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }
}
