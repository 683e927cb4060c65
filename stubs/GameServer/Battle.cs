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
		}

		// A row of an info table by its leading key columns.
		JsonArray InfoRow(string table, params int[] keys)
		{
			return data["info"][table].AsArray().Select(r => r.AsArray()).FirstOrDefault(r => keys.Select((k, i) => (int)r[i] == k).All(b => b));
		}

		string ClientData(string name)
		{
			return (string)data["info"]["info_client"].AsArray().First(r => (string)r[0] == name)[1];
		}

		static long UnixNow { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

		// The stamina now: what is kept, and one point for each regen interval passed since it was spent, up to the maximum.
		// StaminaTime is when the bar is full again, as the client reads it.
		int StaminaNow(JsonObject resource)
		{
			int stamina = (int)resource["Stamina"], max = (int)resource["StaminaMax"], per = int.Parse(ClientData("StaminaTime"));
			double full = (double)resource["StaminaTime"];
			if (full <= 0 || stamina >= max) return stamina;
			return stamina + (int)(((max - stamina) * per - Math.Max(0, full - UnixNow)) / per);
		}

		void SetStamina(JsonObject resource, int stamina)
		{
			int max = (int)resource["StaminaMax"], per = int.Parse(ClientData("StaminaTime"));
			resource["Stamina"] = stamina;
			resource["StaminaTime"] = stamina >= max ? 0 : UnixNow + (max - stamina) * per;
		}

		// The stage's waves as the client reads them: each monster [tag, item, number, type, power, start hp, costume], the stage's
		// boss (type 2) the last of the last wave; the weights by monster type (normal, rare, boss): attack, defence, hp.
		JsonObject BattleStage(NameValueCollection f, JsonObject u)
		{
			int main = int.Parse(f["stage_main_no"]), sub = int.Parse(f["stage_sub_no"]), level = int.Parse(f["stage_level"]);
			JsonArray stage = InfoRow("info_stage_data", main, sub, level);
			JsonArray progress = u["Stage"]["Stage"][main.ToString()]?.AsArray();
			if (stage == null || progress == null || (int)progress[1] < level || (int)progress[1] == level && (int)progress[0] < sub) return new JsonObject { ["rs"] = -1 };
			JsonObject resource = u["Resource"].AsObject();
			int stamina = StaminaNow(resource), cost = (int)stage[3];
			if (stamina < cost) return new JsonObject { ["rs"] = 4 };

			int[] team = f["team_creatures"].Split(',').Select(int.Parse).Where(t => t != 0).ToArray();
			JsonArray bag = u["Bag"]["Creatures"].AsArray();
			if (team.Length == 0 || team.Any(t => !bag.Any(c => (int)c[1] == t))) return new JsonObject { ["rs"] = -1 };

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
			u["Battle"] = new JsonObject { ["main"] = main, ["sub"] = sub, ["level"] = level, ["team"] = new JsonArray(team.Select(t => (JsonNode)t).ToArray()), ["monsters"] = monsters };
			JsonArray weight = new JsonArray(new JsonArray(1, 1, 1), new JsonArray(1, 1, 1), new JsonArray(1.2, 1.2, 1.5));
			return new JsonObject
			{
				["User"] = new JsonObject { ["Resource"] = resource.DeepClone() },
				["stage"] = new JsonObject { ["stages"] = waves, ["weight"] = weight },
			};
		}
	}
}
