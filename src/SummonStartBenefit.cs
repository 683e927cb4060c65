/*
 * Reads a start-benefit flag and end time from the "SummonStartBenefit" array, where [0] is date
 * text and [1] is 1 when on. IsEnable holds only while the flag is set and the current date has
 * not passed the end time.
 */
using SimpleJSON;
using System;


public class SummonStartBenefit {
    private bool _IsEnable;
    private DateTime _EndDateTime;
    public SummonStartBenefit() {
    }

    public bool IsEnable {
        get {
            return _IsEnable && System.DateTime.Compare(SingleInstance<GameManager>.Instance.NowDate, _EndDateTime) <= 0;
        }
    }

    public DateTime EndDateTime {
        get {
            return _EndDateTime;
        }
    }

    public void setJsonData(JSONNode data) {
        JSONNode BenefitInfo = data["SummonStartBenefit"];

        if (BenefitInfo != null)
        {
            // Convert.ToDateTime parses with the current culture and throws on text it cannot
            // parse.
            _EndDateTime = Convert.ToDateTime(BenefitInfo[0].Value);
            _IsEnable = (BenefitInfo[1].AsInt==1);
        }
    }
}
