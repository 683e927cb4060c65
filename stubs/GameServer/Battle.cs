// The game server stand-in's game_battle/ calls: entering a stage (its monster waves, the stamina it takes) and ending it (the rewards, the next stage).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		void BattleCalls()
		{
			calls["game_battle/battle_stage"] = BattleStage;
			calls["game_battle/battle_stage_end"] = BattleStageEnd;
			calls["game_battle/battle_stage_allstar_reward"] = BattleStageAllStarReward;
		}

		// A row of an info table by its leading key columns.
		JsonArray InfoRow(string table, params int[] keys)
		{
			return data["info"][table].AsArray().Select(r => r.AsArray()).FirstOrDefault(r => keys.Select((k, i) => (int)r[i] == k).All(b => b));
		}

		static long UnixNow { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

		// A bar that fills again by itself (the stamina, the event stamina, a day dungeon's chances), a point for each interval "per"
		// up to its maximum: the points now, those kept and one for each interval passed since they were spent ("full" is when the bar
		// is full again, 0 when it is); and the time when it is full again after a change, as the client reads it.
		static int Refilled(int kept, double full, int max, int per)
		{
			if (full <= 0 || kept >= max) return kept;
			return kept + (int)(((max - kept) * per - Math.Max(0, full - UnixNow)) / per);
		}

		static double FullAgain(int points, int max, int per) { return points >= max ? 0.0 : UnixNow + (max - points) * per; }

		// The stamina now; StaminaTime is when the bar is full again.
		int StaminaNow(JsonObject resource)
		{
			return Refilled((int)resource["Stamina"], Num(resource["StaminaTime"]), (int)resource["StaminaMax"], int.Parse(ClientValue("StaminaTime")));
		}

		void SetStamina(JsonObject resource, int stamina)
		{
			resource["Stamina"] = stamina;
			resource["StaminaTime"] = FullAgain(stamina, (int)resource["StaminaMax"], int.Parse(ClientValue("StaminaTime")));
		}

		// The stage's waves as the client reads them: each monster [tag, item, number, type, power, start hp, costume], the stage's
		// boss (type 2) the last of the last wave; the weights by monster type (normal, rare, boss): attack, defence, hp.
		JsonObject BattleStage(NameValueCollection f, JsonObject u)
		{
			int main = int.Parse(f["stage_main_no"]), sub = int.Parse(f["stage_sub_no"]), level = int.Parse(f["stage_level"]);
			JsonArray stage = InfoRow("info_stage_data", main, sub, level);
			JsonArray progress = u["Stage"]["Stage"][main.ToString()]?.AsArray();
			if (stage == null || progress == null || (int)progress[1] < level || (int)progress[1] == level && (int)progress[0] < sub) return Refused(-1);
			JsonObject resource = u["Resource"].AsObject();
			int stamina = StaminaNow(resource), cost = (int)stage[3];
			if (stamina < cost) return Refused(4);

			int[] team = f["team_creatures"].Split(',').Select(int.Parse).Where(t => t != 0).ToArray();
			JsonArray bag = u["Bag"]["Creatures"].AsArray();
			if (team.Length == 0 || team.Any(t => !bag.Any(c => (int)c[1] == t))) return Refused(-1);

			int power = (int)stage[4], boss = (int)stage[5], tag = 0;
			JsonArray waves = new JsonArray(), monsters = new JsonArray();
			JsonArray rows = JsonNode.Parse((string)stage[6]).AsArray();
			for (int w = 0; w < rows.Count; w++)
			{
				JsonArray wave = new JsonArray();
				JsonArray row = rows[w].AsArray();
				for (int m = 0; m < row.Count; m++)
				{
					bool isBoss = w == rows.Count - 1 && m == row.Count - 1 && (int)row[m] == boss;
					wave.Add(new JsonArray(++tag, new JsonArray(), (int)row[m], isBoss ? 2 : 0, power, -1, 0));
					monsters.Add(tag);
				}
				waves.Add(wave);
			}
			SetStamina(resource, stamina - cost);
			// An entry of the auto repeat counts in the account's repeat count, which the entry popup shows against its maximum.
			JsonObject stages = u["Stage"].AsObject();
			if (f["stage_auto"] == "1") stages["RepeatCount"] = ((int?)stages["RepeatCount"] ?? 0) + 1;
			u["Battle"] = new JsonObject { ["main"] = main, ["sub"] = sub, ["level"] = level, ["team"] = new JsonArray(team.Select(t => (JsonNode)t).ToArray()), ["monsters"] = monsters };
			return new JsonObject
			{
				["User"] = new JsonObject { ["Resource"] = resource.DeepClone(), ["Stage"] = new JsonObject { ["RepeatCount"] = stages["RepeatCount"]?.DeepClone() } },
				["stage"] = new JsonObject { ["stages"] = waves, ["weight"] = Weights() },
			};
		}

		// The stage entered ends: a win (every monster of the waves cleared) gives gold, the account's and the team's experience and
		// a drop, counts the clear and its stars in the history, and opens the next stage (the next level after the last stage, the
		// next area after the last stage of the first level); a loss gives nothing.
		JsonObject BattleStageEnd(NameValueCollection f, JsonObject u)
		{
			JsonObject battle = u["Battle"] as JsonObject;
			if (battle == null) return Refused(-1);
			JsonNode datas = JsonNode.Parse(f["stage_datas"]);
			int[] cleared = datas["clear_monsters"].AsArray().Select(t => (int)t).ToArray();
			bool win = battle["monsters"].AsArray().All(t => cleared.Contains((int)t));
			int main = (int)battle["main"], sub = (int)battle["sub"], level = (int)battle["level"];
			u.Remove("Battle");
			JsonObject user = new JsonObject();
			JsonObject reward = new JsonObject { ["items"] = new JsonArray(), ["clear"] = new JsonArray(), ["drop"] = new JsonArray() };
			if (!win) return new JsonObject { ["User"] = user, ["battle_reward"] = reward };

			JsonArray stage = InfoRow("info_stage_data", main, sub, level);
			JsonObject resource = u["Resource"].AsObject();
			int bonus = (string)stage[9] == "GOLD" ? 2 : 1, exp = (int)stage[3] * 5 * ((string)stage[9] == "EXP" ? 2 : 1);
			AddRes(u, "Gold", (int)stage[4] / 4 * bonus);
			JsonArray creatures = new JsonArray();
			foreach (JsonArray c in u["Bag"]["Creatures"].AsArray().Select(c => c.AsArray()).Where(c => battle["team"].AsArray().Any(t => (int)t == (int)c[1])))
			{
				int lv = (int)c[4], have = (int)c[5] + exp, max = int.Parse(ClientValue("CreatureMaxLevelPerRarity")) * (int)c[3];
				while (lv < max && have >= CreatureNeedExp(lv)) have -= CreatureNeedExp(lv++);
				c[4] = lv;
				c[5] = have;
				creatures.Add(c.DeepClone());
			}

			string key = level + "-" + main + "-" + sub;
			JsonArray history = u["StageHistory"]?.AsArray().Select(h => h.AsArray()).FirstOrDefault(h => (string)h[0] == key);
			if (history == null) (u["StageHistory"] ??= new JsonArray()).AsArray().Add(history = new JsonArray(key, 0, 0, 0));
			history[1] = (int)history[1] + 1;
			int stars = datas["clear_grade"].AsArray().Count;
			// The first clear with all three stars gives the all-star reward.
			JsonArray allStar = JsonNode.Parse(ClientValue("StageClearAllStarReward")).AsArray();
			if ((int)history[3] < 3 && stars >= 3 && (string)allStar[0] == "CASH") AddRes(u, "Cash", (int)allStar[1]);
			history[3] = Math.Max((int)history[3], stars);
			JsonArray materials = new JsonArray();
			void Give(JsonArray obj, int box, string list)
			{
				if ((string)obj[0] != "ITEM") return;
				JsonArray bag = u["Bag"]["Materials"].AsArray(), row = bag.Select(m => m.AsArray()).FirstOrDefault(m => (int)m[1] == (int)obj[1]);
				if (row == null) bag.Add(row = new JsonArray(true, (int)obj[1], 0));
				row[2] = (int)row[2] + (int)obj[2];
				materials.Add(row.DeepClone());
				reward[list].AsArray().Add(new JsonArray(box, obj.DeepClone()));
			}
			Give(new JsonArray("ITEM", 4001, 1), 1, "drop");
			// The stage's clear reward comes with the clear that reaches its clear count.
			if ((int)history[1] == (int)stage[7] && (int)history[2] == 0)
			{
				history[2] = 1;
				Give(JsonNode.Parse((string)stage[8]).AsArray(), 2, "clear");
			}

			JsonArray progress = u["Stage"]["Stage"][main.ToString()].AsArray();
			if ((int)progress[1] == level && (int)progress[0] == sub)
			{
				if (InfoRow("info_stage_data", main, sub + 1, level) != null) progress[0] = sub + 1;
				else if (InfoRow("info_stage_data", main, 1, level + 1) != null) { progress[0] = 1; progress[1] = level + 1; }
				if (level == 0 && InfoRow("info_stage_data", main, sub + 1, 0) == null && InfoRow("info_stage_data", main + 1, 1, 0) != null && u["Stage"]["Stage"][(main + 1).ToString()] == null)
					u["Stage"]["Stage"][(main + 1).ToString()] = new JsonArray(1, 0);
			}
			user["Resource"] = resource.DeepClone();
			user["Stage"] = new JsonObject { ["Stage"] = u["Stage"]["Stage"].DeepClone() };
			user["StageHistory"] = new JsonArray(history.DeepClone());
			user["Bag"] = new JsonObject { ["Creatures"] = creatures, ["Materials"] = materials };
			// The account's experience, with the rewards of each level reached (the result's level-up popup shows them from the
			// client's own table); the clear counts towards the quests of stage clears and the stage quest of the area and level.
			GainExp(u, user, exp * 4, new JsonArray());
			Progress(u, user, "STAGE_CLEAR", 1, main, sub, level);
			if ((int?)InfoRow("info_stage_quest", main, level)?[2] > 0) Progress(u, user, "STAGE");
			return new JsonObject { ["User"] = user, ["battle_reward"] = reward };
		}

		// An area's all-star reward, once every stage of every level of the area has its three stars: the area's reward creature
		// joins the bag (shown as a mail drop), and the area counts as claimed.
		JsonObject BattleStageAllStarReward(NameValueCollection f, JsonObject u)
		{
			int area = int.Parse(f["area_no"]);
			JsonArray row = Info("info_stage_area", area);
			JsonArray claimed = (u["StageAllStar"] ??= new JsonArray()).AsArray();
			JsonArray[] histories = u["StageHistory"]?.AsArray().Select(h => h.AsArray()).ToArray() ?? new JsonArray[0];
			bool allStar = data["info"]["info_stage_data"].AsArray().Select(r => r.AsArray()).Where(r => (int)r[0] == area)
				.All(r => histories.Any(h => (string)h[0] == (int)r[2] + "-" + area + "-" + (int)r[1] && (int)h[3] >= 3));
			if (row == null || !allStar || claimed.Any(a => (int)a[0] == area)) return Refused(-1);

			int no = (int)row[2];
			JsonArray creature = NewCreature(NewTag(u, "Creatures"), no);
			u["Bag"]["Creatures"].AsArray().Add(creature);
			claimed.Add(new JsonArray(area));
			return new JsonObject
			{
				["User"] = new JsonObject
				{
					["StageAllStar"] = new JsonArray(new JsonArray(area)),
					["Bag"] = new JsonObject { ["Creatures"] = new JsonArray(creature.DeepClone()), ["MailDrop"] = new JsonArray(new JsonArray("CREATURE", no, 1)) },
				},
			};
		}
	}
}
