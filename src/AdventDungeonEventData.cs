/*
 * Event record for the advent dungeon. The constructor copies the start time, end time and boss
 * number, and the two date getters serve IUseEventInterval. The point caps are read on demand from
 * the base class's m_ReciveJSon rather than from the node passed to the constructor.
 */
using SimpleJSON;
 public class AdventDungeonEventData : EventData , IUseEventInterval
{
     string startTime;
     string endTime;
     public int iBossNum;
     public AdventDungeonEventData(JSONNode _data) : base(_data)
     {
         startTime = _data["start_time"].Value;
         endTime = _data["end_time"].Value;
         iBossNum = _data["boss_no"].AsInt;
     }
    public string GetEndDate()
    {
        return endTime;
    }

    public string GetStartDate()
    {
        return startTime;
    }
    public int MyMaxPoint
    {
            get 
            { 
                return m_ReciveJSon["my_point_max"].AsInt;
            }
    }
    public int FriendMaxPoint
    {
        get
        {
            return m_ReciveJSon["friend_point_max"].AsInt;
        }
    }
}
