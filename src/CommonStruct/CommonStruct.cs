/*
 * Shared helpers. remainTime holds a server end date and turns it into seconds left or a localized
 * countdown string, measured against GameManager's NowDate. ShaderChanger swaps a UIWidget's
 * shader and remembers the first original so it can be restored. OnOffObjs drives two GameObject
 * groups in opposite states. StateControlGameObject and DicObjects index child components by a key
 * string or by GameObject name for lookup and group activation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

//////////////////////////
/// 전역에 쓰이는 구조체 정보들을 담는다.
/// 등록기준:
/// 프로젝트 전역에서 공통으로 쓸 수 있는 경우에는 commonUse에 등록
/// 프로젝트 전역에서 쓰이나, 게임의 기획에 따라 추가/삭제/변경되는 경우는 gameUse에 등록 또는 복사하여 따로 관리
/// 해당 scene에서만 쓰이면 필요한 해당 scene안에서 등록 (이때 구조체도 해당 scene폴더에 따로 만들어 쓴다)
//////////////////////////


namespace CommonStruct
{
    //////////////////////////////////////////////////////////////////////////
    // 시간 지정된 타이머 구조체
    //////////////////////////////////////////////////////////////////////////
    public struct remainTime
    {
        /// <summary>
        /// The end moment, parsed from the JSON node's string value. It is always compared with
        /// GameManager.NowDate, not the device clock.
        /// </summary>
        DateTime _endDate;

        /// <summary>
        /// DateTime.Parse throws a FormatException when the node's value is not a date it can read.
        /// </summary>
        public remainTime(SimpleJSON.JSONNode obj)
        {
            _endDate = DateTime.Parse(obj.Value);
        }

        /// <summary>
        /// Returns the seconds from NowDate to the end date, including fractions. The result
        /// becomes negative once the end has passed.
        /// </summary>
        public double remainTicks
        {
            get
            {
                DateTime NowDate = SingleInstance<GameManager>.Instance.NowDate; //서버의 시간
                return (_endDate - NowDate).TotalSeconds;
            }
        }

        /// <summary>
        /// Replaces the end date in place. Because remainTime is a struct, calling this on a copy
        /// leaves the original unchanged.
        /// </summary>
        public void SetRemainTime(SimpleJSON.JSONNode obj)
        {
            _endDate = DateTime.Parse(obj.Value);
        }

        /// <summary>
        /// Picks the largest unit that fits. 400 days gives years and days (1, 35); 10 days gives
        /// days only; exactly 7 days, 4 hours gives days and hours (7, 4); 30 seconds shows as 1
        /// minute. A passed end makes every part zero or negative, so it falls through to the end
        /// text.
        /// </summary>
        public string GetRemainTimeString()
        {
            DateTime NowDate = SingleInstance<GameManager>.Instance.NowDate; //서버의 시간
            System.TimeSpan span = _endDate - NowDate;

            int day_365 = span.Days / 365;  //년
            // Counts the days left over after whole 365-day years, so 400 days becomes 35.
            int day = span.Days % 365; //일
            int hour = span.Hours; //시
            int minute = span.Minutes; //분
            int second = span.Seconds; //초
            StringBuilder strBuilder = CommonNew.StrBuilder;
            if (day_365 > 0) //일년이 지나
            {
                if (day > 0)//몇년이 지나고 몇일이 남았자나?(for 한국)
                {
                    strBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeYearDay"), day_365, day);
                }
                else
                {
                    strBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeYear"), day_365);
                }
            }
            else if (day > 7) //1주일 이상
            {
                strBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeDay"), day);
            }
            else if (day > 0) //하루가 지나
            {
                strBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeDayHour"), day, hour);
            }
            else if (hour > 0) //한시간이 지나
            {
                strBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeHour"), hour, minute);
            }
            else if (minute > 0 || second > 0) //1시간 미만
            {
                // Rounds up any time under a minute, so a countdown with seconds left never reads
                // zero minutes.
                minute = Mathf.Max(minute, 1);
                strBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeMin"), minute);
            }
            else
            {
                strBuilder.Append(SingleInstance<StringManager>.Instance.getString("SpecialShopTip_TimeEnd")); // 기간 종료
            }
            return strBuilder.ToString();
        }
    }
}

namespace CommonClass
{
    //////////////////////////////////////////////////////////////////////////
    // UIWidget의 ShaderChanger
    // 사용방법
    // ShaderChanger cl = new ShaderChanger();
    // cl.Change(Shader shader, Widget target);
    // 과 같이 사용하며 원래 쉐이더로 돌릴 때는
    // cl.ChangeToOrigin() 해주면 되고
    // 소멸자에서 한번 더 체크해서 원래 세이더로 돌아감
    ///////////////////////////////////////////////////////////////////////////
    public class ShaderChanger
    {
        /// <summary>
        /// This is the shader from before the first Change. Repeated Change calls keep it; for
        /// example, A→B then Change(C) still restores A.
        /// </summary>
        Shader origin;
        UIWidget target;
        public ShaderChanger() { }
        /// <summary>
        /// The target is overwritten on every call, but origin is captured only while it is still
        /// null.
        /// </summary>
        public void Change(Shader _shader, UIWidget _target)
        {
            target = _target;
            if (origin == null)
                origin = _target.shader;
            _target.shader = _shader;
        }
        public void ChangeToOrigin()
        {
            // Restores only when both fields are set, then clears them. A second call, or a call
            // without Change, does nothing.
            if (target != null && origin != null)
            {
                target.shader = origin;
                target = null;
                origin = null;
            }
        }
        ~ShaderChanger()
        {
            ChangeToOrigin();
        }
    }

    [System.Serializable]
    public class OnOffObjs
    {
        public GameObject[] Ons;
        public GameObject[] Offs;
        public OnOffObjs()
        {
        }
        /// <summary>
        /// Each Ons object gets the flag and each Offs object gets its opposite. Both arrays and
        /// all their elements must be non-null.
        /// </summary>
        public void SetOnOffs(bool bOnOff)
        {
            for (int n = 0; n < Ons.Length; n++)
            {
                Ons[n].SetActive(bOnOff);
            }
            for (int n = 0; n < Offs.Length; n++)
            {
                Offs[n].SetActive(!bOnOff);
            }
        }
    }

    public class StateControlGameObject
    {
        private StateControlComponent[] cos;
        private Dictionary<string, StateControlComponent> dic = new Dictionary<string, StateControlComponent>();
        public StateControlGameObject(GameObject gothis)
        {
            // Passing true includes inactive children. Each strEnableKey must be unique, since
            // Dictionary.Add throws an ArgumentException on a repeated key.
            cos = gothis.GetComponentsInChildren<StateControlComponent>(true);
            if (cos == null)
                return;
            foreach (StateControlComponent cp in cos)
            {
                dic.Add(cp.strEnableKey, cp);
            }
        }

        public StateControlComponent this[string key]
        {
            // Throws a KeyNotFoundException for an unknown key; EnDisableThisKey and OffToOn
            // ignore unknown keys instead.
            get
            { return dic[key]; }
        }

        public void EnableThisKeyOnly(string thiskey)
        {
            // Walks every collected component, so every object whose key differs is deactivated.
            // An unknown key therefore switches all of them off.
            foreach (StateControlComponent cp in cos)
            {

                cp.cachedGameObject.SetActive(cp.strEnableKey == thiskey);
            }
        }
        internal void EnDisableThisKey(string v, bool bAtive)
        {
            if (dic.ContainsKey(v))
            {
                dic[v].cachedGameObject.SetActive(bAtive);
            }
        }
        /// <summary>
        /// 이펙트 재생을 위해서
        /// </summary>
        /// <param name="v"></param>
        internal void OffToOn(string v)
        {
            // Deactivating and then reactivating within one call fires OnDisable and then
            // OnEnable. This restarts anything that begins playing on enable.
            if (dic.ContainsKey(v))
            {
                dic[v].cachedGameObject.SetActive(false);
                dic[v].cachedGameObject.SetActive(true);
            }
        }
    }

    public class DicObjects<T> where T : MonoBehaviour
    {
        /// <summary>
        /// Keyed by GameObject name, so each name among the found children must be unique.
        /// </summary>
        private Dictionary<string, T> dic = new Dictionary<string, T>();
        public DicObjects(MonoBehaviour mono)
        {
            UpdateObjects(mono);
        }
        private T Find(string key)
        {
            if (dic.ContainsKey(key))
                return dic[key];
            return null;
        }
        public void UpdateObjects(MonoBehaviour mono)
        {
            // GetComponentsInChildren without an argument skips inactive objects. Every name must
            // be new to the dictionary, because Add throws on a repeated key.
            T[] tarray = mono.GetComponentsInChildren<T>();
            for (int i = 0; i < tarray.Length; i++)
            {
                dic.Add(tarray[i].gameObject.name, tarray[i]);
            }
        }
    }
}
