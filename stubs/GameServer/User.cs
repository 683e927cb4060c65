// The game server stand-in's game_user/ calls: a guest registers, logs in and reads its status.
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
		static readonly Regex NickRegex = new Regex(@"^[a-zA-Z0-9一-龯ぁ-んァ-ンー-ーㄱ-힣]*$");
		const int NickLimit = 10;

		void UserCalls()
		{
			calls["game_user/user_register"] = Register;
			calls["game_user/user_login_v2"] = Login;
			calls["game_user/user_status"] = (f, u) => new JsonObject { ["User"] = Pick(u, "No", "Level", "Resource", "StatusCount") };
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
			user["No"] = users.Values.Max(x => (int?)x["No"]).GetValueOrDefault() + 1;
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
			if (user["DropDate"] != null) return new JsonObject { ["rs"] = -5, ["drop_date"] = user["DropDate"].DeepClone(), ["drop_user_no"] = user["No"].DeepClone() };
			user["Token"] = Guid.NewGuid().ToString("N");
			user["LastConnect"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			AttendToday(user);
			if (user["UserGuild"] != null) Standing(user);
			return new JsonObject { ["User"] = user.DeepClone() };
		}
	}
}
