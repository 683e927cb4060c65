/*
 * Numeric stepper that moves NowIntNum between minNum and maxNum while a plus or minus button is
 * held. Each press starts a coroutine that applies its step every 0.4 seconds, wrapping from min
 * to max and from max to min. Releasing any child trigger stops every running coroutine. SetMaxMin
 * sets the range, the start value and an optional callback run after each step, and it must come
 * before use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CountChecker : MonoBehaviour
{
    public UILabel mainText = null;
    public int maxNum;
    public int minNum = 0;
    public int increaseNum;
    public int increaseDouble;
    bool IsMinToMax = false;
    public int NowIntNum { get; set; }
    Action callbackOnClickAnyBtn;

    /// <summary>
    /// Hooks OnRelease to the release event of every UIEventTrigger below this object, so letting
    /// go of any button ends the repeat.
    /// </summary>
    void Awake()
    {
        UIEventTrigger[] triggers = GetComponentsInChildren<UIEventTrigger>();
        for (int i = 0; i < triggers.Length; i++)
        {
            EventDelegate eventDelegate = new EventDelegate(OnRelease);
            triggers[i].onRelease.Add(eventDelegate);
        }
    }
    
    public void OnRelease()
    {
        StopAllCoroutines();
    }
    public void OnClickDoublePlus()
    {
        StartCoroutine(increaseValue(increaseDouble));
    }

    public void OnClickDoubleMinus()
    {
        StartCoroutine(increaseValue(-increaseDouble));
    }

    public void OnClickPlus()
    {
        StartCoroutine(increaseValue(increaseNum));
    }

    public void OnClickMinus()
    {
        StartCoroutine(increaseValue(-increaseNum));
    }

    public void SetMaxMin(int _max, int _min, int _now,Action _anyCallback = null)
    {
        callbackOnClickAnyBtn = _anyCallback;

        NowIntNum = _now;
        maxNum = _max;
        minNum = _min;
        mainText.text = NowIntNum.ToString();
    }
    /// <summary>
    /// Clamps the value into the range from minNum to maxNum and refreshes the label.
    /// </summary>
    void UpdateNum()
    {
        if (NowIntNum >= maxNum)
        {
            NowIntNum = maxNum;
        }
        else if (NowIntNum <= minNum)
        {
            NowIntNum = minNum;
            IsMinToMax = true;
        }
        mainText.text = NowIntNum.ToString();
    }

    /// <summary>
    /// Example with min 0, max 10 and step 3: from 9 the step gives 12, which is clamped to 10, and
    /// the next step wraps to 0. Stepping down from 0 jumps to 10. The first step applies at once,
    /// before the first wait.
    /// </summary>
    IEnumerator increaseValue(int _value)
    {
        while (true)
        {
            if (NowIntNum == minNum && _value <= 0)
            {
                NowIntNum = maxNum;
            }
            else if (NowIntNum == maxNum && _value > 0)
            {
                NowIntNum = minNum;
            }
            else
                NowIntNum += _value;

            UpdateNum();
            if (callbackOnClickAnyBtn != null)
                callbackOnClickAnyBtn();
            yield return new WaitForSeconds(0.4f);
        }
    }
}
