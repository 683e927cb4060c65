/*
 * Tracks when an automatic gate-defence skill expires by comparing the game's current time with an
 * end time that GameManager parses from text.
 */
using UnityEngine;
using System;

public class GateDefenceAutoSkill
{
    private DateTime      _EndDateTime;
    public GateDefenceAutoSkill()
    {

    }

    public DateTime EndDateTime
    {
        get { return _EndDateTime; }
    }

    public bool IsEnable
    {
        get
        {
            // Still enabled when the current time equals the end time; before setEndDateTime runs,
            // the end is DateTime.MinValue, so this reads false.
            if (((DateTime)SingleInstance<GameManager>.Instance.NowDate).CompareTo(EndDateTime) > 0)
            {
                return false;
            }
            
            return true;
        }
    }

    public TimeSpan RemainTime
    {
        get
        {
            return (EndDateTime- (DateTime)SingleInstance<GameManager>.Instance.NowDate);
        }
    }

    public void setEndDateTime(string DateTime)
    {
        _EndDateTime = SingleInstance<GameManager>.Instance.ConvertToDateTime(DateTime);
    }
}
