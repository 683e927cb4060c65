/*
 * Keeps a list of destroy actions and runs them all at once. FindOrCreate returns a live component
 * of the type, or creates a persistent object carrying a new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Destroys the MonoSingleInstances registered with AddInterface, at logout.
public static class MonoInstanceControl
{
	static List<Action> DestroyList = new List<Action>();

	public static void Add(Action destroy)
	{
		DestroyList.Add(destroy);
	}

	public static void Remove(Action destroy)
	{
		DestroyList.Remove(destroy);
	}

	public static T FindOrCreate<T>() where T : Component
	{
		T instance = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
		if (instance == null)
		{
			GameObject obj = new GameObject(typeof(T).Name);
			UnityEngine.Object.DontDestroyOnLoad(obj);
			instance = obj.AddComponent<T>();
		}
		return instance;
	}

	public static void AllDestroy()
	{
		// The list is copied and cleared before calling, because each MonoSingleInstance.Destroy
		// removes itself from DestroyList while the loop runs.
		List<Action> list = new List<Action>(DestroyList);
		DestroyList.Clear();
		for (int i = 0; i < list.Count; i++)
			list[i]();
	}
}
