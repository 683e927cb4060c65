/*
 * setPlayerInfo stores the creature and starts a coroutine that copies the creature's local x onto
 * this object every frame, leaving y and z as they are.
 */
using System.Collections;
using UnityEngine;

// Keeps an object (the creature's shadow) under its creature along x.
public class FollowPlayer : Common_Cached
{
	CreatureBasic player;

	public void setPlayerInfo(CreatureBasic target)
	{
		player = target;
		StartUpdateRutine();
	}

	public void StartUpdateRutine()
	{
		// Coroutines cannot start on an inactive object, so nothing runs here; call
		// StartUpdateRutine again once it is active.
		if (!cachedGameObject.activeInHierarchy)
			return;
		// Stopping first keeps only one copy of the routine running.
		StopCoroutine("UpdateRutine");
		StartCoroutine("UpdateRutine");
	}

	public void StopUpdateRutine()
	{
		StopCoroutine("UpdateRutine");
	}

	public void DestroyObj()
	{
		Destroy(cachedGameObject);
	}

	IEnumerator UpdateRutine()
	{
		// The loop ends once player is set to null.
		while (player != null)
		{
			Vector3 pos = cachedTransform.localPosition;
			pos.x = player.creatureTransform.localPosition.x;
			cachedTransform.localPosition = pos;
			yield return null;
		}
	}
}
