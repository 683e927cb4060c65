/*
 * Turns a JSON reward array into a list of game objects, building each element through
 * GameManager's MakeObj in array order; a null node gives null rather than an empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using static BattleInfos;

//---------------------------------//
// Description : 클라이언트 json 처리 매니저입니다.
//---------------------------------//

public class ClientJSONManager : SingleInstance<ClientJSONManager> {

	public List<CommonObj> GetItemList(JSONNode rewardJson)
	{
		if (rewardJson == null)
			return null;
		
		List<CommonObj> items = new List<CommonObj>();
		
		for (int i = 0; i < rewardJson.Count; i++)
		{
			CommonObj item = SingleInstance<GameManager>.Instance.MakeObj(rewardJson[i]);
			items.Add(item);
		}
		
		return items;
	}
}
