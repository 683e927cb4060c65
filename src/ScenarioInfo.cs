/*
 * Data for one scenario, with its steps held by int key.
 */
using UnityEngine;
using System.Collections.Generic;


class ScenarioInfo
{
	public int no;
	public int level;
	public Dictionary<int, ScenarioStepInfo> stepDic;
	
	public ScenarioInfo()
	{}
	~ScenarioInfo(){}
}
