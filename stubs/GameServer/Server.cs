// Stands in for the game's API server: answers the client's /api/<area>/<name>.php form posts on loopback with JSON from its small hand-made data set,
// on the accounts that it keeps in the data folder. This file is the listener and the accounts; each API area's calls are in the file of its name.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
	public sealed partial class Server : IDisposable
	{
		static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		readonly HttpListener listener = new HttpListener();
		readonly JsonObject data;
		readonly long infoTime;
		readonly string accountsFile;
		// The accounts by their guest key.
		readonly Dictionary<string, JsonObject> users = new Dictionary<string, JsonObject>();
		readonly Dictionary<string, Func<NameValueCollection, JsonObject, JsonObject>> calls = new Dictionary<string, Func<NameValueCollection, JsonObject, JsonObject>>();

		public string Url { get; private set; }

		Server(string url, string dataDir)
		{
			Url = url;
			data = DataSet();
			// The game data is stamped with the files' time, so a client holding an older copy gets it again.
			infoTime = DataFiles().Max(p => new DateTimeOffset(File.GetLastWriteTimeUtc(p)).ToUnixTimeSeconds());
			Directory.CreateDirectory(dataDir);
			accountsFile = Path.Combine(dataDir, "server-accounts.json");
			if (File.Exists(accountsFile))
				foreach (KeyValuePair<string, JsonNode> account in JsonNode.Parse(File.ReadAllText(accountsFile)).AsObject()) users[account.Key] = account.Value.DeepClone().AsObject();
			// The other players of the data set, as far as the saved accounts do not hold them yet.
			if (data["accounts"] is JsonObject others)
				foreach (KeyValuePair<string, JsonNode> account in others)
					if (!users.ContainsKey(account.Key)) users[account.Key] = account.Value.DeepClone().AsObject();
			GameDataCalls();
			UserCalls();
			GiantCalls();
			ChatCalls();
			SettingCalls();
			MailCalls();
			QuestCalls();
			FriendCalls();
			GuildCalls();
			ShopCalls();
			PaymentCalls();
			CreatureCalls();
			EquipCalls();
			ScenarioCalls();
			BattleCalls();
			DungeonCalls();
			GiantBattleCalls();
			GreatBattleCalls();
			AdventCalls();
			ArenaCalls();
			RumbleCalls();
		}

		static string[] DataFiles()
		{
			return Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*.json").OrderBy(p => p, StringComparer.Ordinal).ToArray();
		}

		// The data set is the files of data/, each a part of one object: objects merge, lists add their rows.
		public static JsonObject DataSet()
		{
			JsonObject data = new JsonObject();
			foreach (string file in DataFiles()) Merge(data, JsonNode.Parse(File.ReadAllText(file)).AsObject());
			return data;
		}

		static void Merge(JsonObject into, JsonObject part)
		{
			foreach (KeyValuePair<string, JsonNode> p in part.ToList())
			{
				if (into[p.Key] is JsonObject o && p.Value is JsonObject po) Merge(o, po);
				else if (into[p.Key] is JsonArray a && p.Value is JsonArray pa) foreach (JsonNode row in pa) a.Add(row == null ? null : row.DeepClone());
				else into[p.Key] = p.Value == null ? null : p.Value.DeepClone();
			}
		}

		// The accounts are kept in the data folder, so that a guest who comes back with a new start is known.
		void Save()
		{
			JsonObject all = new JsonObject();
			foreach (KeyValuePair<string, JsonObject> u in users) all[u.Key] = u.Value.DeepClone();
			File.WriteAllText(accountsFile, all.ToJsonString(Json));
			SaveGuilds();
		}

		// The accounts file goes in dataDir, else the folder named by GAME_DATA_DIR, else run-data/ in the working folder.
		public static Server Start(string url = null, string dataDir = null)
		{
			if (url == null)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Server server = new Server(url, Path.GetFullPath(dataDir ?? Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "run-data"));
			server.listener.Prefixes.Add(server.Url + "/");
			server.listener.Start();
			new Thread(server.Loop) { IsBackground = true, Name = "GameServer" }.Start();
			return server;
		}

		public void Dispose()
		{
			if (listener.IsListening) listener.Stop();
			listener.Close();
		}

		void Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch (Exception) { return; }
				// The chat's connections read the accounts from their own tasks.
				try { lock (users) Handle(ctx); }
				catch (Exception e) { Console.Error.WriteLine("GameServer: " + e.Message); ctx.Response.Abort(); }
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			if (ctx.Request.IsWebSocketRequest)
			{
				ChatSocket(ctx);
				return;
			}
			if (path.StartsWith("/resource/"))
			{
				ResourcePack(ctx, path.Substring("/resource/".Length));
				return;
			}
			if (path.StartsWith("/api/game_locale/"))
			{
				Locale(ctx, path.Substring("/api/game_locale/".Length));
				return;
			}
			if (!path.StartsWith("/api/") || !path.EndsWith(".php") || ctx.Request.HttpMethod != "POST")
			{
				Reply(ctx, 404, null);
				return;
			}
			string name = path.Substring(5, path.Length - 9), body;
			using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			NameValueCollection form = HttpUtility.ParseQueryString(body);
			JsonObject result;
			Func<NameValueCollection, JsonObject, JsonObject> call;
			JsonObject user = users.Values.FirstOrDefault(u => u["No"].ToString() == form["un"] && (string)u["Token"] == form["token"]);
			if (!calls.TryGetValue(name, out call)) result = Refused(-1);
			else if (user == null && name.StartsWith("game_") && name != "game_user/user_register" && name != "game_user/user_login_v2" && name != "game_user/user_drop_cancel") result = Refused(-3);
			else
			{
				try { result = call(form, user); result["rs"] = (int?)result["rs"] ?? 0; }
				catch (Exception) { result = Refused(-2); }
				if (name.StartsWith("game_") && (int)result["rs"] == 0)
				{
					ScenarioProgress(form, user, result);
					Save();
				}
			}
			result["ti"] = Now;
			Reply(ctx, 200, result.ToJsonString(Json));
		}

		static double Now { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0; } }

		static void Reply(HttpListenerContext ctx, int status, string text)
		{
			Reply(ctx, status, Encoding.UTF8.GetBytes(text ?? ""), "application/json; charset=utf-8");
		}

		static void Reply(HttpListenerContext ctx, int status, byte[] bytes, string contentType)
		{
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = contentType;
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		// The account of a player by number, and a value of the client data (info_client, else flexible_client) that the calls share
		// with the client.
		JsonObject Account(int no) { return users.Values.FirstOrDefault(x => (int?)x["No"] == no); }

		string ClientValue(string key)
		{
			return (string)data["info"]["info_client"].AsArray().Concat(data["flexible"]["flexible_client"].AsArray()).Last(r => (string)r[0] == key)[1];
		}

		static JsonObject Pick(JsonObject from, params string[] keys)
		{
			JsonObject result = new JsonObject();
			foreach (string key in keys)
				if (from.ContainsKey(key)) result[key] = from[key].DeepClone();
			return result;
		}
	}
}
