using UnityEngine;

// The gate that gate defense protects.
public class GateDefenseDoor : Common_Cached
{
	public UIWidget doorWidget;

	public void SetGateDefenseDoorReady(int step)
	{
		SetGateAlphaEffect(1f);
	}

	public void SetGateAlphaEffect(float alpha)
	{
		doorWidget.alpha = alpha;
	}
}
