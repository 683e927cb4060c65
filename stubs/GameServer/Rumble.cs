// The game server stand-in's game_royal_rumble/ calls: the royal rumble's leagues (their players ranked by points), the targets of the
// guest's league with their five defenders, a fight against one of them (its price), the squad that fights and the battle's result.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		// The defenders' team type, the defenders (and fighters) a player has, the targets offered.
		const int RumbleDefender = 5, RumbleSquad = 5, RumbleTargets = 3;

		void RumbleCalls()
		{
			calls["game_royal_rumble/royal_rumble_view"] = RumbleView;
			calls["game_royal_rumble/royal_rumble_target_squad"] = RumbleTargetSquad;
			calls["game_royal_rumble/royal_rumble_fight"] = RumbleFight;
			calls["game_royal_rumble/royal_rumble_battle"] = RumbleBattle;
			calls["game_royal_rumble/royal_rumble_result"] = RumbleResult;
		}

		static JsonArray RumbleDefenders(JsonObject x)
		{
			return new JsonArray(InTeam(x, RumbleDefender).Select(c => c.DeepClone()).ToArray());
		}

		static int LeagueOf(JsonObject x) { return (int)x["RoyalRumble"]["LeagueData"][0]; }

		static int Points(JsonObject x) { return (int)x["RoyalRumble"]["Point"]; }

		// A league's players, the first with the most points (the earlier player first on equal points).
		List<JsonObject> League(int league)
		{
			return users.Values.Where(x => x["RoyalRumble"] is JsonObject && LeagueOf(x) == league).OrderByDescending(Points).ThenBy(x => (int)x["No"]).ToList();
		}

		// A player as the rumble screens read them: their points and place, and their defenders for a fight or a look at the squad.
		JsonObject RumbleUser(JsonObject x, List<JsonObject> league, bool squad)
		{
			JsonObject user = Pick(x, "No", "Nick", "Level", "Giant");
			user["RoyalRumble"] = new JsonObject { ["Point"] = Points(x), ["Rank"] = league.IndexOf(x) + 1 };
			if (squad) user["Bag"] = new JsonObject { ["Creatures"] = RumbleDefenders(x) };
			return user;
		}

		JsonObject RumbleTargetSquad(NameValueCollection f, JsonObject u)
		{
			JsonObject target = Account(int.Parse(f["target_user_no"]));
			return target?["RoyalRumble"] == null ? Refused(-1) : new JsonObject { ["target_user"] = RumbleUser(target, League(LeagueOf(target)), true) };
		}

		// The guest's rumble as the client reads it: points, place in the league and its size, today's fights, season record, league.
		JsonObject RumbleStanding(JsonObject u)
		{
			JsonObject rumble = u["RoyalRumble"].AsObject();
			string today = Today;
			if ((string)rumble["Day"] != today)
			{
				rumble["Day"] = today;
				rumble["DailyCount"] = 0;
			}
			List<JsonObject> league = League(LeagueOf(u));
			rumble["Rank"] = league.IndexOf(u) + 1;
			rumble["UserCount"] = league.Count;
			return rumble;
		}

		// The garnets that beating a player gives: more for a player with more points.
		static int RumbleReward(JsonObject target) { return 10 + Points(target) / 10; }

		// A league's ranking (the guest's own league for -1), and the guest's targets: the players of its league nearest in points.
		JsonObject RumbleView(NameValueCollection f, JsonObject u)
		{
			JsonObject rumble = RumbleStanding(u);
			int league = int.Parse(f["league_no"]);
			List<JsonObject> own = League(LeagueOf(u)), top = league > 0 ? League(league) : own;
			JsonObject[] targets = own.Where(x => x != u && RumbleDefenders(x).Count == RumbleSquad)
				.OrderBy(x => Math.Abs(Points(x) - Points(u))).ThenBy(x => (int)x["No"]).Take(RumbleTargets).ToArray();
			return new JsonObject
			{
				["User"] = new JsonObject { ["RoyalRumble"] = rumble.DeepClone() },
				["RoyalRumble"] = new JsonObject
				{
					["top_rank"] = new JsonArray(top.Select(x => (JsonNode)RumbleUser(x, top, false)).ToArray()),
					["target"] = new JsonArray(targets.Select(x => (JsonNode)RumbleUser(x, own, true)).ToArray()),
					["reward"] = new JsonArray(targets.Select(x => (JsonNode)new JsonArray((int)x["No"], RumbleReward(x))).ToArray()),
				},
			};
		}

		// A fight against a player of the guest's league, with the guest's five defenders set: the day's free fights cost
		// RoyalRumbleStamina, those beyond them gems, RoyalRumbleStaminaCash for each garnet that the fight can win.
		JsonObject RumbleFight(NameValueCollection f, JsonObject u)
		{
			JsonObject rumble = RumbleStanding(u), target = Account(int.Parse(f["target_user_no"]));
			if (target == null || target == u || target["RoyalRumble"] == null || LeagueOf(target) != LeagueOf(u) || RumbleDefenders(u).Count < RumbleSquad) return Refused(-1);
			JsonArray price = JsonNode.Parse(ClientValue("RoyalRumbleStamina")).AsArray();
			if ((int)rumble["DailyCount"] >= int.Parse(ClientValue("RoyalRumbleDailyCount")))
				price = new JsonArray("CASH", (int)Math.Floor(RumbleReward(target) * Client("RoyalRumbleStaminaCash")));
			int refused = Pay(u, (string)price[0], (int)price[1], true);
			if (refused != 0) return Refused(refused);
			rumble["DailyCount"] = (int)rumble["DailyCount"] + 1;
			rumble["Target"] = (int)target["No"];
			return new JsonObject { ["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone(), ["RoyalRumble"] = rumble.DeepClone() } };
		}

		// The guest's squad against the target's defenders: a creature of its bag for each, no kind twice.
		JsonObject RumbleBattle(NameValueCollection f, JsonObject u)
		{
			JsonObject rumble = RumbleStanding(u);
			JsonObject target = rumble["Target"] == null ? null : Account((int)rumble["Target"]);
			int[] tags = JsonNode.Parse(f["battle_creatures"]).AsArray().Select(t => int.Parse(t.ToString().Trim('"'))).ToArray();
			if (target == null || !IsSquad(u, tags, RumbleDefenders(target).Count)) return Refused(-1);
			rumble["Squad"] = new JsonArray(tags.Select(t => (JsonNode)t).ToArray());
			return new JsonObject();
		}

		// The battle's end: points won or lost (rumble_points), the season's record, and on a win the target's reward in garnets.
		JsonObject RumbleResult(NameValueCollection f, JsonObject u)
		{
			JsonObject rumble = RumbleStanding(u);
			if (rumble["Target"] == null || rumble["Squad"] == null) return Refused(-1);
			JsonObject target = Account((int)rumble["Target"]);
			int result = Outcome(f);
			string[] outcome = { "win", "lose", "draw" };
			rumble["Point"] = Math.Max(0, Points(u) + (int)data["rumble_points"][outcome[result]]);
			JsonArray season = rumble["SeasonData"].AsArray();
			season[result] = (int)season[result] + 1;
			if (result == 0) AddRes(u, "Garnet", RumbleReward(target));
			rumble.Remove("Target");
			rumble.Remove("Squad");
			return new JsonObject { ["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone(), ["RoyalRumble"] = RumbleStanding(u).DeepClone() } };
		}
	}
}
