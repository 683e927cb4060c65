// The game server stand-in's dungeon calls: the gate defence (game_battle_gate_defence/: a gate entered, its result, the gates
// reset, the auto skill bought), the day dungeon (game_daydungeon/: a level entered and ended, chances bought back) and the
// special dungeon list (game_special_dungeon/special_dungeon_enter).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		void DungeonCalls()
		{
			calls["game_battle_gate_defence/gate_defence_in"] = GateDefenceIn;
			calls["game_battle_gate_defence/gate_defence_result"] = GateDefenceResult;
			calls["game_battle_gate_defence/gate_defence_reset"] = GateDefenceReset;
			calls["game_battle_gate_defence/gate_defence_auto_skill"] = GateDefenceAutoSkill;
			calls["game_special_dungeon/special_dungeon_enter"] = SpecialDungeonEnter;
			calls["game_daydungeon/game_daydungeon_battle"] = DayDungeonBattle;
			calls["game_daydungeon/game_daydungeon_battle_end"] = DayDungeonBattleEnd;
			calls["game_daydungeon/daydungeon_charge_chance"] = DayDungeonChargeChance;
		}

		// The creatures that a battle takes (a JSON list of bag tags): all of them the player's, at least one.
		static bool OwnTeam(JsonObject u, string tags)
		{
			int[] team = JsonNode.Parse(tags ?? "[]").AsArray().Select(t => (int)Num(t)).Where(t => t != 0).ToArray();
			return team.Length > 0 && team.All(t => Row(u, "Creatures", t) != null);
		}

		// One wave of monsters as the client reads them: [tag, item, number, type (0 normal, 2 boss), power, start hp, costume].
		static JsonArray Wave(IEnumerable<int> monsters, int power, Func<int, bool> boss, ref int tag)
		{
			JsonArray wave = new JsonArray();
			foreach (int no in monsters) wave.Add(new JsonArray(++tag, new JsonArray(), no, boss(no) ? 2 : 0, power, -1, 0));
			return wave;
		}

		// The weights of a monster's attack, defence and hp by its type (normal, rare, boss).
		static JsonArray Weights() { return new JsonArray(new JsonArray(1, 1, 1), new JsonArray(1, 1, 1), new JsonArray(1.2, 1.2, 1.5)); }

		// The account's gate defence: [gate reached, gates cleared this week, tries today, the auto skill's end].
		static JsonArray Gate(JsonObject u) { return u["GateDefence"].AsArray(); }

		// A gate's monsters: the minions of the data set's gate waves, then the gate's bosses (info_gate_defence).
		JsonObject GateStage(int gateNo)
		{
			JsonNode waves = data["gate_defence_waves"][gateNo.ToString()];
			int[] bosses = JsonNode.Parse((string)Info("info_gate_defence", gateNo)[1]).AsArray().Select(b => (int)b).ToArray();
			int tag = 0;
			JsonArray wave = Wave(waves["minions"].AsArray().Select(m => (int)m).Concat(bosses), (int)waves["power"], bosses.Contains, ref tag);
			return new JsonObject { ["stages"] = new JsonArray(wave), ["weight"] = Weights() };
		}

		// The gate reached is entered with a team, for the gate defence's stamina.
		JsonObject GateDefenceIn(NameValueCollection f, JsonObject u)
		{
			JsonArray gate = Gate(u);
			int gateNo = (int)gate[0], cost = int.Parse(ClientValue("GateDefenceStamina"));
			if (Info("info_gate_defence", gateNo) == null || !OwnTeam(u, f["creature_tags"])) return Refused(-1);
			if (Pay(u, "STAMINA", cost, true) != 0) return Refused(4);

			gate[2] = (int)gate[2] + 1;
			u["GateBattle"] = gateNo;
			return new JsonObject { ["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone(), ["GateDefence"] = gate.DeepClone() }, ["stage"] = GateStage(gateNo) };
		}

		// The gate fought ends: a win gives the gate's rewards and opens the next gate (and counts towards the week), whose
		// monsters come along when the client goes on to it; a loss gives nothing.
		JsonObject GateDefenceResult(NameValueCollection f, JsonObject u)
		{
			if (u["GateBattle"] == null) return Refused(-1);
			int gateNo = (int)u["GateBattle"];
			u.Remove("GateBattle");
			JsonArray gate = Gate(u);
			JsonObject user = new JsonObject(), result = new JsonObject { ["User"] = user };
			if (f["is_win"] == "1" && (int)gate[0] == gateNo)
			{
				foreach (JsonNode reward in JsonNode.Parse((string)Info("info_gate_defence", gateNo)[2]).AsArray().Where(r => (string)r[0] == "ITEM")) Give(u, user, reward);
				gate[0] = gateNo + 1;
				gate[1] = (int)gate[1] + 1;
				if (f["is_next"] == "1" && Info("info_gate_defence", gateNo + 1) != null)
				{
					u["GateBattle"] = gateNo + 1;
					result["stage"] = GateStage(gateNo + 1);
				}
			}
			user["GateDefence"] = gate.DeepClone();
			return result;
		}

		// Back to the first gate, for gems by the gates passed, a few times a week.
		JsonObject GateDefenceReset(NameValueCollection f, JsonObject u)
		{
			JsonArray gate = Gate(u);
			JsonObject reset = u["UserGateDefenceReset"].AsObject();
			int cost = int.Parse(ClientValue("GateDefenceResetCostWeight")) * ((int)gate[0] - 1);
			if ((int)gate[0] <= 1 || (int)reset["reset_count"] >= int.Parse(ClientValue("GateDefenceResetMaxCount"))) return Refused(-1);
			if (Res(u, "Cash") < cost) return Refused(2);

			AddRes(u, "Cash", -cost);
			gate[0] = 1;
			reset["reset_count"] = (int)reset["reset_count"] + 1;
			return new JsonObject { ["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone(), ["GateDefence"] = gate.DeepClone(), ["UserGateDefenceReset"] = reset.DeepClone() } };
		}

		// The auto skill, for gems, for the days that the data set gives it.
		JsonObject GateDefenceAutoSkill(NameValueCollection f, JsonObject u)
		{
			JsonArray gate = Gate(u);
			int cost = int.Parse(ClientValue("GateDefenceAutoSkillPrice"));
			if (DateTime.TryParse((string)gate[3], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime end) && end > DateTime.Now) return Refused(-1);
			if (Res(u, "Cash") < cost) return Refused(2);

			AddRes(u, "Cash", -cost);
			gate[3] = Date(DateTime.Now.AddDays((int)data["gate_defence_auto_skill_days"]));
			return new JsonObject { ["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone(), ["GateDefence"] = gate.DeepClone() } };
		}

		// The special dungeons open now: the day dungeon's chances, and each list of the data set's "special_dungeons" that
		// holds rows ("event_dungeon", "advent_dungeon": rows as the client reads them, dungeon_id, start_time, end_time, enable,
		// banner, ...). What is the player's own in them (points, clears) the advent and event dungeons add in SpecialDungeonEntries.
		JsonObject SpecialDungeonEnter(NameValueCollection f, JsonObject u)
		{
			JsonObject result = new JsonObject { ["User"] = new JsonObject { ["UserDayDungeonStatus"] = u["UserDayDungeonStatus"].DeepClone() } };
			foreach (KeyValuePair<string, JsonNode> list in data["special_dungeons"].AsObject())
				if (list.Value.AsArray().Count > 0) result[list.Key] = list.Value.DeepClone();
			SpecialDungeonEntries(f, u, result);
			return result;
		}

		partial void SpecialDungeonEntries(NameValueCollection f, JsonObject u, JsonObject result);

		// The day dungeons open today (info_daydungeon_order, by the day of the week).
		IEnumerable<int> TodayDungeons()
		{
			JsonArray order = Info("info_daydungeon_order", (int)DateTime.Now.DayOfWeek);
			return JsonNode.Parse((string)order[1]).AsArray().Select(d => (int)d);
		}

		// A day dungeon's chances, kept by its attribute (1 fire, 2 forest, 3 water) as the client reads them: the chances held
		// and when they are full again, one coming back each cool time, as the stamina does.
		int ChanceNow(JsonObject status, int attribute)
		{
			return Refilled((int)status["dungeon_chance" + attribute], Num(status["dungeon_chance_time" + attribute]), int.Parse(ClientValue("DayDungeonChanceMax")), int.Parse(ClientValue("DayDungeonChanceCoolTime")));
		}

		void SetChance(JsonObject status, int attribute, int chance)
		{
			status["dungeon_chance" + attribute] = chance;
			status["dungeon_chance_time" + attribute] = FullAgain(chance, int.Parse(ClientValue("DayDungeonChanceMax")), int.Parse(ClientValue("DayDungeonChanceCoolTime")));
		}

		// The levels cleared, by attribute, as the JSON text that the client parses.
		static JsonObject ClearLevels(JsonObject status) { return JsonNode.Parse((string)status["clear_level"]).AsObject(); }

		// Today's dungeon entered at a level open to the player (one past the level cleared), for the level's stamina and a chance.
		JsonObject DayDungeonBattle(NameValueCollection f, JsonObject u)
		{
			int id = int.Parse(f["dungeon_id"]), level = int.Parse(f["dungeon_level"]);
			if (!TodayDungeons().Contains(id)) return new JsonObject { ["error"] = "INVALID_DUNGEON" };
			JsonObject status = u["UserDayDungeonStatus"].AsObject();
			int attribute = (int)Info("info_daydungeon", id)[1];
			JsonArray row = InfoRow("info_daydungeon_data", id, level), levelInfo = Info("info_daydungeon_level", level);
			if (row == null || level > ((int?)ClearLevels(status)[attribute.ToString()] ?? 0) + 1 || !OwnTeam(u, f["battle_creatures"])) return Refused(-1);
			int chance = ChanceNow(status, attribute);
			if (chance <= 0) return Refused(-1);
			if (Pay(u, "STAMINA", (int)levelInfo[1], true) != 0) return Refused(4);

			SetChance(status, attribute, chance - 1);
			u["DayDungeonBattle"] = new JsonArray(id, level);
			JsonNode waves = data["day_dungeon_waves"];
			int tag = 0, boss = (int)row[2];
			JsonArray stages = new JsonArray();
			foreach (JsonNode wave in waves["waves"].AsArray())
				stages.Add(Wave(wave.AsArray().Select(m => (int)m == 0 ? boss : (int)m), (int)levelInfo[4], m => m == boss, ref tag));
			return new JsonObject
			{
				["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone(), ["UserDayDungeonStatus"] = status.DeepClone() },
				["stage"] = new JsonObject { ["scene"] = waves["scene"].DeepClone(), ["stages"] = stages, ["weight"] = Weights() },
			};
		}

		// The day dungeon's battle ends: a win gives the level's rewards, and the first win of a level opens the next.
		JsonObject DayDungeonBattleEnd(NameValueCollection f, JsonObject u)
		{
			JsonArray battle = u["DayDungeonBattle"] as JsonArray;
			if (battle == null || (int)battle[0] != int.Parse(f["dungeon_id"]) || (int)battle[1] != int.Parse(f["dungeon_level"])) return Refused(-1);
			u.Remove("DayDungeonBattle");
			int id = (int)battle[0], level = (int)battle[1];
			JsonObject status = u["UserDayDungeonStatus"].AsObject(), user = new JsonObject();
			JsonObject result = new JsonObject { ["User"] = user };
			if (f["is_win"] != "1") return result;

			JsonArray clear = new JsonArray();
			foreach (KeyValuePair<string, JsonNode> group in JsonNode.Parse((string)InfoRow("info_daydungeon_data", id, level)[3]).AsObject().Where(g => g.Key == "ITEM"))
				foreach (JsonNode no in group.Value.AsArray()) clear.Add(new JsonArray(1, Give(u, user, new JsonArray("ITEM", (int)no, 1))));
			string attribute = Info("info_daydungeon", id)[1].ToString();
			JsonObject levels = ClearLevels(status);
			bool first = level > ((int?)levels[attribute] ?? 0);
			if (first)
			{
				levels[attribute] = level;
				status["clear_level"] = levels.ToJsonString();
			}
			user["UserDayDungeonStatus"] = status.DeepClone();
			result["battle_reward"] = new JsonObject { ["items"] = new JsonObject { ["clear"] = clear } };
			result["level_first_clear"] = first ? 1 : 0;
			return result;
		}

		// A day dungeon's chances bought back, all at once, for the gems that its next level asks (info_daydungeon_level).
		JsonObject DayDungeonChargeChance(NameValueCollection f, JsonObject u)
		{
			int id = int.Parse(f["dungeon_id"]);
			JsonObject status = u["UserDayDungeonStatus"].AsObject();
			int attribute = (int)Info("info_daydungeon", id)[1];
			int levels = data["info"]["info_daydungeon_data"].AsArray().Count(r => (int)r[0] == id);
			int cost = (int)Info("info_daydungeon_level", Math.Min(((int?)ClearLevels(status)[attribute.ToString()] ?? 0) + 1, levels))[2];
			if (ChanceNow(status, attribute) > 0) return Refused(-1);
			if (Res(u, "Cash") < cost) return Refused(2);

			AddRes(u, "Cash", -cost);
			SetChance(status, attribute, int.Parse(ClientValue("DayDungeonChanceMax")));
			return new JsonObject { ["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone(), ["UserDayDungeonStatus"] = status.DeepClone() } };
		}
	}
}
