/*
 * Singleton base for MonoBehaviours: Instance returns the object that registered in Awake, or
 * finds or creates one through MonoInstanceControl, and Destroy clears it.
 */
using UnityEngine;

public class MonoSingleInstance<T> : MonoBehaviour where T : MonoSingleInstance<T>
{
	public static T _Instance;

	public static T Instance
	{
		get
		{
			if (_Instance == null)
				_Instance = MonoInstanceControl.FindOrCreate<T>();
			return _Instance;
		}
	}

	protected virtual void Awake()
	{
		if (_Instance == null)
			_Instance = (T)this;
	}

	protected static void AddInterface(MonoSingleInstance<T> instance)
	{
		MonoInstanceControl.Add(instance.Destroy);
	}

	public virtual void Destroy()
	{
		MonoInstanceControl.Remove(Destroy);
		// Only the registered instance clears _Instance; destroying a duplicate leaves it in
		// place.
		if (_Instance == this)
			_Instance = null;
		Destroy(gameObject);
	}
}
