// The game server stand-in's game_guild/ calls: guilds made, found and joined, their members, notice, emblem, donations, shop
// and closing. The guilds are kept beside the accounts (server-guilds.json in the data folder); a member's standing is its
// account's UserGuild.user_guild.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		// Guild.ENUM_GUILD_CLASS
		const int Boss = 1, SubBoss = 2, Personal = 3;
		const int GuildNameLimit = 10, GuildMemberMax = 30, SubBossMax = 2, CloseDays = 3;

		JsonObject guilds;
		string guildsFile;

		void GuildCalls()
		{
			guildsFile = Path.Combine(Path.GetDirectoryName(accountsFile), "server-guilds.json");
			guilds = File.Exists(guildsFile) ? JsonNode.Parse(File.ReadAllText(guildsFile)).AsObject()
				: data["guilds"] is JsonObject set ? set.DeepClone().AsObject() : new JsonObject();

			calls["game_guild/guild_info"] = (f, u) =>
			{
				JsonObject result = GuildOf(u) == null ? new JsonObject { ["User"] = Mine(u) } : GuildAnswer(u);
				// A player that was sent away hears it once.
				if (Standing(u)["compulsion_drop"] is JsonNode ban) { result["compulsion_drop"] = ban.DeepClone(); Standing(u).Remove("compulsion_drop"); }
				return result;
			};
			calls["game_guild/guild_top_list"] = (f, u) => GuildList(u, Ranked(f["top_type"] == "1"), f["is_request"] == "1");
			calls["game_guild/guild_search"] = (f, u) => GuildList(u, Ranked(false).Where(g => ((string)g["g_name"]).Contains(f["guild_name"] ?? "")), true);
			calls["game_guild/guild_user_list"] = (f, u) => guilds[f["guild_no"] ?? ""] is JsonObject g ? new JsonObject { ["guild_top"] = Members(g) } : new JsonObject { ["error"] = "guild_drop" };
			calls["game_guild/guild_make_name_check"] = (f, u) => NameError(u, f["guild_name"]) is string e ? new JsonObject { ["error"] = e } : new JsonObject();
			calls["game_guild/guild_make"] = MakeGuild;
			calls["game_guild/guild_request"] = RequestJoin;
			calls["game_guild/guild_request_cancel"] = (f, u) =>
			{
				if (!(guilds[f["guild_no"] ?? ""] is JsonObject g)) return new JsonObject { ["error"] = "guild_drop" };
				Requests(g).Remove(Requests(g).FirstOrDefault(n => (int)n == (int)u["No"]));
				return new JsonObject();
			};
			calls["game_guild/guild_requested_user_list"] = (f, u) => Guilded(u, Personal, g => new JsonObject { ["guild_requested"] = new JsonArray(Requests(g).Select(n => Other(Account((int)n))).ToArray()) });
			calls["game_guild/guild_request_accept"] = AcceptRequest;
			calls["game_guild/guild_request_reject"] = (f, u) => Guilded(u, SubBoss, g =>
			{
				JsonNode request = Requests(g).FirstOrDefault(n => n.ToString() == f["reject_user_no"]);
				if (request == null) return new JsonObject { ["error"] = "guild_no_carry" };
				Requests(g).Remove(request);
				return new JsonObject();
			});
			calls["game_guild/guild_sub_boss_promote"] = (f, u) => Promote(f, u, SubBoss);
			calls["game_guild/guild_sub_boss_demote"] = (f, u) => Promote(f, u, Personal);
			calls["game_guild/guild_boss_change"] = ChangeBoss;
			calls["game_guild/guild_compulsion_drop"] = Ban;
			calls["game_guild/guild_drop"] = (f, u) => Guilded(u, Personal, g =>
			{
				if ((int)Standing(u)["g_class"] == Boss) return new JsonObject { ["error"] = "guild_boss" };
				Leave(u);
				return new JsonObject { ["User"] = Mine(u) };
			});
			calls["game_guild/guild_notice"] = (f, u) => Guilded(u, SubBoss, g =>
			{
				g["g_notice"] = f["guild_notice"] ?? "";
				return GuildAnswer(u);
			}, "guild_no_write");
			calls["game_guild/guild_emblem_change"] = (f, u) => Guilded(u, Boss, g =>
			{
				g["g_emblem_no"] = int.Parse(f["emblem_no"]);
				g["g_emblem_shape_no"] = int.Parse(f["emblem_shape_no"]);
				g["g_emblem_color_no"] = int.Parse(f["emblem_color_no"]);
				return GuildAnswer(u);
			});
			calls["game_guild/guild_mascot_change"] = ChangeGuildMascot;
			calls["game_guild/guild_donation"] = Donate;
			calls["game_guild/guild_buy_item"] = BuyGuildItem;
			calls["game_guild/guild_closed"] = (f, u) => Guilded(u, Boss, g =>
			{
				g["g_closed"] = 1;
				g["g_closed_date"] = DateTime.Now.AddDays(CloseDays).ToString("yyyy-MM-dd HH:mm:ss");
				g["votes"] = new JsonObject();
				return GuildAnswer(u);
			});
			calls["game_guild/guild_closed_cancel"] = (f, u) => Guilded(u, Boss, g =>
			{
				if ((int?)g["g_closed"] != 1) return new JsonObject { ["error"] = "none_guild_closing" };
				g["g_closed"] = 0;
				g.Remove("g_closed_date");
				g.Remove("votes");
				return GuildAnswer(u);
			});
			calls["game_guild/guild_closed_vote"] = (f, u) => Guilded(u, Personal, g =>
			{
				if (g["votes"] is JsonObject votes) votes[u["No"].ToString()] = f["is_agree"] == "1";
				return GuildAnswer(u);
			});
		}

		void SaveGuilds()
		{
			File.WriteAllText(guildsFile, guilds.ToJsonString(Json));
		}

		// The caller's standing in its guild, made on first use.
		static JsonObject Standing(JsonObject u)
		{
			if (!(u["UserGuild"] is JsonObject ug)) u["UserGuild"] = ug = new JsonObject();
			if (!(ug["user_guild"] is JsonObject s)) ug["user_guild"] = s = new JsonObject { ["g_no"] = 0, ["g_class"] = Personal };
			if (NewWeek(s)) u["GuildShop"] = new JsonArray();
			return s;
		}

		// A new week (from Monday) starts a member's or a guild's weekly counts (g_w_*) again, as a new day does the day's; counts
		// that were never dated are this week's.
		static bool NewWeek(JsonObject holder)
		{
			string week = DateTime.UtcNow.AddDays(-((int)DateTime.UtcNow.DayOfWeek + 6) % 7).ToString("yyyy-MM-dd");
			if ((string)(holder["g_week"] ??= week) == week) return false;
			holder["g_week"] = week;
			foreach (string key in holder.Select(p => p.Key).Where(k => k.StartsWith("g_w_")).ToList()) holder[key] = holder[key] is JsonObject ? new JsonObject() : 0;
			return true;
		}

		JsonObject GuildOf(JsonObject u)
		{
			JsonObject g = guilds[Standing(u)["g_no"].ToString()] as JsonObject;
			// A guild whose closing day has come is gone, and its members with it.
			if (g != null && g["g_closed_date"] != null && DateTime.Parse((string)g["g_closed_date"]) <= DateTime.Now)
			{
				foreach (JsonObject member in MemberAccounts(g).ToList()) Leave(member);
				guilds.Remove(g["g_no"].ToString());
				return null;
			}
			return g;
		}

		static JsonArray Requests(JsonObject g)
		{
			if (!(g["requests"] is JsonArray r)) g["requests"] = r = new JsonArray();
			return r;
		}

		// The members: the master, the sub masters, then by the points they gave.
		IEnumerable<JsonObject> MemberAccounts(JsonObject g)
		{
			return users.Values.Where(x => (int)Standing(x)["g_no"] == (int)g["g_no"]).OrderBy(x => (int)Standing(x)["g_class"]).ThenByDescending(x => (int?)Standing(x)["g_a_donation_point"] ?? 0).ThenBy(x => (int)x["No"]);
		}

		JsonArray Members(JsonObject g)
		{
			JsonObject guild = GuildJson(g);
			return new JsonArray(MemberAccounts(g).Select(x => Other(x, guild)).ToArray());
		}

		// Another player as the guild screens show a user, with the guild that their share of its donations is of (as the caller
		// made it, when it shows several players of one guild).
		JsonObject Other(JsonObject x, JsonObject guild = null)
		{
			JsonObject user = Pick(x, "No", "Nick", "Level", "LastConnect");
			user["UserGuild"] = new JsonObject { ["user_guild"] = Standing(x).DeepClone() };
			if (GuildOf(x) is JsonObject g) user["UserGuild"]["guild"] = guild?.DeepClone() ?? GuildJson(g);
			// Their guild creature, which the guild lobby and the member screens show.
			if (x["Bag"]?["Creatures"] is JsonArray)
				user["Bag"] = new JsonObject { ["Creatures"] = new JsonArray(InTeam(x, MascotTeam).Select(c => c.DeepClone()).ToArray()) };
			return user;
		}

		// By their accrued points (or great battle points), the rank being the place.
		List<JsonObject> Ranked(bool battle)
		{
			string key = battle ? "g_a_battle_point" : "g_a_point";
			return guilds.Select(p => p.Value.AsObject()).OrderByDescending(g => (int?)g[key] ?? 0).ThenBy(g => (int)g["g_no"]).ToList();
		}

		JsonObject GuildJson(JsonObject g)
		{
			NewWeek(g);
			JsonObject guild = g.DeepClone().AsObject();
			foreach (string own in new[] { "requests", "votes", "accepts_requests", "g_closed_date" }) guild.Remove(own);
			guild["g_user_count"] = MemberAccounts(g).Count();
			guild["g_rank"] = Ranked(false).IndexOf(g) + 1;
			guild["g_nantoo_rank"] = (int?)g["g_a_battle_point"] > 0 ? Ranked(true).IndexOf(g) + 1 : 0;
			return guild;
		}

		// The caller's own guild data, as the User part of an answer.
		JsonObject Mine(JsonObject u)
		{
			JsonObject guild = GuildOf(u);
			JsonObject ug = new JsonObject { ["user_guild"] = Standing(u).DeepClone() };
			if (guild != null) ug["guild"] = GuildJson(guild);
			JsonObject user = Pick(u, "Resource", "GuildShop");
			user["UserGuild"] = ug;
			return user;
		}

		// The guild lobby's answer: the caller's guild, its members and master, and its closing.
		JsonObject GuildAnswer(JsonObject u)
		{
			JsonObject g = GuildOf(u);
			if (g == null) return new JsonObject { ["error"] = "already_guild_drop", ["User"] = Mine(u) };
			JsonObject result = new JsonObject { ["User"] = Mine(u), ["guild_top"] = Members(g), ["guild_master_user"] = Other(Account((int)g["g_master_user_no"])) };
			if (g["g_closed_date"] != null) result["guild_closed_date"] = (string)g["g_closed_date"];
			if (g["votes"] is JsonObject votes && !votes.ContainsKey(u["No"].ToString()) && (int)Standing(u)["g_class"] != Boss)
				result["guild_closed_vote"] = "The master closes the guild on " + (string)g["g_closed_date"] + ".";
			return result;
		}

		JsonObject GuildList(JsonObject u, IEnumerable<JsonObject> list, bool withRequests)
		{
			List<JsonObject> found = list.ToList();
			JsonObject result = new JsonObject
			{
				["guild_list"] = new JsonArray(found.Select(GuildJson).ToArray()),
				["guild_master_user_list"] = new JsonArray(found.Select(g => Other(Account((int)g["g_master_user_no"]))).ToArray()),
			};
			if (withRequests)
			{
				List<JsonObject> asked = guilds.Select(p => p.Value.AsObject()).Where(g => Requests(g).Any(n => (int)n == (int)u["No"])).ToList();
				result["guild_request_list"] = new JsonArray(asked.Select(GuildJson).ToArray());
				result["guild_request_master_user_list"] = new JsonArray(asked.Select(g => Other(Account((int)g["g_master_user_no"]))).ToArray());
			}
			return result;
		}

		// Runs what a member of at least the given class may do in its guild; others get the error that the screens handle.
		JsonObject Guilded(JsonObject u, int least, Func<JsonObject, JsonObject> then, string lower = "no_guild_boss")
		{
			JsonObject g = GuildOf(u);
			if (g == null) return new JsonObject { ["error"] = "already_guild_drop" };
			if ((int)Standing(u)["g_class"] > least) return new JsonObject { ["error"] = lower };
			return then(g);
		}

		string NameError(JsonObject u, string name)
		{
			if (GuildOf(u) != null) return "already_guild_join";
			if (string.IsNullOrEmpty(name) || name.Length > GuildNameLimit) return "name_count";
			if (!NickRegex.IsMatch(name)) return "name_pattern";
			if (guilds.Any(p => (string)p.Value["g_name"] == name)) return "duplicate_name";
			return null;
		}

		JsonObject MakeGuild(NameValueCollection f, JsonObject u)
		{
			string error = NameError(u, f["guild_name"]);
			if (error != null) return new JsonObject { ["error"] = error };
			int cost = int.Parse(ClientValue("GuildCreateCost"));
			if (Affordable(u, "GOLD", cost) != 0) return Refused(1);
			Spend(u, "GOLD", cost);
			int no = guilds.Select(p => (int)p.Value["g_no"]).DefaultIfEmpty(0).Max() + 1;
			JsonObject g = new JsonObject
			{
				["g_no"] = no, ["g_name"] = f["guild_name"], ["g_notice"] = "", ["g_grade_no"] = 1,
				["g_emblem_no"] = int.Parse(f["guild_emblem_no"]), ["g_emblem_shape_no"] = int.Parse(f["guild_emblem_shape_no"]), ["g_emblem_color_no"] = int.Parse(f["guild_emblem_color_no"]),
				["g_main_region_no"] = int.Parse(f["guild_main_region_no"]), ["g_sub_region_no"] = int.Parse(f["guild_sub_region_no"]),
				["g_master_user_no"] = (int)u["No"], ["g_w_donation"] = new JsonObject(), ["g_a_donation"] = new JsonObject(),
				["g_w_point"] = 0, ["g_a_point"] = 0, ["g_w_donation_point"] = 0, ["g_a_donation_point"] = 0, ["g_a_coin"] = 0, ["g_closed"] = 0,
				// The data set's players who look for a new guild ask to join it.
				["requests"] = new JsonArray(users.Values.Where(x => x["JoinsNewGuilds"] != null && GuildOf(x) == null).Select(x => (JsonNode)(int)x["No"]).ToArray()),
			};
			guilds[no.ToString()] = g;
			Join(u, g, Boss);
			return GuildAnswer(u);
		}

		static void Join(JsonObject u, JsonObject g, int guildClass)
		{
			JsonObject s = Standing(u);
			s["g_no"] = (int)g["g_no"];
			s["g_class"] = guildClass;
			s["g_attend_date"] = DateTime.Now.ToString("yyyy-MM-dd");
		}

		void Leave(JsonObject u)
		{
			JsonObject s = Standing(u);
			s["g_no"] = 0;
			s["g_class"] = Personal;
		}

		JsonObject RequestJoin(NameValueCollection f, JsonObject u)
		{
			if (GuildOf(u) != null) return new JsonObject { ["error"] = "guild_already_join" };
			if (!(guilds[f["guild_no"] ?? ""] is JsonObject g) || (int?)g["g_closed"] == 1) return new JsonObject { ["error"] = "guild_drop" };
			JsonArray requests = Requests(g);
			if (requests.Any(n => (int)n == (int)u["No"])) return new JsonObject { ["error"] = "guild_already_request" };
			if (MemberAccounts(g).Count() >= GuildMemberMax) return new JsonObject { ["error"] = "guild_requested_max" };
			// A guild whose master takes every request has the player in at once.
			if (g["accepts_requests"] != null) Join(u, g, Personal);
			else requests.Add((int)u["No"]);
			return new JsonObject { ["User"] = Mine(u) };
		}

		JsonObject AcceptRequest(NameValueCollection f, JsonObject u)
		{
			return Guilded(u, SubBoss, g =>
			{
				if ((int?)g["g_closed"] == 1) return new JsonObject { ["error"] = "guild_close" };
				JsonNode request = Requests(g).FirstOrDefault(n => n.ToString() == f["accept_user_no"]);
				if (request == null) return new JsonObject { ["error"] = "guild_already_cancel" };
				JsonObject x = Account((int)request);
				if (GuildOf(x) != null)
				{
					Requests(g).Remove(request);
					return new JsonObject { ["error"] = "guild_already_register" };
				}
				if (MemberAccounts(g).Count() >= GuildMemberMax) return new JsonObject { ["error"] = "guild_user_max" };
				Requests(g).Remove(request);
				foreach (KeyValuePair<string, JsonNode> other in guilds) Requests(other.Value.AsObject()).Remove(Requests(other.Value.AsObject()).FirstOrDefault(n => (int)n == (int)x["No"]));
				Join(x, g, Personal);
				return new JsonObject();
			});
		}

		// A fellow member named by target_user_no, else the error that the screens show for it.
		JsonObject Target(NameValueCollection f, string key, JsonObject g, out JsonObject error)
		{
			JsonObject x = Account(int.Parse(f[key]));
			error = x == null || GuildOf(x) != g ? new JsonObject { ["error"] = "already_target_guild_drop" } : null;
			return x;
		}

		JsonObject Promote(NameValueCollection f, JsonObject u, int guildClass)
		{
			return Guilded(u, Boss, g =>
			{
				JsonObject x = Target(f, "target_user_no", g, out JsonObject error);
				if (error != null) return error;
				int now = (int)Standing(x)["g_class"];
				if (guildClass == SubBoss && now != Personal) return new JsonObject { ["error"] = "target_guild_carry" };
				if (guildClass == Personal && now != SubBoss) return new JsonObject { ["error"] = "target_guild_no_carry" };
				if (guildClass == SubBoss && MemberAccounts(g).Count(m => (int)Standing(m)["g_class"] == SubBoss) >= SubBossMax) return new JsonObject { ["error"] = "sub_boss_max" };
				Standing(x)["g_class"] = guildClass;
				return new JsonObject();
			});
		}

		JsonObject ChangeBoss(NameValueCollection f, JsonObject u)
		{
			return Guilded(u, Boss, g =>
			{
				JsonObject x = Account(int.Parse(f["target_user_no"]));
				if (x == null || GuildOf(x) != g) return new JsonObject { ["error"] = "guild_different" };
				Standing(x)["g_class"] = Boss;
				Standing(u)["g_class"] = Personal;
				g["g_master_user_no"] = (int)x["No"];
				return GuildAnswer(u);
			});
		}

		JsonObject Ban(NameValueCollection f, JsonObject u)
		{
			return Guilded(u, SubBoss, g =>
			{
				JsonObject x = Target(f, "drop_user_no", g, out JsonObject error);
				if (error != null) return error;
				if ((int)Standing(x)["g_class"] <= (int)Standing(u)["g_class"]) return new JsonObject { ["error"] = "no_higher_drop" };
				Leave(x);
				// What the sent-away player is told on their next guild call: the reason chosen and the memo.
				Standing(x)["compulsion_drop"] = new JsonArray(int.Parse(f["drop_type"]), f["drop_message"] ?? "");
				return GuildAnswer(u);
			}, "no_guild_carry");
		}

		// ENUM_TEAM_TYPE.MASCOT: a creature row's place in each team is at [6][team].
		const int MascotTeam = 6;

		JsonObject ChangeGuildMascot(NameValueCollection f, JsonObject u)
		{
			if (GuildOf(u) == null) return new JsonObject { ["error"] = "already_guild_drop" };
			// The guild creature (the request's team type 6) goes to the chosen creature, off the one it replaces.
			string chosen = (string)JsonNode.Parse(f["creature_team_json"])[0]["creature_team"];
			foreach (JsonNode c in u["Bag"]["Creatures"].AsArray())
			{
				JsonArray places = c[6].AsArray();
				while (places.Count <= MascotTeam) places.Add(0);
				places[MascotTeam] = c[1].ToString() == chosen ? 1 : 0;
			}
			return new JsonObject { ["User"] = new JsonObject { ["Bag"] = new JsonObject { ["Creatures"] = u["Bag"]["Creatures"].DeepClone() } } };
		}

		static readonly Dictionary<string, (string resource, int rs)> DonationResources = new Dictionary<string, (string, int)> { { "GOLD", ("Gold", 1) }, { "GARNET", ("Garnet", 3) }, { "CASH", ("Cash", 2) } };

		JsonObject Donate(NameValueCollection f, JsonObject u)
		{
			return Guilded(u, Personal, g =>
			{
				// A donation row of the info table: [no, type, min, max, coin per unit, point per unit].
				JsonArray row = Info("info_guild_donation", int.Parse(f["donation_no"]));
				int count = int.Parse(f["donation_count"]);
				JsonObject s = Standing(u);
				string no = row[0].ToString(), day = DateTime.Now.ToString("yyyy-MM-dd");
				// What was given today counts against the day's most; a new day starts from nothing.
				if ((string)s["g_d_date"] != day) { s["g_d_date"] = day; s["g_d_donation"] = new JsonObject(); }
				int today = (int?)s["g_d_donation"]?[no] ?? 0;
				if (count <= 0 || count % (int)row[2] != 0 || today + count > (int)row[3]) return Refused(-2);
				(string resource, int rs) = DonationResources[(string)row[1]];
				if (((int?)u["Resource"][resource] ?? 0) < count) return Refused(rs);
				u["Resource"][resource] = (int)u["Resource"][resource] - count;
				int coin = (int)(count * (double)row[4]), point = (int)(count * (double)row[5]);
				AddRes(u, "GuildCoin", coin);
				NewWeek(g);
				foreach (JsonObject holder in new[] { s, g })
				{
					foreach (string key in new[] { "g_d_donation", "g_w_donation", "g_a_donation" })
					{
						if (holder == g && key == "g_d_donation") continue;
						if (!(holder[key] is JsonObject sums)) holder[key] = sums = new JsonObject();
						sums[no] = ((int?)sums[no] ?? 0) + count;
					}
					foreach (string key in new[] { "g_w_donation_point", "g_a_donation_point", "g_w_point", "g_a_point" }) holder[key] = ((int?)holder[key] ?? 0) + point;
				}
				foreach (string key in new[] { "g_w_coin", "g_a_coin" }) s[key] = ((int?)s[key] ?? 0) + coin;
				g["g_a_coin"] = ((int?)g["g_a_coin"] ?? 0) + coin;
				// The guild goes up a grade when its points reach the next grade's.
				foreach (JsonNode grade in data["info"]["info_guild_point"].AsArray().OrderBy(r => (int)r[0]))
					if ((int)grade[0] == (int)g["g_grade_no"] + 1 && (int)g["g_a_point"] >= (int)grade[1]) g["g_grade_no"] = (int)grade[0];
				return GuildAnswer(u);
			});
		}

		// Guild shop items cost guild coins (their price under the item's "GuildShop" key), each as often a week as the guild's grade allows ([item, {grade: count}, tab, beyond level]).
		JsonObject BuyGuildItem(NameValueCollection f, JsonObject u)
		{
			return Guilded(u, Personal, g =>
			{
				int itemNo = int.Parse(f["item_no"]), count = int.Parse(f["item_count"]);
				JsonArray shopRow = Info("info_guild_shop", itemNo), item = Info("info_item", itemNo);
				if (shopRow == null || item == null || count <= 0) return Refused(-2);
				JsonArray price = JsonNode.Parse((string)item[6])["GuildShop"].AsArray();
				int cost = (int)price[1] * count;
				if (!(u["GuildShop"] is JsonArray bought)) u["GuildShop"] = bought = new JsonArray();
				JsonArray mine = bought.Select(r => r.AsArray()).FirstOrDefault(r => (int)r[0] == itemNo);
				int limit = (int?)JsonNode.Parse((string)shopRow[1])[g["g_grade_no"].ToString()] ?? 0;
				if (((int?)mine?[1] ?? 0) + count > limit) return Refused(-2);
				if (Res(u, "GuildCoin") < cost) return Refused(5);
				AddRes(u, "GuildCoin", -cost);
				if (mine == null) bought.Add(mine = new JsonArray(itemNo, 0));
				mine[1] = (int)mine[1] + count;
				JsonObject user = new JsonObject { ["Resource"] = u["Resource"].DeepClone(), ["GuildShop"] = bought.DeepClone() };
				JsonNode drop = Give(u, user, new JsonArray("ITEM", itemNo, count));
				Bag(user)["Drop"] = new JsonArray(drop);
				return new JsonObject { ["User"] = user };
			});
		}
	}
}
