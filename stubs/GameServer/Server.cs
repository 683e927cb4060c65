// Stands in for the game's API server: answers the client's /api/<area>/<name>.php form posts on loopback with JSON from its small hand-made data set.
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
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace GameServer
{
	public sealed class Server : IDisposable
	{
		static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly Regex NickRegex = new Regex(@"^[a-zA-Z0-9一-龯ぁ-んァ-ンー-ーㄱ-힣]*$");
		const int NickLimit = 10;

		readonly HttpListener listener = new HttpListener();
		readonly JsonObject data;
		readonly long infoTime;
		readonly Dictionary<string, JsonObject> users = new Dictionary<string, JsonObject>();
		readonly Dictionary<string, Func<NameValueCollection, JsonObject, JsonObject>> calls;

		public string Url { get; private set; }

		Server(string url)
		{
			Url = url;
			string path = Path.Combine(AppContext.BaseDirectory, "data.json");
			data = JsonNode.Parse(File.ReadAllText(path)).AsObject();
			// The game data is stamped with the file's time, so a client holding an older copy gets it again.
			infoTime = new DateTimeOffset(File.GetLastWriteTimeUtc(path)).ToUnixTimeSeconds();
			calls = new Dictionary<string, Func<NameValueCollection, JsonObject, JsonObject>>
			{
				{ "gamedata/check_route", (f, u) => new JsonObject() },
				{ "gamedata/check_version", CheckVersion },
				{ "gamedata/access_terms", (f, u) => int.Parse(f["AccessTime"]) < (int)data["terms"]["time"] ? new JsonObject { ["access_terms"] = new JsonArray(Terms(), (int)data["terms"]["time"]) } : new JsonObject() },
				{ "gamedata/setting_access_terms", (f, u) => f["UpdateDate"] != (string)data["terms"]["date"] ? new JsonObject { ["access_terms"] = new JsonArray(Terms()) } : new JsonObject() },
				{ "gamedata/load_game_resource", (f, u) => new JsonObject { ["resources"] = new JsonArray() } },
				{ "gamedata/load_info_db", LoadInfoDb },
				{ "game_user/user_register", Register },
				{ "game_user/user_login_v2", Login },
				{ "game_user/user_status", (f, u) => new JsonObject { ["User"] = Pick(u, "No", "Level", "Resource", "StatusCount") } },
			};
		}

		public static Server Start(string url = null)
		{
			if (url == null)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Server server = new Server(url);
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
				try { Handle(ctx); }
				catch (Exception e) { Console.Error.WriteLine("GameServer: " + e.Message); ctx.Response.Abort(); }
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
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
			if (!calls.TryGetValue(name, out call)) result = new JsonObject { ["rs"] = -1 };
			else if (user == null && name.StartsWith("game_") && name != "game_user/user_register" && name != "game_user/user_login_v2") result = new JsonObject { ["rs"] = -3 };
			else
			{
				try { result = call(form, user); result["rs"] = 0; }
				catch (Exception) { result = new JsonObject { ["rs"] = -2 }; }
			}
			result["ti"] = Now;
			Reply(ctx, 200, result.ToJsonString(Json));
		}

		static double Now { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0; } }

		static void Reply(HttpListenerContext ctx, int status, string text)
		{
			ctx.Response.StatusCode = status;
			byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		// The texts come as a list of categories, then each category by its token, in the language the client asks for.
		void Locale(HttpListenerContext ctx, string name)
		{
			JsonObject texts = data["locale"].AsObject(), result = new JsonObject();
			if (name == "get_category.php")
				foreach (KeyValuePair<string, JsonNode> category in texts) result[category.Key] = category.Key;
			else if (name == "get_locale.php" && ctx.Request.QueryString["token"] != null && texts.ContainsKey(ctx.Request.QueryString["token"]))
				result = texts[ctx.Request.QueryString["token"]].DeepClone().AsObject();
			ctx.Response.Headers["X-Locale"] = ctx.Request.Headers["Accept-Language"];
			Reply(ctx, 200, result.ToJsonString(Json));
		}

		JsonArray Terms()
		{
			JsonNode terms = data["terms"];
			return new JsonArray((string)terms["personal"], (string)terms["service"], (string)terms["date"]);
		}

		JsonObject CheckVersion(NameValueCollection f, JsonObject u)
		{
			JsonObject result = new JsonObject();
			if (new Version(f["version"]) < new Version((string)data["min_version"])) result["update"] = (string)data["store_url"];
			return result;
		}

		// Batch 0 carries the info tables and batch 1 the flexible ones, each only when the client's copy is older.
		JsonObject LoadInfoDb(NameValueCollection f, JsonObject u)
		{
			JsonObject result = new JsonObject { ["InfoUpdatedTime"] = infoTime, ["FlexibleUpdatedTime"] = infoTime, ["InfoVersion"] = (string)data["info_version"] };
			string set = null;
			switch (int.Parse(f["info_no"]))
			{
				case 0: if (long.Parse(f["InfoUpdatedTime"]) < infoTime) set = "info"; break;
				case 1: if (long.Parse(f["FlexibleUpdatedTime"]) < infoTime) set = "flexible"; break;
			}
			if (set != null)
				foreach (KeyValuePair<string, JsonNode> table in data[set].AsObject()) result[table.Key] = table.Value.DeepClone();
			return result;
		}

		JsonObject Register(NameValueCollection f, JsonObject u)
		{
			string nick = f["user_nick"];
			string error = null;
			if (string.IsNullOrEmpty(nick) || nick.Length > NickLimit) error = "nick_count";
			else if (!NickRegex.IsMatch(nick)) error = "nick_pattern";
			else if (users.Values.Any(x => (string)x["Nick"] == nick)) error = "duplicate_nick";
			if (error != null) return new JsonObject { ["error"] = error };

			JsonObject user = data["new_user"].DeepClone().AsObject();
			user["No"] = users.Count + 1;
			user["Nick"] = nick;
			user["user_country"] = f["user_country"];
			user["UniqueCode"] = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
			string key = Guid.NewGuid().ToString("N");
			users.Add(key, user);
			return new JsonObject { ["guest_platform_key"] = key };
		}

		JsonObject Login(NameValueCollection f, JsonObject u)
		{
			JsonObject user;
			if (!users.TryGetValue(f["user_key"], out user)) return new JsonObject { ["error"] = "not_found_user" };
			user["Token"] = Guid.NewGuid().ToString("N");
			user["LastConnect"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			return new JsonObject { ["User"] = user.DeepClone() };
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
