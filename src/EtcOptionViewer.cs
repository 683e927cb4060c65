using System.Collections.Generic;
using UnityEngine;

// The row of buff and debuff marks on a creature's status bar, in the order they were applied.
public class EtcOptionViewer : MonoBehaviour
{
	BuffControl creature;
	readonly List<EtcOption> viewList = new List<EtcOption>();

	public void SetInfos(BuffControl target)
	{
		creature = target;
		ResetOptionViewer();
	}

	public void AddOptionViewer(EtcOption option)
	{
		viewList.Add(option);
	}

	// Rebuilds the row from the options the creature still holds.
	public void ResetOptionViewer()
	{
		viewList.Clear();
		if (creature != null)
			viewList.AddRange(creature.EtcOptionOrderList);
	}

	public void DestroyObj()
	{
		creature = null;
		viewList.Clear();
		Destroy(gameObject);
	}
}
