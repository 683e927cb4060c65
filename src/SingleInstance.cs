/*
 * Keeps one lazily created T per type. The reference check uses an object cast, so
 * UnityEngine.Object's overloaded equality is bypassed. Destroy clears the slot only when this
 * object holds it.
 */
using UnityEngine;

public class SingleInstance<T> : Object where T : SingleInstance<T>, new()
{
	private static T _Instance;

	public static T Instance
	{
		get
		{
			if ((object)_Instance == null)
				_Instance = new T();
			return _Instance;
		}
	}

	public static bool IsInstanceNotNull()
	{
		return (object)_Instance != null;
	}

	public virtual void Destroy()
	{
		if ((object)_Instance == this)
			_Instance = null;
	}
}
