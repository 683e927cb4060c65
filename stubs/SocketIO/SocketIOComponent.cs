// Stands in for the Socket.IO client plug-in (SocketIOComponent, SocketIOEvent, JSONObject): a WebSocket client speaking the Engine.IO/Socket.IO text framing.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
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

		// Objects keep their fields; strings, numbers and booleans their text; null is null.
		internal static JSONObject From(JsonElement e)
		{
			JSONObject o = new JSONObject();
			if (e.ValueKind == JsonValueKind.Object)
			{
				o.fields = new Dictionary<string, JSONObject>();
				foreach (JsonProperty p in e.EnumerateObject()) o.fields[p.Name] = From(p.Value);
			}
			else if (e.ValueKind == JsonValueKind.String) o.str = e.GetString();
			else if (e.ValueKind != JsonValueKind.Null && e.ValueKind != JsonValueKind.Undefined) o.str = e.GetRawText();
			return o;
		}

		public bool IsNull { get { return fields == null && str == null; } }

		public float n { get { float v; return float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; } }

		public JSONObject this[string key]
		{
			get { JSONObject v; return fields != null && fields.TryGetValue(key, out v) ? v : null; }
		}

		public override string ToString()
		{
			if (fields == null) return str == null ? "null" : JsonSerializer.Serialize(str);
			StringBuilder sb = new StringBuilder("{");
			foreach (KeyValuePair<string, JSONObject> kv in fields) sb.Append(sb.Length > 1 ? "," : "").Append(JsonSerializer.Serialize(kv.Key)).Append(':').Append(kv.Value);
			return sb.Append('}').ToString();
		}
	}

	public class SocketIOEvent
	{
		public string name;
		public JSONObject data;
	}

	// Connect opens the WebSocket at url; the events that arrive wait in a queue for the next Update, which gives them to the handlers on
	// the main thread ("open" once the server has taken the connection, "close" when it ends). Until the server has answered the connect
	// and each Emit (by its ack), the call counts as a web call in flight, so the frame loop waits for it as it waits for HTTP.
	public class SocketIOComponent : MonoBehaviour
	{
		public string url;
		public int reconnectDelay;
		public float ackExpirationTime, pingInterval, pingTimeout;

		class Link
		{
			public readonly ClientWebSocket ws = new ClientWebSocket();
			public int awaiting;
		}

		readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
		readonly ConcurrentQueue<SocketIOEvent> events = new ConcurrentQueue<SocketIOEvent>();
		Link link;
		volatile bool connected;
		int ackId;

		public bool IsConnected { get { return connected; } }

		protected virtual void Awake() { }
		protected virtual void Start() { }

		protected virtual void Update()
		{
			SocketIOEvent ev;
			List<Action<SocketIOEvent>> list;
			while (events.TryDequeue(out ev))
				if (handlers.TryGetValue(ev.name, out list))
					foreach (Action<SocketIOEvent> handler in list.ToArray())
					{
						// As the plug-in does, a handler's exception stays with that handler.
						try { handler(ev); }
						catch (Exception) { }
					}
		}

		protected virtual void OnApplicationQuit() { Close(); }

		public void On(string ev, Action<SocketIOEvent> callback)
		{
			if (!handlers.ContainsKey(ev)) handlers[ev] = new List<Action<SocketIOEvent>>();
			handlers[ev].Add(callback);
		}

		public void Emit(string ev, JSONObject data)
		{
			if (!connected) return;
			Await(link, 1);
			Send(link, "42" + Interlocked.Increment(ref ackId) + "[" + JsonSerializer.Serialize(ev) + (data == null ? "" : "," + data) + "]");
		}

		public virtual void Connect()
		{
			// One connection at a time: a second Connect while it opens or is open does nothing.
			if (string.IsNullOrEmpty(url) || link != null && link.ws.State <= WebSocketState.Open) return;
			Link l = link = new Link();
			Await(l, 1);
			Task.Run(() => Run(l));
		}

		public virtual void Close()
		{
			connected = false;
			Link l = link;
			link = null;
			if (l != null && l.ws.State == WebSocketState.Open) l.ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
		}

		static void Await(Link l, int count)
		{
			Interlocked.Add(ref l.awaiting, count);
			Interlocked.Add(ref HttpCall.pending, count);
		}

		async Task Run(Link l)
		{
			try
			{
				await l.ws.ConnectAsync(new Uri(url), CancellationToken.None);
				byte[] buffer = new byte[8192];
				while (l.ws.State == WebSocketState.Open)
				{
					StringBuilder text = new StringBuilder();
					WebSocketReceiveResult r;
					do
					{
						r = await l.ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
						text.Append(Encoding.UTF8.GetString(buffer, 0, r.Count));
					} while (!r.EndOfMessage);
					if (r.MessageType == WebSocketMessageType.Close) break;
					Receive(l, text.ToString());
				}
			}
			catch (Exception) { }
			if (link == l) connected = false;
			// What the server left unanswered is no longer waited for.
			Await(l, -Interlocked.Exchange(ref l.awaiting, 0));
			Raise("close", null);
		}

		// Engine.IO: 0 open, 4 message; Socket.IO inside a message: 0 connect, 1 disconnect, 2 event, 3 ack.
		void Receive(Link l, string packet)
		{
			if (packet.StartsWith("0")) Send(l, "40");
			else if (packet.StartsWith("40"))
			{
				connected = link == l;
				Raise("open", null);
				Await(l, -1);
			}
			else if (packet.StartsWith("41")) Raise("disconnect", null);
			else if (packet.StartsWith("43")) Await(l, -1);
			else if (packet.StartsWith("42"))
				using (JsonDocument doc = JsonDocument.Parse(packet.Substring(packet.IndexOf('['))))
				{
					JsonElement args = doc.RootElement;
					Raise(args[0].GetString(), args.GetArrayLength() > 1 ? JSONObject.From(args[1]) : null);
				}
		}

		void Raise(string name, JSONObject data)
		{
			events.Enqueue(new SocketIOEvent { name = name, data = data ?? new JSONObject(new Dictionary<string, string>()) });
		}

		// One send at a time on a socket, in the order of the calls.
		static void Send(Link l, string packet)
		{
			lock (l)
				try { l.ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(packet)), WebSocketMessageType.Text, true, CancellationToken.None).Wait(); }
				catch (Exception) { }
		}
	}
}
