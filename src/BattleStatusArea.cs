/*
 * Sets the shared battle status panel's sorting order to the battle manager's OrderBattleStatus
 * when the scene starts.
 */
using UnityEngine;

public class BattleStatusArea : MonoBehaviour
{
	void Start ()
	{
		var sceneControl = SingleInstance<BattleDataManager>.Instance.getSceneControl();
		
		SingleInstance<BattleDataManager>.Instance.getSceneControl().battleStatusAreaPanel.sortingOrder = SingleInstance<BattleDataManager>.Instance.OrderBattleStatus;
	}
}
