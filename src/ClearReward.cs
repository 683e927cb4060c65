/*
 * Parses stage reward boxes from a JSON node and appends them to a public list on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class ClearReward
{
	public List<StageRewardBox> stageRewardItems = new List<StageRewardBox> ();

	public void AddFromJson(JSONNode _node){
		if (_node == null) {
			return;
		}
		// One child holding one entry means the whole node becomes a single box, not one per
		// child.
		if (_node.Count == 1 && _node [0] != null && _node [0].Count == 1) {
			stageRewardItems.Add (new StageRewardBox (_node));
			return;
		}
		for (int i = 0; i < _node.Count; i++) {
			stageRewardItems.Add (new StageRewardBox (_node [i]));
		}
	}
}
