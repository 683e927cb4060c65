/*
 * Runs registered timer callbacks from a coroutine that wakes about once a second and compares the
 * game's current time with each timer's state. One-shot timers fire once. Repeat timers fire once
 * each time the game time enters a new period of RepeatTime. No callback runs while the scenario
 * tutorial is on.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class TimerManager : MonoSingleInstance<TimerManager>
{
    protected override void Awake()
    {
        base.Awake();
        AddInterface(this);
    }

    Dictionary<string, TimerData> TimerDataDic = new Dictionary<string, TimerData>();

    void Start()
    {
        StartCoroutine(TimeRoutine());
    }

    /// <summary>
    /// The first registration for a key wins; a later push with the same key is ignored, and
    /// entries are never removed here.
    /// </summary>
    public void PushTimerData(string key, TimerData data)
    {
        if(!TimerDataDic.ContainsKey(key))
        {
            TimerDataDic.Add(key, data);
        }
    }

    IEnumerator TimeRoutine()
    {
        while(true)
        { 
            var TimeList = TimerDataDic.GetEnumerator();

            int NowTime = (int) SingleInstance<GameManager>.Instance.NowTime;

            while (TimeList.MoveNext())
            {
                TimerData Time = TimeList.Current.Value;
                // Period index of the current time: with RepeatTime 60 and NowTime 125 it is 2. A
                // timer created at time 100 saved index 1, so the check below arms it.
                int CheckRepeat = Time.RepeatTime > 0 ? NowTime / Time.RepeatTime : 0;

                //조건 처리 chk중복처리 방지
                if (Time.Type == TimerData.ENUM_TIMER_TYPE.REPEAT 
                    && Time.IsEnable == false && 
                    Time.SaveRepeatIndex != CheckRepeat)
                {
                    Time.IsEnable = true;
                }

                //조건 Chk 튜토리얼 방지
                if (Time.IsEnable == true && SingleInstance<GameManager>.Instance.IsScenarioTutorialOn == false)
                { 
                    Time.SaveRepeatIndex = CheckRepeat;
                    Time.IsEnable = false;

                    // A callback that pushes a new key changes the dictionary during this
                    // enumeration, which makes the enumerator throw InvalidOperationException.
                    if(null != Time.Callback)
                        Time.Callback();

                }
             
            }

            yield return new WaitForSeconds(1.0f);
        }

    }


     public class TimerData
     {
         public enum ENUM_TIMER_TYPE : int
            {
                REPEAT,
                ONESHOT
             };

        int _Time;
        int _RepeatTime;
        ENUM_TIMER_TYPE _Type;
        Action _Callback;

        public TimerData(int Time,  ENUM_TIMER_TYPE Type, Action callback, int RepeatTime = 0)
        { 
            _Time = Time;
            _RepeatTime = RepeatTime;
            _Type = Type;
            // One-shot timers start armed; repeat timers wait for the next period change.
            IsEnable = (Type == ENUM_TIMER_TYPE.ONESHOT ? true : false);
            _Callback = callback;

            // Records the period at creation, so a repeat timer does not fire in the period it was
            // created in.
            SaveRepeatIndex = RepeatTime > 0 ? (int)SingleInstance<GameManager>.Instance.NowTime / RepeatTime : 0;
        }

        public int Time
        {
            get { return _Time; }
        }

        public int RepeatTime
        {
            get { return _RepeatTime; }
        }

        public ENUM_TIMER_TYPE Type
        {
            get { return _Type; }
        }

        public int SaveRepeatIndex
        {
            get;
            set;
        }

        public bool IsEnable
        {
            get;
            set;
        }

        public Action Callback
        {
            get { return _Callback; }
        }
    }

   
} 
