/*
 * Registers this object as the follow camera's object layer whenever enabled.
 */
using UnityEngine;

public class ObjLayer : Common_Cached
{
	private void OnEnable()
	{
		SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.ObjLayer = cachedGameObject;
	}
}
