/*
 * Holds a stage's clear, reward and grade counts, read from JSON array positions 1 to 3. Position
 * 0 is not read.
 */
using UnityEngine;

public class StageHistory
{
    public int StageClearCount { get { return _StageClearCount; } }
    public int StageRewardCount { get { return _StageRewardCount; } }
    public int StageGradeCount { get { return _StageGradeCount; } }

    public bool IsRepeatReward { get { return StageRewardCount != 0; } }
    /// <summary>
    /// A grade count of three or more counts as all stars.
    /// </summary>
    public bool IsAllStarClear { get { return StageGradeCount >= 3; } }

    int _StageClearCount;
    int _StageRewardCount;
    int _StageGradeCount;

    public void setData(SimpleJSON.JSONNode Data)
    {
        _StageClearCount = Data[1].AsInt;
        _StageRewardCount = Data[2].AsInt;
        _StageGradeCount = Data[3].AsInt;
    }

}
