/*
 * Every frame after the first, sets target active to the current scene control's limitAreaOn.
 * Frames with no scene control are skipped.
 */
using UnityEngine;
using System.Collections;

public class AdventDungeonGround : MonoBehaviour {

	public GameObject target;	// 컨트롤 오브젝트

	void Start()
	{
		StartCoroutine (CheckGroundOnOff ());
	}

	IEnumerator CheckGroundOnOff()
	{
		yield return null;

		while(true)
		{
			if( SingleInstance<BattleDataManager>.Instance.getSceneControl() != null)
			{
				target.SetActive(SingleInstance<BattleDataManager>.Instance.getSceneControl().limitAreaOn);
			}

			yield return null;
		}
	}
}
