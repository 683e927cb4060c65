/*
 * Wraps one summon event built from a JSON node: an item number exposed as PullNo and a start and
 * end date. IsEnableEvent reports whether GameManager's current date lies within that window, with
 * both ends included. The protected constructor leaves every field at its default.
 */
using System;
using SimpleJSON;
public class SummonRateEvent
{
    private int _PullNo;
    private DateTime _EndDate;
    private DateTime _StartDate;

    protected SummonRateEvent()
    {
    }

    public SummonRateEvent(JSONNode data)
    {
        _PullNo = data["item_no"].AsInt;
        _EndDate = SingleInstance<GameManager>.Instance.ConvertToDateTime(data["end_date"].Value);
        _StartDate = SingleInstance<GameManager>.Instance.ConvertToDateTime(data["start_date"].Value);
    }
    public bool IsEnableEvent
    {
        get
        {
            if (System.DateTime.Compare(SingleInstance<GameManager>.Instance.NowDate, _StartDate) >= 0 && System.DateTime.Compare(SingleInstance<GameManager>.Instance.NowDate, _EndDate) <= 0)
            {
                return true;
            }
            return false;
        }
    }

    public int PullNo
    {
        get
        {
            return _PullNo;
        }
    }
}
