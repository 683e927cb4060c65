using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the MonoSingleInstance components registered through AddInterface, so a logout can
/// destroy them all; each is made afresh on its next use.
/// </summary>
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

	public static void AllDestroy()
	{
		List<Action> list = new List<Action>(DestroyList);
		DestroyList.Clear();
		for (int i = 0; i < list.Count; i++)
			list[i]();
	}
}
