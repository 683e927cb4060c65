using UnityEngine;

/// <summary>
/// Shared component: the one in the scene, else a new object of its own kept across scene loads.
/// Destroy removes its object, so the next use makes a fresh one.
/// </summary>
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

	/// <summary>
	/// Registers the instance with MonoInstanceControl, whose AllDestroy (at logout) destroys it.
	/// </summary>
	protected static void AddInterface(MonoSingleInstance<T> instance)
	{
		MonoInstanceControl.Add(instance.Destroy);
	}

	public virtual void Destroy()
	{
		MonoInstanceControl.Remove(Destroy);
		if (_Instance == this)
			_Instance = null;
		Destroy(gameObject);
	}
}
