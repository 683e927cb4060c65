/*
 * Implements a stepper that keeps a count between 0 and a maximum, changed by four buttons: single
 * and multi steps in each direction. A tap applies one step through onClickAddCount. Holding a
 * button starts a coroutine that repeats the step with shrinking waits until release. Every change
 * goes through setCountLabel, which applies the pending step under the loop and allowTight rules,
 * writes the label and reports the count to CountCallback.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 합성 수불림 업데이트때문에 새로 패치한 클래스.
/// 기본 기능은 일반적인 NumberWidget과 같다.
/// 좌우의 두개의 버튼, 가운데 텍스트, 스크립트 초기화시 지정하게되는 최대값을 이용해서
/// 값을 증감시켜주는 기능을 제공
/// </summary>
public class CountWidget : Common_Init {

    /// <summary>
    /// Invoked after every setCountLabel, including resets and MaxCount changes, even when the
    /// count did not change.
    /// </summary>
    public Action<int> CountCallback;
    [SerializeField] UIEventTrigger leftButton;
    [SerializeField] UIEventTrigger leftMultiButton;
    [SerializeField] UIEventTrigger rightButton;
    [SerializeField] UIEventTrigger rightMultiButton;
    [SerializeField] UILabel countLabel;

    private int _currentCount;
    /// <summary>
    /// The pending signed step that setCountLabel reads. A value of 0 only refreshes the label.
    /// </summary>
    private int _addPerCount;
    /// <summary>
    /// When true, the count wraps between 0 and the maximum instead of stopping at the ends.
    /// </summary>
    public bool loop = false;
    /// <summary>
    /// When true, a step that would pass the maximum is refused, or wraps when loop is on, rather
    /// than being clamped to the maximum.
    /// </summary>
    public bool allowTight = false;

    private int _maxCount;
    public int MaxCount
    {
        set
        {
            _maxCount = value;
            // Lowering the maximum pulls the count down with it; for example, a count of 30 with
            // the maximum set to 20 becomes 20. The label and callback then refresh.
            _currentCount = Mathf.Min(_maxCount, _currentCount);
            setCountLabel();
        }
    }
    private int _singleCount = 1;
    public int SingleCount
    {
        set
        {
            _singleCount = value;
            // A zero or negative single step falls back to 1. The property is write-only.
            if (_singleCount <= 0)
            {
                _singleCount = 1;
            }
        }
    }
    private int _multiCount = 10;
    public int MultiCount
    {
        set
        {
            _multiCount = value;
            // A zero or negative multi step falls back to 10.
            if (_multiCount <= 0)
            {
                _multiCount = 10;
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();

        // NGUI EventDelegate binds by method name, so renaming a handler breaks the binding.
        // parameters[0] carries the pressed button, which lets one handler tell the four buttons
        // apart.
        EventDelegate ed1 = new EventDelegate();
        ed1.Set(this, "onClickAddCount");
        ed1.parameters[0].value = leftButton;
        leftButton.onClick.Add(ed1);

        EventDelegate ed2 = new EventDelegate();
        ed2.Set(this, "onClickAddCount");
        ed2.parameters[0].value = rightButton;
        rightButton.onClick.Add(ed2);

        EventDelegate ed3 = new EventDelegate();
        ed3.Set(this, "onClickAddCount");
        ed3.parameters[0].value = leftMultiButton;
        leftMultiButton.onClick.Add(ed3);

        EventDelegate ed4 = new EventDelegate();
        ed4.Set(this, "onClickAddCount");
        ed4.parameters[0].value = rightMultiButton;
        rightMultiButton.onClick.Add(ed4);

        EventDelegate ed5 = new EventDelegate();
        ed5.Set(this, "onPressAddCount");
        ed5.parameters[0].value = leftButton;
        leftButton.onPress.Add(ed5);

        EventDelegate ed6 = new EventDelegate();
        ed6.Set(this, "onPressAddCount");
        ed6.parameters[0].value = rightButton;
        rightButton.onPress.Add(ed6);

        EventDelegate ed7 = new EventDelegate();
        ed7.Set(this, "onPressAddCount");
        ed7.parameters[0].value = leftMultiButton;
        leftMultiButton.onPress.Add(ed7);

        EventDelegate ed8 = new EventDelegate();
        ed8.Set(this, "onPressAddCount");
        ed8.parameters[0].value = rightMultiButton;
        rightMultiButton.onPress.Add(ed8);

        // The release handler takes no parameter. Releasing any of the four buttons stops the
        // repeat.
        EventDelegate ed9 = new EventDelegate();
        ed9.Set(this, "onReleaseAddCount");
        leftButton.onRelease.Add(ed9);

        EventDelegate ed10 = new EventDelegate();
        ed10.Set(this, "onReleaseAddCount");
        rightButton.onRelease.Add(ed10);

        EventDelegate ed11 = new EventDelegate();
        ed11.Set(this, "onReleaseAddCount");
        leftMultiButton.onRelease.Add(ed11);

        EventDelegate ed12 = new EventDelegate();
        ed12.Set(this, "onReleaseAddCount");
        rightMultiButton.onRelease.Add(ed12);
    }

    private void onClickAddCount(UIEventTrigger button)
    {
        // Maps the button to a signed step, then applies it once through setCountLabel.
        if (button == leftButton)
        {
            _addPerCount = -_singleCount;
        }
        else if (button == rightButton)
        {
            _addPerCount = _singleCount;
        }
        else if (button == leftMultiButton)
        {
            _addPerCount = -_multiCount;
        }
        else if (button == rightMultiButton)
        {
            _addPerCount = _multiCount;
        }

        setCountLabel();
        // Cleared right after the step is applied, so later refreshes from MaxCount or resetUI do
        // not apply it again.
        _addPerCount = 0;
    }

    private void onPressAddCount(UIEventTrigger button)
    {
        if (button == leftButton)
        {
            _addPerCount = -_singleCount;
        }
        else if (button == rightButton)
        {
            _addPerCount = _singleCount;
        }
        else if (button == leftMultiButton)
        {
            _addPerCount = -_multiCount;
        }
        else if (button == rightMultiButton)
        {
            _addPerCount = _multiCount;
        }

        // Started by name because StopCoroutine with a string only stops coroutines that were
        // started by that same name.
        StartCoroutine("addCountProcess");
    }

    private void onReleaseAddCount()
    {
        StopCoroutine("addCountProcess");
        // Clearing the step keeps a later refresh from applying it again.
        _addPerCount = 0;
    }

    private IEnumerator addCountProcess()
    {
        float delay = 0.6f;

        // The step is applied after each wait, and the waits run 0.6, 0.4, 0.2, then 0.1
        // repeatedly. A hold shorter than 0.6 s therefore adds no repeated step.
        while (true)
        {
            yield return new WaitForSeconds(delay);
            // Reduces the wait by 0.2 with a floor of 0.1. At 0.2 the result is about zero, which
            // is not above 0.1, so the wait becomes 0.1.
            delay = ((delay - 0.2f) > 0.1f) ? (delay - 0.2f) : 0.1f;
            setCountLabel();
        }
    }

    private void setCountLabel()
    {
        if (_addPerCount > 0)
        {
            if (loop)
            {
                // When the count is already at the maximum, the next increase wraps it to 0; for
                // example, with a maximum of 50, 50 + 10 gives 0.
                if (_currentCount == _maxCount)
                { //한계치로 올라온 숫자 그대로일 경우
                    _currentCount = 0;
                }
                else
                {
                    if (allowTight)
                    {
                        // A step that would overshoot wraps straight to 0; for example, 45 + 10
                        // with a maximum of 50 gives 0.
                        if (_currentCount + _addPerCount > _maxCount)
                        { //가운데서 시작했는데 내가 느슨해서 넘길 수 있으면
                            _currentCount = 0;
                        }
                        else
                        {
                            _currentCount += _addPerCount;
                        }
                    }
                    else
                    { //한계치 근처에서 버튼을 눌러 한계치를 초과하는 숫자가 되었을 경우
                        // Without allowTight, an overshoot lands on the maximum first; for
                        // example, 45 + 10 gives 50, and the next press wraps to 0.
                        _currentCount = Mathf.Min(_currentCount + _addPerCount, _maxCount);
                    }
                }
            }
            else
            {
                if (allowTight)
                {
                    // An overshooting step is ignored, so 45 + 10 with a maximum of 50 stays at
                    // 45.
                    if (_currentCount + _addPerCount <= _maxCount)
                    {
                        _currentCount += _addPerCount;
                    }
                }
                else
                {
                    // Clamped at the maximum, so 45 + 10 gives 50.
                    _currentCount = Mathf.Min(_currentCount + _addPerCount, _maxCount);
                }
            }
        }
        else if (_addPerCount < 0)
        {
            if (loop)
            {
                if (_currentCount == 0)
                { //최하치로 떨어진 숫자 그대로일 경우
                    if (allowTight)
                    {//allowtight가기때문에 나먹는단위에 빈구석 생김
                        // The step is negative here, and C# % takes the sign of the dividend, so a
                        // maximum of 55 with a step of −10 gives 55 − 5 = 50. The wrap lands on a
                        // multiple of the step.
                        _currentCount = _maxCount - (_maxCount % _addPerCount);
                    }
                    else
                    { //나먹는단위에 빈구석 안생김
                        _currentCount = _maxCount;
                    }
                }
                else
                {
                    // From above 0, a step down stops at 0 first. The wrap happens only on the
                    // next press.
                    _currentCount = Mathf.Max(_currentCount + _addPerCount, 0);
                }
            }
            else
            {
                _currentCount = Mathf.Max(_currentCount + _addPerCount, 0);
            }
        }
        // The "#,#" format renders zero as an empty string, so zero uses plain ToString. Other
        // values get the culture's group separator, such as 1234 → "1,234".
        countLabel.text = _currentCount != 0 ? _currentCount.ToString("#,#") : _currentCount.ToString();

        if (CountCallback != null)
        {
            CountCallback(_currentCount);
        }
    }

    /// <summary>
    /// Sets the count to zero, updates the label and fires CountCallback with 0.
    /// </summary>
    public void resetUI()
    {
        _currentCount = 0;
        _addPerCount = 0;
        setCountLabel();
    }

    public void initData()
    {
        _singleCount = 1;
        _multiCount = 10;
        // Going through the property clamps a non-negative count to 0 and refreshes the label.
        // That refresh reads loop and allowTight only when a step is pending.
        MaxCount = 0;
        loop = false;
        allowTight = false;
    }
}
