// The game server stand-in's game_friend/ calls: an account's friends, the requests it sent and received, searching and
// recommending other players, medals sent to friends and a visit to a friend's lobby.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		const int MedalWait = 24 * 60 * 60;

		void FriendCalls()
		{
			calls["game_friend/friend_list"] = (f, u) => FriendAnswer(u, f["friend_status"] == "3");
			calls["game_friend/friend_search"] = FriendSearch;
			calls["game_friend/friend_request"] = FriendRequest;
			calls["game_friend/friend_accept"] = FriendAccept;
			calls["game_friend/friend_delete"] = FriendDelete;
			calls["game_friend/friend_medal"] = FriendMedal;
			calls["game_friend/friend_visit"] = (f, u) => Account(int.Parse(f["friend_no"])) is JsonObject other ? new JsonObject { ["visit"] = Pick(other, "No", "Nick", "Level", "LastConnect", "Bag", "Giant") } : Refused(-2);
		}

		// An account's friendships: "Friend" rows {No, Friendly, MedalTime}, the numbers it sent requests to ("Request") and
		// received requests from ("Requested"), and the day's counts.
		static JsonObject Friends(JsonObject u)
		{
			if (u["Friends"] == null) u["Friends"] = new JsonObject { ["Friend"] = new JsonArray(), ["Request"] = new JsonArray(), ["Requested"] = new JsonArray(), ["DailyDeleteCount"] = 0, ["DailyRequestCount"] = 0 };
			return u["Friends"].AsObject();
		}

		static JsonArray FriendList(JsonObject u, string list) { return Friends(u)[list].AsArray(); }

		static JsonNode FriendRow(JsonObject u, int no) { return FriendList(u, "Friend").FirstOrDefault(r => (int)r["No"] == no); }

		static bool Has(JsonObject u, string list, int no) { return FriendList(u, list).Any(n => (int)n == no); }

		static void Drop(JsonObject u, string list, int no)
		{
			JsonArray rows = FriendList(u, list);
			foreach (JsonNode row in rows.Where(r => (list == "Friend" ? (int)r["No"] : (int)r) == no).ToList()) rows.Remove(row);
		}

		// Another player as the friend screens show him, with what the friendship holds.
		JsonObject Player(int no, JsonNode friendship = null)
		{
			JsonObject player = Pick(Account(no), "No", "Nick", "Level", "LastConnect");
			player["Friendly"] = friendship == null ? 0 : (int)friendship["Friendly"];
			player["PresentMedalTime"] = friendship == null ? 0 : (long)friendship["MedalTime"];
			return player;
		}

		// The account's friends and requests as the client's lists, with the recommended players when it asks for them.
		JsonObject FriendAnswer(JsonObject u, bool recommend = false)
		{
			JsonObject f = Friends(u);
			JsonObject lists = new JsonObject
			{
				["Friend"] = new JsonArray(FriendList(u, "Friend").Select(r => (JsonNode)Player((int)r["No"], r)).ToArray()),
				["FriendRequest"] = new JsonArray(FriendList(u, "Request").Select(n => (JsonNode)Player((int)n)).ToArray()),
				["FriendRequested"] = new JsonArray(FriendList(u, "Requested").Select(n => (JsonNode)Player((int)n)).ToArray()),
				["DailyDeleteCount"] = (int)f["DailyDeleteCount"],
				["DailyRequestCount"] = (int)f["DailyRequestCount"],
			};
			if (recommend)
				lists["FriendRecommand"] = new JsonArray(users.Values.Where(x => x != u && x["Nick"] != null && Stranger(u, (int)x["No"])).Take(5).Select(x => (JsonNode)Player((int)x["No"])).ToArray());
			return new JsonObject { ["User"] = new JsonObject { ["Friend"] = lists } };
		}

		static bool Stranger(JsonObject u, int no) { return FriendRow(u, no) == null && !Has(u, "Request", no) && !Has(u, "Requested", no); }

		// A player found by his whole nickname; no one of that name is refused.
		JsonObject FriendSearch(NameValueCollection f, JsonObject u)
		{
			JsonObject found = users.Values.FirstOrDefault(x => x != u && string.Equals((string)x["Nick"], f["friend_nick"], StringComparison.OrdinalIgnoreCase));
			if (found == null) return new JsonObject { ["error"] = "not_found_user" };
			JsonObject answer = FriendAnswer(u);
			answer["User"]["Friend"]["FriendSearch"] = new JsonArray(Player((int)found["No"], FriendRow(u, (int)found["No"])));
			return answer;
		}

		JsonObject FriendRequest(NameValueCollection f, JsonObject u)
		{
			int no = int.Parse(f["friend_no"]), max = int.Parse(ClientValue("FriendMax"));
			JsonObject other = Account(no);
			if (other == null) return Refused(-2);
			if (!Stranger(u, no)) return new JsonObject { ["error"] = "request_already_add" };
			if (FriendList(u, "Friend").Count >= max) return new JsonObject { ["error"] = "request_friend_max" };
			if (FriendList(other, "Friend").Count >= max) return new JsonObject { ["error"] = "target_friend_max" };
			if (FriendList(other, "Requested").Count >= max) return new JsonObject { ["error"] = "target_requested_friend_max" };
			FriendList(u, "Request").Add(no);
			FriendList(other, "Requested").Add((int)u["No"]);
			Friends(u)["DailyRequestCount"] = (int)Friends(u)["DailyRequestCount"] + 1;
			return FriendAnswer(u);
		}

		// A request received becomes a friendship on both sides.
		JsonObject FriendAccept(NameValueCollection f, JsonObject u)
		{
			int no = int.Parse(f["friend_no"]);
			JsonObject other = Account(no);
			if (other == null || !Has(u, "Requested", no)) return new JsonObject { ["error"] = "accept_already_remove" };
			if (FriendList(u, "Friend").Count >= int.Parse(ClientValue("FriendMax"))) return new JsonObject { ["error"] = "accept_friend_max" };
			Drop(u, "Requested", no);
			Drop(other, "Request", (int)u["No"]);
			FriendList(u, "Friend").Add(new JsonObject { ["No"] = no, ["Friendly"] = 0, ["MedalTime"] = 0L });
			if (FriendRow(other, (int)u["No"]) == null) FriendList(other, "Friend").Add(new JsonObject { ["No"] = (int)u["No"], ["Friendly"] = 0, ["MedalTime"] = 0L });
			JsonObject answer = FriendAnswer(u);
			Progress(u, answer["User"].AsObject(), "FRIEND_ADD");
			return answer;
		}

		// Ends a friendship (status 0), takes back a request sent (1) or refuses one received (2), on both sides.
		JsonObject FriendDelete(NameValueCollection f, JsonObject u)
		{
			int no = int.Parse(f["friend_no"]), me = (int)u["No"];
			JsonObject other = Account(no) ?? new JsonObject();
			switch (f["friend_status"])
			{
				case "0":
					if (FriendRow(u, no) == null) return new JsonObject { ["error"] = "already_remove" };
					Drop(u, "Friend", no); Drop(other, "Friend", me);
					Friends(u)["DailyDeleteCount"] = (int)Friends(u)["DailyDeleteCount"] + 1;
					break;
				case "1":
					if (!Has(u, "Request", no)) return new JsonObject { ["error"] = "already_request_accept" };
					Drop(u, "Request", no); Drop(other, "Requested", me);
					break;
				case "2":
					if (!Has(u, "Requested", no)) return new JsonObject { ["error"] = "already_requested_accept" };
					Drop(u, "Requested", no); Drop(other, "Request", me);
					break;
				default: return Refused(-2);
			}
			return FriendAnswer(u);
		}

		// A medal to each friend named whose wait is over: the friendship grows and the next medal waits a day.
		JsonObject FriendMedal(NameValueCollection f, JsonObject u)
		{
			long now = UnixNow;
			List<JsonNode> rows = new List<JsonNode>();
			foreach (JsonNode no in JsonNode.Parse(f["friend_no"]).AsArray())
			{
				JsonNode row = FriendRow(u, (int)no);
				if (row == null || (long)row["MedalTime"] > now) return new JsonObject { ["error"] = "medal_wait" };
				rows.Add(row);
			}
			foreach (JsonNode row in rows)
			{
				row["Friendly"] = (int)row["Friendly"] + 1;
				row["MedalTime"] = now + MedalWait;
			}
			JsonObject answer = FriendAnswer(u);
			Progress(u, answer["User"].AsObject(), "FRIEND_GIFT", rows.Count);
			return answer;
		}
	}
}
