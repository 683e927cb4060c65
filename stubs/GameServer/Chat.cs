// The game server stand-in's chat: a WebSocket at <server>/chat/socket.io/ in the Engine.IO/Socket.IO text framing, with the rooms and
// events of the game's ChatManager, and its game_chat/ calls. The flexible data's ChatUrl is this server's own address.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public sealed partial class Server
	{
		const int Channels = 10, TalkLimit = 5;
		static readonly TimeSpan TalkWindow = TimeSpan.FromSeconds(10);

		class Chatter
		{
			public WebSocket ws;
			public string no, nick, channel;
			public readonly Queue<DateTime> said = new Queue<DateTime>();
		}

		// Who is in the chat; guarded by itself.
		readonly List<Chatter> chatters = new List<Chatter>();

		void ChatCalls()
		{
			foreach (JsonNode row in data["flexible"]["flexible_client"].AsArray())
				if ((string)row[0] == "ChatUrl") row[1] = "ws" + Url.Substring(4) + "/chat";
			calls["game_chat/chat_change_noti_status"] = (f, u) =>
			{
				u["UserChat"] = new JsonArray(int.Parse(f["is_noti"]) == 1 ? 1 : 0);
				return new JsonObject { ["User"] = Pick(u, "UserChat") };
			};
		}

		// A connection lives on its own task, so that the listener goes on answering.
		void ChatSocket(HttpListenerContext ctx)
		{
			if (!ctx.Request.Url.AbsolutePath.StartsWith("/chat/"))
			{
				Reply(ctx, 404, null);
				return;
			}
			Task.Run(async () =>
			{
				Chatter me = new Chatter { ws = (await ctx.AcceptWebSocketAsync(null)).WebSocket };
				try
				{
					Send(me, "0{\"sid\":\"" + Guid.NewGuid().ToString("N") + "\",\"upgrades\":[],\"pingInterval\":25000,\"pingTimeout\":60000}");
					byte[] buffer = new byte[8192];
					while (me.ws.State == WebSocketState.Open)
					{
						StringBuilder text = new StringBuilder();
						WebSocketReceiveResult r;
						do
						{
							r = await me.ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
							text.Append(Encoding.UTF8.GetString(buffer, 0, r.Count));
						} while (!r.EndOfMessage);
						if (r.MessageType == WebSocketMessageType.Close) break;
						ChatPacket(me, text.ToString());
					}
					if (me.ws.State == WebSocketState.CloseReceived) await me.ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
				}
				catch (Exception) { }
				lock (chatters) chatters.Remove(me);
			});
		}

		// 40 connects; 42<id>["event",{...}] is an event, answered by its ack 43<id>[] after what it sends.
		void ChatPacket(Chatter me, string packet)
		{
			if (packet.StartsWith("40")) Send(me, "40{\"sid\":\"" + Guid.NewGuid().ToString("N") + "\"}");
			if (!packet.StartsWith("42")) return;
			int open = packet.IndexOf('[');
			JsonArray args = JsonNode.Parse(packet.Substring(open)).AsArray();
			JsonObject d = args.Count > 1 && args[1] is JsonObject o ? o : new JsonObject();
			lock (chatters) ChatEvent(me, (string)args[0], d);
			if (open > 2) Send(me, "43" + packet.Substring(2, open - 2) + "[]");
		}

		void ChatEvent(Chatter me, string ev, JsonObject d)
		{
			if (ev == "join")
			{
				// The same player in again: the older connection is let go.
				foreach (Chatter old in chatters.Where(c => c.no == (string)d["user_no"]).ToArray())
				{
					Send(old, "41");
					chatters.Remove(old);
				}
				me.no = (string)d["user_no"];
				me.nick = (string)d["user_nick"];
				me.channel = "1";
				chatters.Add(me);
				Emit(me, "join", new JsonObject { ["channel"] = me.channel });
				int guild = Guild(me);
				Emit(me, guild > 0 ? "guild" : "guild_no", new JsonObject { ["g_no"] = guild });
				return;
			}
			if (!chatters.Contains(me)) return;
			switch (ev)
			{
			case "channel":
				int channel;
				bool valid = int.TryParse((string)d["channel"], out channel) && channel >= 1 && channel <= Channels;
				if (valid) me.channel = channel.ToString();
				Emit(me, "channel", new JsonObject { ["channel"] = valid ? me.channel : null });
				break;
			case "guild":
				int mine = Guild(me);
				Emit(me, mine > 0 ? "guild" : "guild_null", new JsonObject { ["g_no"] = mine });
				break;
			case "msg":
			case "guild_msg":
				int g = Guild(me);
				string refused = Refused(me);
				if (refused != null) Emit(me, refused, new JsonObject { ["msg"] = refused == "block" ? "You can not chat for now." : "You are talking too fast. Wait a moment." });
				else if (ev == "guild_msg" && g <= 0) Emit(me, "guild_null", new JsonObject());
				else
				{
					JsonObject msg = new JsonObject { ["type"] = 0, ["user_no"] = me.no, ["user_nick"] = me.nick, ["msg"] = (string)d["msg"] };
					if (ev == "msg") msg["channel"] = me.channel;
					foreach (Chatter c in chatters.Where(c => ev == "msg" ? c.channel == me.channel : Guild(c) == g)) Emit(c, ev, msg);
				}
				break;
			}
		}

		// The chatter's account; null for none.
		JsonObject Account(Chatter c)
		{
			lock (users) return users.Values.FirstOrDefault(u => u["No"].ToString() == c.no);
		}

		// A player whom the account marks as blocked until a later time may not talk; nor may one who said too much in a short time.
		string Refused(Chatter me)
		{
			JsonObject account = Account(me);
			if (account != null && (long?)account["ChatBlock"] > UnixNow) return "block";
			DateTime now = DateTime.UtcNow;
			while (me.said.Count > 0 && now - me.said.Peek() > TalkWindow) me.said.Dequeue();
			if (me.said.Count >= TalkLimit) return "too_much_talk";
			me.said.Enqueue(now);
			return null;
		}

		// The guild of the chatter's account, as its standing in the guild holds it (UserGuild.user_guild.g_no); 0 for none.
		int Guild(Chatter c)
		{
			lock (users)
			{
				JsonObject account = Account(c);
				return account == null ? 0 : (int?)account["UserGuild"]?["user_guild"]?["g_no"] ?? 0;
			}
		}

		static void Emit(Chatter to, string ev, JsonObject d)
		{
			Send(to, "42" + new JsonArray(ev, d.DeepClone()).ToJsonString(Json));
		}

		static void Send(Chatter to, string packet)
		{
			lock (to)
				try { to.ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(packet)), WebSocketMessageType.Text, true, CancellationToken.None).Wait(); }
				catch (Exception) { }
		}
	}
}
