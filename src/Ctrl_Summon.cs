/*
 * Holds summon data taken from the summon section of a JSON payload: the summon list, rate events,
 * a lucky event and the last banner date. setJsonData refreshes each of these only when its key is
 * present. A changed banner date raises a flag that IsSummonBannerUpdate clears when read.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Ctrl_Summon {
    private List<SummonRateEvent> _SummonRateEventList;
    private int SummonBannerUpdateTime
    {
        get;
        set;
    }
    private List<Summon> _SummonList;
    private SummonLucky _LuckyEvent;

    private bool _IsSummonBannerUpdate;
    /// <summary>
    /// The getter returns the flag and resets it, so only the first reader sees a change; a second
    /// read gives false unless setJsonData has set it again.
    /// </summary>
    public bool IsSummonBannerUpdate
    {
        get
        {
            bool tmp = _IsSummonBannerUpdate;
            _IsSummonBannerUpdate = false;
            return tmp;
        }
        set
        {
            _IsSummonBannerUpdate = value;
        }
    }

    public List<Summon> SummonList
    {
        get {
            return _SummonList;
        }
    }

    public SummonLucky LuckyEvent
    {
        get
        {
            return _LuckyEvent;
        }
    }

    public List<SummonRateEvent> SummonRateEventList
    {
        get
        {
            return _SummonRateEventList;
        }
    }

    public Ctrl_Summon() {
        _SummonList = new List<Summon>();
        _LuckyEvent = new SummonLucky();
        _SummonRateEventList = new List<SummonRateEvent>();
    }
    
    public void setJsonData(JSONNode data)
    {
        if ( data["summon"] != null )
        {
            JSONNode summon = data["summon"];
            if(summon["summon_banner_date"] != null)
            {
                // SummonBannerUpdateTime starts at 0, so the first nonzero date received also sets
                // the flag.
                if(SummonBannerUpdateTime != summon["summon_banner_date"].AsInt)
                {
                    _IsSummonBannerUpdate = true; 
                }
                SummonBannerUpdateTime = summon["summon_banner_date"].AsInt;
            }
            if ( summon["summon_list"] != null )
            {
                // The list is cleared and refilled in place, so references obtained earlier
                // through SummonList see the new entries.
                SummonList.Clear();
                for(int i = 0; i < summon["summon_list"].Count; ++i)
                {
                    Summon s = new Summon(summon["summon_list"][i]);
                    SummonList.Add(s);
                }
            }
            if(summon["rate_event"] != null)
            {
                SummonRateEventList.Clear();
                for(int i = 0; i < summon["rate_event"].Count; ++i)
                {
                    SummonRateEvent SummonRE = new SummonRateEvent(summon["rate_event"][i]);
                    SummonRateEventList.Add(SummonRE);
                }
            }
            // The lucky event receives the whole summon node and reads its own fields from it.
            LuckyEvent.setJsonData(summon);
        }
    }
}
