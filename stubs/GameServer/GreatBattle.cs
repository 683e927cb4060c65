// The game server stand-in's game_guild/guild_nantoo_* calls: the guild great battle. A guild's battle begins with its first
// look at it, against another guild whose members have a defence squad (team 7) of five, and runs a day; sign-up is open as long.
// A member signs up with a squad of five different creatures and has two attacks and two badges (lives). An attacker picks a
// defender (who is then getting ready, then in battle, for no one else), fights and reports the result: the loser loses a badge,
// a win gives the attacker's guild points, a loss the defenders' guild. The battle is kept in the guild ("nantoo": the opponent,
// the end, both sides' points), each member's part in their account ("Nantoo").
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		// ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER; a squad's size (Popup_GuildGreatBattle.MaxTeamCount).
		const int DefenderTeam = 7, SquadSize = 5;
		const int Attacks = 2, Lives = 2, WinPoint = 10, DefencePoint = 5, AttackerCoin = 10, DefenderCoin = 1;
		const int ReadyMinutes = 3, FightMinutes = 6, BattleHours = 24;

		void GreatBattleCalls()
		{
			calls["game_guild/guild_nantoo_request_list"] = (f, u) => InGreatBattle(u, (g, b) => new JsonObject
			{
				["guild_defence_list"] = Squads(g),
				["guild_request_end_time"] = (string)b["end"],
			});
			calls["game_guild/guild_nantoo_insert"] = SignUp;
			calls["game_guild/guild_nantoo_battle_status"] = (f, u) => InGreatBattle(u, (g, b) => BattleSides(g, b));
			calls["game_guild/guild_nantoo_battle_start"] = StartGreatBattle;
			calls["game_guild/guild_nantoo_battle_fight"] = (f, u) => Attacking(u, false, (g, b, a) =>
			{
				if (DateTime.Parse((string)a["wait"]) < DateTime.Now) return new JsonObject { ["error"] = "battle_time_out" };
				JsonObject target = Nantoo(Account((int)a["target"]));
				Nantoo(u)["a_count"] = (int)Nantoo(u)["a_count"] - 1;
				a["fought"] = true;
				target["b_status"] = 2;
				target["b_time"] = Date(DateTime.Now.AddMinutes(FightMinutes));
				return new JsonObject();
			});
			// A ready screen left without a fight frees its defender; after a fight there is nothing to free.
			calls["game_guild/guild_nantoo_battle_clear"] = (f, u) =>
			{
				if (GuildOf(u) == null) return new JsonObject { ["error"] = "already_guild_drop" };
				if (Nantoo(u)["battle"] is JsonObject a && a["fought"] == null)
				{
					Free(Nantoo(Account((int)a["target"])));
					Nantoo(u).Remove("battle");
				}
				return new JsonObject();
			};
			calls["game_guild/guild_nantoo_battle_result"] = GreatBattleResult;
		}

		// A member's part in the great battle, made on first use.
		static JsonObject Nantoo(JsonObject x)
		{
			if (!(x["Nantoo"] is JsonObject n))
			{
				x["Nantoo"] = n = new JsonObject { ["a_count"] = Attacks, ["d_life"] = Lives };
				Free(n);
			}
			return n;
		}

		static void Free(JsonObject n)
		{
			n["b_status"] = 0;
			n["b_time"] = "0000-00-00 00:00:00";
		}

		// Members with a full defence squad, in squad order.
		IEnumerable<JsonObject> Defenders(JsonObject g)
		{
			return MemberAccounts(g).Where(x => InTeam(x, DefenderTeam).Count() == SquadSize);
		}

		// A member as the great battle screens show one: their guild and their defence squad.
		JsonObject Defender(JsonObject x)
		{
			JsonObject user = Other(x);
			user["Bag"] = new JsonObject { ["Creatures"] = new JsonArray(InTeam(x, DefenderTeam).OrderBy(r => (int)r[6][DefenderTeam]).Select(r => r.DeepClone()).ToArray()) };
			return user;
		}

		JsonArray Squads(JsonObject g)
		{
			return new JsonArray(Defenders(g).Select(Defender).ToArray());
		}

		// Runs a call of a member of a guild in its great battle, which begins here against a guild with defenders.
		JsonObject InGreatBattle(JsonObject u, Func<JsonObject, JsonObject, JsonObject> then)
		{
			JsonObject g = GuildOf(u);
			if (g == null) return new JsonObject { ["error"] = "already_guild_drop" };
			if (!(g["nantoo"] is JsonObject b))
			{
				JsonObject opponent = guilds.Select(p => p.Value.AsObject()).FirstOrDefault(o => o != g && Defenders(o).Any());
				if (opponent == null) return new JsonObject { ["error"] = "no_battle_status" };
				g["nantoo"] = b = new JsonObject { ["target"] = (int)opponent["g_no"], ["end"] = Date(DateTime.Now.AddHours(BattleHours)), ["point"] = 0, ["target_point"] = 0 };
			}
			return then(g, b);
		}

		// One side of the battle: the guild, its members' parts and (asked for) the members with their squads.
		JsonObject Side(JsonObject g, int point)
		{
			JsonObject guild = Pick(g, "g_no", "g_name", "g_emblem_no", "g_emblem_shape_no", "g_emblem_color_no", "g_a_battle_win", "g_a_battle_lose");
			guild["g_grade"] = (int)g["g_grade_no"];
			guild["w_point"] = point;
			List<JsonObject> defenders = Defenders(g).ToList();
			JsonArray parts = new JsonArray(defenders.Select(x =>
			{
				JsonObject n = Nantoo(x);
				if ((int)n["b_status"] != 0 && DateTime.Parse((string)n["b_time"]) < DateTime.Now) Free(n);
				return (JsonNode)new JsonObject { ["user_no"] = (int)x["No"], ["a_count"] = (int)n["a_count"], ["d_life"] = (int)n["d_life"], ["b_status"] = (int)n["b_status"], ["b_time"] = (string)n["b_time"] };
			}).ToArray());
			return new JsonObject { ["guild_nantoo"] = guild, ["user_guild_nantoo"] = parts, ["battle_list"] = new JsonArray(defenders.Select(Defender).ToArray()) };
		}

		// The battle's state: 1 while it runs (to its end time), 0 when it is over.
		JsonObject BattleSides(JsonObject g, JsonObject b)
		{
			bool over = DateTime.Parse((string)b["end"]) <= DateTime.Now;
			return new JsonObject
			{
				["battle_status"] = over ? 0 : 1,
				["guild_battle_end_time"] = (string)b["end"],
				["user_nantoo"] = Side(g, (int)b["point"]),
				["target_nantoo"] = Side(guilds[b["target"].ToString()].AsObject(), (int)b["target_point"]),
			};
		}

		// A squad of five different creatures of the bag goes to team 7 (CreatureTeam places them); the member takes part.
		JsonObject SignUp(NameValueCollection f, JsonObject u)
		{
			return InGreatBattle(u, (g, b) =>
			{
				if (DateTime.Parse((string)b["end"]) <= DateTime.Now) return new JsonObject { ["error"] = "request_end" };
				if ((int?)g["g_closed"] == 1) return new JsonObject { ["error"] = "guild_closing" };
				JsonNode team = JsonNode.Parse(f["creature_team_json"])[0];
				int[] tags = ((string)team["creature_team"]).Split(',').Select(int.Parse).ToArray();
				if ((string)team["creature_team_type"] != DefenderTeam.ToString() || !IsSquad(u, tags, SquadSize)) return Refused(-1);
				JsonObject result = CreatureTeam(f, u);
				Nantoo(u);
				result["guild_defence_list"] = Squads(g);
				return result;
			});
		}

		// The attacker gets ready against a defender of the opposing guild who has a badge left and is in no other battle.
		JsonObject StartGreatBattle(NameValueCollection f, JsonObject u)
		{
			return InGreatBattle(u, (g, b) =>
			{
				JsonObject x = Account(int.Parse(f["battle_target_no"]));
				if (DateTime.Parse((string)b["end"]) <= DateTime.Now || !Defenders(g).Contains(u) || x == null || (int)Standing(x)["g_no"] != (int)b["target"])
					return new JsonObject { ["error"] = "no_battle_status" };
				if ((int)Nantoo(u)["a_count"] <= 0) return new JsonObject { ["error"] = "battle_attack_count_leak" };
				JsonObject target = Nantoo(x);
				if ((int)target["b_status"] != 0 && DateTime.Parse((string)target["b_time"]) >= DateTime.Now || (int)target["d_life"] <= 0)
					return new JsonObject { ["error"] = "already_battle_user" };
				string wait = Date(DateTime.Now.AddMinutes(ReadyMinutes));
				target["b_status"] = 1;
				target["b_time"] = wait;
				Nantoo(u)["battle"] = new JsonObject { ["target"] = (int)x["No"], ["wait"] = wait };
				return new JsonObject { ["nantoo_wait_time"] = wait };
			});
		}

		// Runs a call on the caller's battle in hand (fought or not, as asked).
		JsonObject Attacking(JsonObject u, bool fought, Func<JsonObject, JsonObject, JsonObject, JsonObject> then)
		{
			return InGreatBattle(u, (g, b) =>
			{
				if (!(Nantoo(u)["battle"] is JsonObject a) || (a["fought"] != null) != fought) return new JsonObject { ["error"] = fought ? "no_battle_record" : "no_battle_status" };
				return then(g, b, a);
			});
		}

		// The fight's end: the loser loses a badge; a win gives the attacker's guild points, a loss the defenders' guild; the
		// attacker earns guild coins, the defender one. The answer holds both parts (the badges after the fight).
		JsonObject GreatBattleResult(NameValueCollection f, JsonObject u)
		{
			return Attacking(u, true, (g, b, a) =>
			{
				bool win = f["is_win"] == "1";
				JsonObject x = Account((int)a["target"]), mine = Nantoo(u), theirs = Nantoo(x);
				mine.Remove("battle");
				Free(theirs);
				JsonObject loser = win ? theirs : mine;
				loser["d_life"] = Math.Max(0, (int)loser["d_life"] - 1);
				int point = win ? WinPoint : 0, defence = win ? 0 : DefencePoint;
				b["point"] = (int)b["point"] + point;
				b["target_point"] = (int)b["target_point"] + defence;
				g["g_a_battle_point"] = ((int?)g["g_a_battle_point"] ?? 0) + point;
				JsonObject opponent = guilds[b["target"].ToString()].AsObject();
				opponent["g_a_battle_point"] = ((int?)opponent["g_a_battle_point"] ?? 0) + defence;
				AddRes(u, "GuildCoin", AttackerCoin);
				if (x["Resource"] is JsonObject) AddRes(x, "GuildCoin", DefenderCoin);
				return new JsonObject
				{
					["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone() },
					["user_guild_nantoo"] = new JsonObject { ["d_life"] = (int)mine["d_life"], ["a_count"] = (int)mine["a_count"], ["status"] = 1 },
					["target_guild_nantoo"] = new JsonObject { ["d_life"] = (int)theirs["d_life"] },
					["user_reward"] = new JsonArray(point, win ? 1 : 0),
					["target_reward"] = new JsonArray(defence, win ? 0 : 1),
				};
			});
		}
	}
}
