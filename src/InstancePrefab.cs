/*
 * On Start, also in edit mode, spawns one child for each listed prefab, after first destroying the
 * children it spawned last time, so repeated starts do not pile up copies.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class InstancePrefab : Common_Cached
{
	public List<GameObject> goFrefabList = new List<GameObject>();
	public List<GameObject> goGameObjectList = new List<GameObject>();
	public void Start()
	{
		// The objects spawned before are destroyed, then the references are cleared.
		for (int i = 0; i < goGameObjectList.Count; ++i)
		{
			if (goGameObjectList[i] == null) continue;
			// Destroy is deferred and is meant for play mode; in the editor, DestroyImmediate is
			// needed instead.
			if (Application.isPlaying) Destroy(goGameObjectList[i]);
			else DestroyImmediate(goGameObjectList[i]);
		}
		goGameObjectList.Clear();
		for (int i = 0; i< goFrefabList.Count; ++i)
			goGameObjectList.Add(NGUITools.AddChild(gameObject, goFrefabList[i]));
	}
}
