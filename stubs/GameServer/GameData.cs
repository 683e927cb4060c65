// The game server stand-in's gamedata/ calls (route, version, terms, the game data) and its game_locale/ texts.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
	public sealed partial class Server
	{
		void GameDataCalls()
		{
			calls["gamedata/check_route"] = (f, u) => new JsonObject();
			calls["gamedata/check_version"] = CheckVersion;
			calls["gamedata/access_terms"] = (f, u) => int.Parse(f["AccessTime"]) < (int)data["terms"]["time"] ? new JsonObject { ["access_terms"] = new JsonArray(Terms(), (int)data["terms"]["time"]) } : new JsonObject();
			calls["gamedata/setting_access_terms"] = (f, u) => f["UpdateDate"] != (string)data["terms"]["date"] ? new JsonObject { ["access_terms"] = new JsonArray(Terms()) } : new JsonObject();
			calls["gamedata/load_info_db"] = LoadInfoDb;
		}

		// The texts come as a list of categories, then each category by its token, in the language the client asks for.
		void Locale(HttpListenerContext ctx, string name)
		{
			JsonObject texts = data["locale"].AsObject(), result = new JsonObject();
			if (name == "get_category.php")
				foreach (KeyValuePair<string, JsonNode> category in texts) result[category.Key] = category.Key;
			else if (name == "get_locale.php" && ctx.Request.QueryString["token"] != null && texts.ContainsKey(ctx.Request.QueryString["token"]))
			{
				result = texts[ctx.Request.QueryString["token"]].DeepClone().AsObject();
				// Another language's texts (locales: its code, as the client's Accept-Language names it) stand in for the default ones they have.
				if (data["locales"]?[ctx.Request.Headers["Accept-Language"] ?? ""]?[ctx.Request.QueryString["token"]] is JsonObject own)
					foreach (KeyValuePair<string, JsonNode> text in own) result[text.Key] = text.Value.DeepClone();
			}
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

		// The flexible data holds this run's own address (the chat's), so it is as new as the run.
		readonly long flexibleTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		// Batch 0 carries the info tables and batch 1 the flexible ones, each only when the client's copy is older.
		JsonObject LoadInfoDb(NameValueCollection f, JsonObject u)
		{
			JsonObject result = new JsonObject { ["InfoUpdatedTime"] = infoTime, ["FlexibleUpdatedTime"] = flexibleTime, ["InfoVersion"] = (string)data["info_version"] };
			string set = null;
			switch (int.Parse(f["info_no"]))
			{
				case 0: if (long.Parse(f["InfoUpdatedTime"]) < infoTime) set = "info"; break;
				case 1: if (long.Parse(f["FlexibleUpdatedTime"]) < flexibleTime) set = "flexible"; break;
			}
			if (set != null)
				foreach (KeyValuePair<string, JsonNode> table in data[set].AsObject()) result[table.Key] = table.Value.DeepClone();
			return result;
		}
	}
}
