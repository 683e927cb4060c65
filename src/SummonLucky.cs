/*
 * Holds one lucky-summon event read from the "lucky" section of a server JSON node: event number,
 * needed count, reward and a start and end date. setJsonData has to run before the getters carry
 * data. When the section is missing, only Enable is cleared and the other fields keep their
 * earlier values. IsEnableEvent combines Enable with a check that GameManager's current date lies
 * in the window.
 */
using SimpleJSON;

public class SummonLucky {
    private int _EventNo;
    private int _LuckyNeedCount;
    private CommonObj _Reward;
    private System.DateTime _EndDate;
    private System.DateTime _StartDate;
    private bool _Enable;

    public SummonLucky() {
    }

    public CommonObj Reward {
        get {
            return _Reward;
        }
    }

    public int LuckyNeedCount {
        get {
            return _LuckyNeedCount;
        }
    }

    public bool Enable {
        get {
            return _Enable;
        }
    }

    public int EventNo {
        get {
            return _EventNo;
        }
    }

    public bool IsEnableEvent
    {
        get
        {
            // Both ends of the window are inclusive, so the event shows on the exact start and end
            // instants.
            if (System.DateTime.Compare(SingleInstance<GameManager>.Instance.NowDate, _StartDate) >= 0 && System.DateTime.Compare(SingleInstance<GameManager>.Instance.NowDate, _EndDate) <= 0 && Enable)	// 운 이벤트 아이콘 표시
            {
                return true;
            }
            return false;
        }
    }

    public void setJsonData(JSONNode data) {
        JSONNode LuckyData = data["lucky"];

        if (LuckyData != null)
        {
            _EventNo = LuckyData["event_no"].AsInt;
            _LuckyNeedCount = LuckyData["need_cnt"].AsInt;
            // The reward and both dates go through GameManager's converters, so their format rules
            // apply here.
            _Reward = SingleInstance<GameManager>.Instance.MakeObj(LuckyData["reward"]);
            _EndDate = SingleInstance<GameManager>.Instance.ConvertToDateTime(LuckyData["end_date"].Value);
            _StartDate = SingleInstance<GameManager>.Instance.ConvertToDateTime(LuckyData["start_date"].Value);
            _Enable = true;
        }
        else
        {
            _Enable = false;
        }
    }
}
