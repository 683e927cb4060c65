/*
 * Runs a daily rotation of featured summon creatures. The game-time day of 86400 seconds is split
 * into equal slots, one per list entry, and the slot holding the current time of day picks the
 * entry whose creature and count the properties report. setJsonData builds or updates the list
 * from a server array of [character number, count] pairs, matched by position. The maximum count
 * is static, so every instance shares it, and the first constructor call loads it. The time-based
 * properties read GameManager.NowTime on each access and need at least one entry, since TimePer
 * divides by the list count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SummonFixed {
    public SummonFixed() {
        _SummonDataList     = new List<FixedSummonData> ();
        // int.MinValue marks the shared maximum as not yet loaded, so only the first instance
        // parses the client-data value and later instances reuse it; int.Parse throws if that
        // value is not an integer.
        if( FixedMaxCount == int.MinValue )
        {
            FixedMaxCount = int.Parse( SingleInstance<ClientDataManager>.Instance.getClientData( "FixedSummonMaxCount" ) );
        }
    }

    public class FixedSummonData
    {
        public Creature     TargetCreature;
        public int          Count;

        public FixedSummonData( Creature _TargetCreature, int _Count )
        {
            TargetCreature      = _TargetCreature;
            Count               = _Count;
        }
    }

    const int SecondPerDay = 86400;

    private static int FixedMaxCount = int.MinValue;
    double _UpdateTime;
    public double UpdateTime {
        get {
            return _UpdateTime;
        }
        set {
            _UpdateTime = value;
        }
    }
    List<FixedSummonData> _SummonDataList;

    public bool IsEnableFixed
    {
    	get {
            // True while the current slot's count is below the shared maximum, e.g. count 2 with
            // maximum 3 gives true and count 3 gives false.
            return SummonDataList[ FixedIndex ].Count < FixedMaxCount;
        }
    }

    public List<FixedSummonData> SummonDataList {
        get {
            return _SummonDataList;
        }
    }

    int TimePer {
        get {
            // Integer slot length in seconds: 3 entries give 28800, while 7 entries give 12342 and
            // leave 6 seconds at the end of the day, which FixedIndex clamps into the last entry.
            return (SecondPerDay / SummonDataList.Count);
        }
    }

    TimeSpan DailyNowTime {
        get {
            // The modulo keeps only the time of day, so a NowTime of 90000 seconds becomes 3600,
            // i.e. 01:00:00.
            return TimeSpan.FromSeconds( SingleInstance<GameManager>.Instance.NowTime % SecondPerDay );
        }
    }

    public TimeSpan ReaminTime {
        get {
            var   Per               = TimePer;
            // Seconds left until the next slot boundary: with Per 28800 and 30000 seconds into the
            // day, 30000 % 28800 = 1200, so 27600 remain; exactly on a boundary it gives a full
            // Per, never zero.
            var   Remain            = Per - ( (int) DailyNowTime.TotalSeconds ) % Per;
            return TimeSpan.FromSeconds( Remain );
        }
    }

    int FixedIndex {
        get {
            var   NowFixedTime      = DailyNowTime;
            // For example, 30000 / 28800 = 1 selects the second entry; with 7 entries, 86399 /
            // 12342 = 7 is clamped to index 6.
            var   Index             = (int)NowFixedTime.TotalSeconds / TimePer;
            return                  Mathf.Min( SummonDataList.Count - 1, Index );
        }
    }

    // 현재 소환 우선  캐릭터
    public Creature NowFixedCreature {
        get {
            return SummonDataList[ FixedIndex ].TargetCreature;
        }
    }

    // =================================================================================
    public void setJsonData( SimpleJSON.JSONNode data ) {

        // Element 0 is the update time; element 1 is the array of pairs, each holding a character
        // number at [0] and a count at [1].
        UpdateTime              = data[ 0 ].AsDouble;
        var   CreatureDataJson  = data[ 1 ];

        for( int i = 0; i < CreatureDataJson.Count; ++i )
        {
            // Entries are matched by position; a changed character at a position replaces that
            // entry, while a matching one keeps its object and only takes the new count. Entries
            // beyond the JSON length are removed after the loop.
            if( i < SummonDataList.Count ) // 변경의 경우
            {
                // An entry without a creature counts as changed, so its creature is looked up
                // again.
                if( SummonDataList[ i ].TargetCreature == null || SummonDataList[ i ].TargetCreature.mInfo.CharNo != CreatureDataJson[ i ][ 0 ].AsInt )
                {
                    // Removing and then inserting at the same index keeps the later entries in
                    // their positions.
                    SummonDataList.RemoveAt( i );
                    var          TargetCreature = SingleInstance<ClientDataManager>.Instance.getAllCreatureList().Find( ( target ) => {
                        return target.mInfo.CharNo == CreatureDataJson[ i ][ 0 ].AsInt;
                    });
                    var          Count          = CreatureDataJson[ i ][ 1 ].AsInt;
                    SummonDataList.Insert( i, new FixedSummonData( TargetCreature, Count ) );
                }
                else
                {
                    SummonDataList[ i ].Count = CreatureDataJson[ i ][ 1 ].AsInt;
                }
            }
            else // 추가의 경우
            {
                var          TargetCreature = SingleInstance<ClientDataManager>.Instance.getAllCreatureList().Find( ( target ) => {
                    return target.mInfo.CharNo == CreatureDataJson[ i ][ 0 ].AsInt;
                });
                var          Count          = CreatureDataJson[ i ][ 1 ].AsInt;
                SummonDataList.Add( new FixedSummonData( TargetCreature, Count ) );
            }

        }
        if( SummonDataList.Count > CreatureDataJson.Count )
        {
            // Drops stale tail entries, e.g. 5 local entries and 3 JSON entries remove 2 starting
            // at index 3.
            SummonDataList.RemoveRange( CreatureDataJson.Count, SummonDataList.Count - CreatureDataJson.Count );
        }
    }

    public bool CompareFixedCreature( Creature target ) {
        // A null target passes; any other target that is != the creature of the current slot shows
        // the error popup and returns false.
        if (target != null && target != NowFixedCreature) {
            PopupInstance<Popup_Message>.Show().setMessage( SingleInstance<StringManager>.Instance.getString( "SummonFixedError" ), null );
            return false;
        }
        return true;
    }
}
