// The game server stand-in's game_battle_arena/ calls: the arena's entry with the seven knights, its rounds against other players'
// drafts, their results and the run's end, and the guest's own draft, which the players it meets fight in turn, with its reward.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		const int ArenaDraft = 4, ArenaRounds = 5;

		void ArenaCalls()
		{
			calls["game_battle_arena/battle_arena_init"] = (f, u) => ArenaAnswer(u, new JsonObject());
			calls["game_battle_arena/battle_arena_in"] = ArenaIn;
			calls["game_battle_arena/battle_arena_next"] = ArenaNext;
			calls["game_battle_arena/battle_arena_result"] = ArenaResult;
			calls["game_battle_arena/battle_arena_end"] = ArenaEnd;
			calls["game_battle_arena/battle_arena_draft_history"] = (f, u) => ArenaAnswer(u, new JsonObject());
			calls["game_battle_arena/battle_arena_draft_reward"] = ArenaDraftReward;
		}

		// The account's arena as the client reads it (ArenaData: [entries today, round], the histories [player, result, reward] with the
		// players they name), which also keeps the day, the opponent of the round and those met in the run.
		static JsonObject Arena(JsonObject u)
		{
			JsonObject arena = u["Arena"].AsObject();
			string today = Today;
			if ((string)arena["Day"] != today)
			{
				arena["Day"] = today;
				arena["ArenaData"][0] = 0;
				arena["DraftGarnet"] = 0;
			}
			return arena;
		}

		static JsonObject ArenaAnswer(JsonObject u, JsonObject user)
		{
			user["Arena"] = Arena(u).DeepClone();
			return new JsonObject { ["User"] = user };
		}

		static JsonArray DraftOf(JsonObject x)
		{
			return new JsonArray(InTeam(x, ArenaDraft).Select(c => c.DeepClone()).ToArray());
		}

		// The draft's strength as the server judges another player's fight against it: each creature's level times its rarity.
		static int DraftStrength(JsonObject x) { return DraftOf(x).Sum(c => (int)c[4] * (int)c[3]); }

		// The next player with a draft whom this run has not met.
		JsonObject ArenaOpponent(JsonObject u, JsonObject arena, bool newRun)
		{
			JsonArray met = newRun ? new JsonArray() : arena["Met"].AsArray();
			return users.Values.Where(x => x != u && !met.Any(m => (int)m == (int)x["No"]) && x["Bag"] != null && DraftOf(x).Count == 3)
				.OrderBy(x => (int)x["No"]).FirstOrDefault();
		}

		// The round's opponent with their draft, and the round's win and loss rewards.
		JsonObject ArenaRound(JsonObject u, JsonObject arena, JsonObject target, JsonObject user)
		{
			arena["Met"].AsArray().Add((int)target["No"]);
			arena["Target"] = (int)target["No"];
			JsonObject player = Pick(target, "No", "Nick", "Level", "Giant");
			player["Bag"] = new JsonObject { ["Creatures"] = DraftOf(target) };
			JsonObject answer = ArenaAnswer(u, user);
			answer["arena_user"] = player;
			answer["arena_reward"] = data["arena_rewards"][(int)arena["ArenaData"][1] - 1].DeepClone();
			return answer;
		}

		// Entering takes the entry price (ArenaStamina: a price per level) and one of the day's entries, saves the seven knights (and
		// the team the client sends with them) and starts a run at round 1 against the first opponent.
		JsonObject ArenaIn(NameValueCollection f, JsonObject u)
		{
			JsonObject arena = Arena(u);
			JsonArray price = JsonNode.Parse(ClientValue("ArenaStamina")).AsArray(), count = arena["ArenaData"].AsArray();
			int[] knights = f["team_creatures"].Split(',').Select(int.Parse).Where(t => t != 0).ToArray();
			if (!IsSquad(u, knights, 7) || DraftOf(u).Count != 3) return Refused(-1);
			JsonObject target = ArenaOpponent(u, arena, true);
			if ((int)count[0] >= int.Parse(ClientValue("ArenaDailyCount")) || target == null) return new JsonObject { ["error"] = target == null ? "no_user" : "daily_count" };
			int cost = (int)price[1] * (int)u["Level"]["Level"], refused = Pay(u, (string)price[0], cost, false);
			if (refused != 0) return Refused(refused);
			JsonObject team = f["creature_team_json"] != null ? CreatureTeam(f, u) : new JsonObject { ["User"] = new JsonObject() };
			if (team["rs"] != null) return team;

			Pay(u, (string)price[0], cost, true);
			JsonObject user = team["User"].DeepClone().AsObject();
			count[0] = (int)count[0] + 1;
			count[1] = 1;
			arena["Met"] = new JsonArray();
			arena["Arena_Battle_History"] = new JsonArray();
			user["Resource"] = u["Resource"].DeepClone();
			return ArenaRound(u, arena, target, user);
		}

		// A price of the client data that the account can pay (stamina as it stands after its regeneration), taken when "take" says so:
		// 0, or the code of the refusal when the account holds too little.
		int Pay(JsonObject u, string type, int cost, bool take)
		{
			JsonObject resource = u["Resource"].AsObject();
			int refused = type == "STAMINA" ? (StaminaNow(resource) < cost ? 4 : 0) : Affordable(u, type, cost);
			if (refused != 0 || !take) return refused;
			if (type == "STAMINA") SetStamina(resource, StaminaNow(resource) - cost);
			else Spend(u, type, cost);
			return 0;
		}

		// The battle's result as the client posts it (is_win: 1 a win, 2 a draw, else a loss): 0 a win, 1 a loss, 2 a draw.
		static int Outcome(NameValueCollection f) { return f["is_win"] == "1" ? 0 : f["is_win"] == "2" ? 2 : 1; }

		// The round fought: its reward in garnets (the round's win or loss reward, a draw as a loss) and its line in the run's history.
		// The opponent fights the guest's draft in turn, won by the stronger draft, and that fight's reward waits in the draft's history.
		JsonObject ArenaResult(NameValueCollection f, JsonObject u)
		{
			JsonObject arena = Arena(u);
			if (arena["Target"] == null || (int)arena["ArenaData"][1] == 0) return Refused(-1);
			JsonObject target = Account((int)arena["Target"]);
			JsonArray reward = data["arena_rewards"][(int)arena["ArenaData"][1] - 1].AsArray();
			int result = Outcome(f);
			int garnets = (int)reward[result == 0 ? 0 : 1];
			AddRes(u, "Garnet", garnets);
			arena["Arena_Battle_History"].AsArray().Add(new JsonArray((int)target["No"], result, garnets));
			int draft = DraftStrength(u).CompareTo(DraftStrength(target));
			arena["Arena_Draft_History"].AsArray().Add(new JsonArray((int)target["No"], draft > 0 ? 0 : draft < 0 ? 1 : 2, (int)reward[draft > 0 ? 0 : 1]));
			arena["IsArenaDraftHistory"] = 1;
			arena["ArenaBattleReward"] = garnets;
			arena.Remove("Target");
			JsonArray players = arena["UserList"].AsArray();
			if (!players.Any(p => (int)p["No"] == (int)target["No"])) players.Add(Pick(target, "No", "Nick", "Level"));
			return ArenaAnswer(u, new JsonObject { ["Resource"] = u["Resource"].DeepClone() });
		}

		// The next round of the run, against the next opponent.
		JsonObject ArenaNext(NameValueCollection f, JsonObject u)
		{
			JsonObject arena = Arena(u);
			JsonArray round = arena["ArenaData"].AsArray();
			if ((int)round[1] == 0 || (int)round[1] >= ArenaRounds || arena["Target"] != null) return Refused(-1);
			JsonObject target = ArenaOpponent(u, arena, false);
			if (target == null) return new JsonObject { ["error"] = "no_user" };
			round[1] = (int)round[1] + 1;
			return ArenaRound(u, arena, target, new JsonObject());
		}

		// The run ends; its history stays to be shown until the next entry.
		JsonObject ArenaEnd(NameValueCollection f, JsonObject u)
		{
			JsonObject arena = Arena(u);
			arena["ArenaData"][1] = 0;
			arena.Remove("Target");
			return ArenaAnswer(u, new JsonObject());
		}

		// The draft's waiting rewards in garnets, as far as the day's limit (ArenaDraftDailyMaxGarnet) allows.
		JsonObject ArenaDraftReward(NameValueCollection f, JsonObject u)
		{
			JsonObject arena = Arena(u);
			JsonArray[] waiting = arena["Arena_Draft_History"].AsArray().Select(h => h.AsArray()).Where(h => (int)h[2] > 0).ToArray();
			int garnets = Math.Min(waiting.Sum(h => (int)h[2]), int.Parse(ClientValue("ArenaDraftDailyMaxGarnet")) - (int)arena["DraftGarnet"]);
			if (waiting.Length == 0 || garnets <= 0) return Refused(-1);
			foreach (JsonArray h in waiting) h[2] = 0;
			arena["IsArenaDraftHistory"] = 0;
			arena["DraftGarnet"] = (int)arena["DraftGarnet"] + garnets;
			AddRes(u, "Garnet", garnets);
			JsonArray item = JsonNode.Parse(ClientValue("ArenaReward")).AsArray();
			JsonObject bag = new JsonObject { ["Drop"] = new JsonArray(new JsonArray((string)item[0], (int)item[1], garnets)) };
			return ArenaAnswer(u, new JsonObject { ["Resource"] = u["Resource"].DeepClone(), ["Bag"] = bag });
		}
	}
}
