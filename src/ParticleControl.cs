using UnityEngine;

// Drives the particle systems of one effect prefab together.
public class ParticleControl : Common_Cached
{
	public ParticleSystem pSystem;
	public ParticleSystem[] control = new ParticleSystem[0];
	public bool ignoreTimeScale;
	public bool ignoreTimeScaleNoneStopStatus;

	public void Play()
	{
		for (int i = 0; i < control.Length; i++)
			control[i].Play();
	}

	public void Stop()
	{
		for (int i = 0; i < control.Length; i++)
			control[i].Stop();
	}

	public void SetSortingOrder(int order, int addOrder = 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE depthType = NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT)
	{
		for (int i = 0; i < control.Length; i++)
		{
			Renderer render = control[i].GetComponent<Renderer>();
			if (render != null)
				render.sortingOrder = order + addOrder;
		}
	}

	// isChildren colours every system of the effect, otherwise only the main one.
	public void SetColor(bool isChildren, Color color)
	{
		if (pSystem != null)
			pSystem.startColor = color;
		if (isChildren)
		{
			for (int i = 0; i < control.Length; i++)
				control[i].startColor = color;
		}
	}
}
