// The game server stand-in's game_battle_giant/ calls: the giant boss that a player wears down battle by battle (its level, its
// health and the time it stays), the players who may fight beside, a battle against it (the stamina it takes) and its end (the
// health it keeps, the giant pieces won).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		void GiantBattleCalls()
		{
			calls["game_battle_giant/battle_giant_view"] = (f, u) => new JsonObject { ["User"] = new JsonObject { ["BattleGiant"] = BattleGiant(u) } };
			calls["game_battle_giant/battle_giant_ready"] = GiantBattleReady;
			calls["game_battle_giant/battle_giant_battle"] = GiantBattleStart;
			calls["game_battle_giant/battle_giant_end"] = GiantBattleEnd;
		}

		// The boss's row of its level in the data set: power, health (what the client makes of that power), the pieces that slaying it
		// gives.
		JsonNode GiantBossLevel(int level) { return data["giant_battle"]["levels"][level - 1]; }

		// The account's giant boss {level, hp, end, tries}: once its time is over the next one comes, a level higher if it was slain.
		JsonObject GiantBoss(JsonObject u)
		{
			JsonObject boss = u["GiantBoss"] as JsonObject;
			if (boss != null && (long)boss["end"] > UnixNow) return boss;
			int level = boss == null ? 1 : Math.Min((int)boss["level"] + ((int)boss["hp"] <= 0 ? 1 : 0), data["giant_battle"]["levels"].AsArray().Count);
			u["GiantBoss"] = boss = new JsonObject { ["level"] = level, ["hp"] = (int)GiantBossLevel(level)["hp"], ["end"] = UnixNow + (int)data["giant_battle"]["time"], ["tries"] = 0 };
			return boss;
		}

		// The boss as the client reads it (User.BattleGiant).
		JsonObject BattleGiant(JsonObject u)
		{
			JsonObject boss = GiantBoss(u);
			JsonNode level = GiantBossLevel((int)boss["level"]);
			return new JsonObject
			{
				["giant_no"] = (int)data["giant_battle"]["giant_no"], ["level"] = (int)boss["level"], ["max_level"] = data["giant_battle"]["levels"].AsArray().Count,
				["now_hp"] = (int)boss["hp"], ["max_hp"] = (int)level["hp"], ["piece_reward_count"] = (int)level["reward"],
				["daily_try_count"] = (int)boss["tries"], ["is_new"] = (int)boss["tries"] == 0, ["remain_time"] = (long)boss["end"] - UnixNow,
			};
		}

		// A player who may fight beside: one with a mascot (a creature in team MASCOT, 6), which is the creature that comes along.
		static bool HasMascot(JsonObject p)
		{
			return InTeam(p, MascotTeam).Any();
		}

		// The account's friends first, then other players; the giant pieces that each kind brings.
		JsonObject GiantBattleReady(NameValueCollection f, JsonObject u)
		{
			JsonNode Cooper(JsonObject p) { return Pick(p, "No", "Nick", "Level", "Bag"); }
			List<JsonObject> friends = FriendList(u, "Friend").Select(r => Account((int)r["No"])).Where(p => p != null && HasMascot(p)).ToList();
			IEnumerable<JsonObject> others = users.Values.Where(p => p != u && p["Nick"] != null && !friends.Contains(p) && HasMascot(p)).Take(5);
			return new JsonObject
			{
				["friend_list"] = new JsonArray(friends.Select(Cooper).ToArray()),
				["normal_list"] = new JsonArray(others.Select(Cooper).ToArray()),
				["reward_info"] = data["giant_battle"]["reward_info"].DeepClone(),
			};
		}

		// A battle against the boss while it lives: the stamina it takes, the boss with the health it has left as the one monster, the
		// burst that the giant battle's creatures charge; the player who fights beside is kept for the end.
		JsonObject GiantBattleStart(NameValueCollection f, JsonObject u)
		{
			JsonObject boss = GiantBoss(u);
			if ((int)boss["hp"] <= 0) return Refused(-1);
			if (Pay(u, "STAMINA", int.Parse(ClientValue("GiantBattleStamina")), true) != 0) return Refused(4);

			boss["tries"] = (int)boss["tries"] + 1;
			u["GiantFight"] = new JsonObject { ["coop"] = int.Parse(f["coop_user_no"]) };
			int creature = (int)GiantInfo(data["giant_battle"]["giant_no"].ToString())[1];
			JsonArray giant = new JsonArray(1, new JsonArray(), creature, 2, (int)GiantBossLevel((int)boss["level"])["power"], (int)boss["hp"], 0);
			JsonArray weight = new JsonArray(new JsonArray(1, 1, 1), new JsonArray(1, 1, 1), new JsonArray(1, 1, 1));
			return new JsonObject
			{
				["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone() },
				["stage"] = new JsonObject { ["stages"] = new JsonArray(new JsonArray(giant)), ["weight"] = weight },
				["burst"] = data["giant_battle"]["burst"].DeepClone(),
			};
		}

		// The battle ends with the health that the client saw the boss keep; slaying it gives its pieces, and the player who fought
		// beside brings his (a friend more than another).
		JsonObject GiantBattleEnd(NameValueCollection f, JsonObject u)
		{
			JsonObject fight = u["GiantFight"] as JsonObject;
			if (fight == null) return Refused(-1);
			u.Remove("GiantFight");
			JsonObject boss = GiantBoss(u);
			int hp = Math.Clamp(int.Parse(f["giant_now_hp"]), 0, (int)boss["hp"]), coop = (int)fight["coop"];
			bool slain = hp == 0 && (int)boss["hp"] > 0;
			boss["hp"] = hp;
			int bonus = Account(coop) == null ? 0 : (int)data["giant_battle"]["reward_info"][FriendRow(u, coop) != null ? "friend" : "normal"];
			int pieces = bonus + (slain ? (int)GiantBossLevel((int)boss["level"])["reward"] : 0);
			AddRes(u, "GiantPoint", pieces);
			return new JsonObject
			{
				["User"] = new JsonObject { ["Resource"] = Pick(u["Resource"].AsObject(), "GiantPoint"), ["BattleGiant"] = BattleGiant(u) },
				["reward_bonus"] = new JsonObject { ["giant_piece"] = bonus },
			};
		}
	}
}
