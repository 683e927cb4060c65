/*
 * Records the outcome of each goal during repeated stage play, in a dictionary keyed by goal type.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageRepeat
{
	public enum ENUM_REPEAT_GOAL_TYPE
	{
		STAGE_FAIL,
		STAGE_REPEAT_REWARD,
		CREATURE_MAX_LEVEL,
		BUFF_POTION_LEAK,
		STAGE_REPEAT_COUNT_MAX,
	}
	public StageRepeat()
	{
		_TypeList = new Dictionary<ENUM_REPEAT_GOAL_TYPE, bool>();
	}
	private Dictionary<ENUM_REPEAT_GOAL_TYPE, bool> _TypeList;
	public Dictionary<ENUM_REPEAT_GOAL_TYPE, bool> TypeList
	{
		get
		{
			return _TypeList;
		}
	}	
	/// <summary>
	/// Dictionary.Add throws if the same goal is pushed twice, so each goal can be recorded once
	/// per instance.
	/// </summary>
	public void PushGoal(ENUM_REPEAT_GOAL_TYPE Type, bool result)
	{
		TypeList.Add(Type, result);
	}
}
