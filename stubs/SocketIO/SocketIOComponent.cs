// Stands in for the Socket.IO client plug-in (SocketIOComponent, SocketIOEvent, JSONObject): plain, it talks to no server.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SocketIO
{
	public class JSONObject
	{
		Dictionary<string, JSONObject> fields;
		public string str;

		JSONObject() { }

		public JSONObject(Dictionary<string, string> dic)
		{
			fields = new Dictionary<string, JSONObject>();
			foreach (KeyValuePair<string, string> kv in dic) fields[kv.Key] = new JSONObject { str = kv.Value };
		}

		public bool IsNull { get { return fields == null && str == null; } }

		public float n { get { float v; return float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; } }

		public JSONObject this[string key]
		{
			get { JSONObject v; return fields != null && fields.TryGetValue(key, out v) ? v : null; }
		}
	}

	public class SocketIOEvent
	{
		public string name;
		public JSONObject data;
	}

	// No server: Connect leaves it unconnected, Emit sends nothing, and no event arrives for the handlers it is given.
	public class SocketIOComponent : MonoBehaviour
	{
		public string url;
		public int reconnectDelay;
		public float ackExpirationTime, pingInterval, pingTimeout;

		public bool IsConnected { get { return false; } }

		protected virtual void Awake() { }
		protected virtual void Start() { }
		protected virtual void Update() { }
		protected virtual void OnApplicationQuit() { }

		public void On(string ev, Action<SocketIOEvent> callback) { }

		public void Emit(string ev, JSONObject data) { }

		public virtual void Connect() { }

		public virtual void Close() { }
	}
}
