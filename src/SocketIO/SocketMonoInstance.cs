/*
 * Gives each SocketIOComponent subclass one static instance. The instance is taken by the first
 * object to wake, or found or created on first access. It runs InitData again before connecting
 * and clears the slot on Destroy if it holds it.
 */
using UnityEngine;

namespace SocketIO
{
	// InitData runs on Awake and again before each Connect.
	public class SocketMonoInstance<T> : SocketIOComponent where T : SocketMonoInstance<T>
	{
		static T _Instance;

		public static T Instance
		{
			get
			{
				if (_Instance == null)
					_Instance = MonoInstanceControl.FindOrCreate<T>();
				return _Instance;
			}
		}

		GameObject mGo;
		public GameObject cachedGameObject
		{
			get
			{
				// The GameObject is looked up once and then reused.
				if (mGo == null)
					mGo = gameObject;
				return mGo;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// Only the first object to wake registers; later ones still run InitData but do not
			// replace the instance.
			if (_Instance == null)
				_Instance = (T)this;
			InitData();
		}

		protected virtual void InitData()
		{
		}

		public override void Connect()
		{
			InitData();
			base.Connect();
		}

		public virtual void Destroy()
		{
			if (_Instance == this)
				_Instance = null;
			// The whole GameObject is destroyed even when this object is not the registered
			// instance.
			Destroy(gameObject);
		}
	}
}
