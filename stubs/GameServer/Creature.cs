// The game server stand-in's game_creature/ calls: the teams the creatures stand in.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		void CreatureCalls()
		{
			calls["game_creature/creature_team"] = CreatureTeam;
		}

		// Each team sent is its slots' creature tags in order (0 an empty slot): a creature's place in that team type (its row's
		// team positions, by team type) becomes its slot, counted from 1, and 0 for those left out. A battle team keeps one creature.
		JsonObject CreatureTeam(NameValueCollection f, JsonObject u)
		{
			JsonArray bag = u["Bag"]["Creatures"].AsArray(), teams = JsonNode.Parse(f["creature_team_json"]).AsArray();
			foreach (JsonNode team in teams)
			{
				int[] tags = ((string)team["creature_team"]).Split(',').Select(int.Parse).ToArray();
				if (tags.Any(t => t != 0 && !bag.Any(c => (int)c[1] == t)) || tags.All(t => t == 0)) return new JsonObject { ["rs"] = -1 };
			}
			List<JsonArray> changed = new List<JsonArray>();
			foreach (JsonNode team in teams)
			{
				int type = int.Parse(team["creature_team_type"].ToString().Trim('"'));
				int[] tags = ((string)team["creature_team"]).Split(',').Select(int.Parse).ToArray();
				foreach (JsonArray c in bag.Select(c => c.AsArray()))
				{
					JsonArray places = c[6].AsArray();
					while (places.Count <= type) places.Add(0);
					int place = System.Array.IndexOf(tags, (int)c[1]) + 1;
					if ((int)places[type] == place) continue;
					places[type] = place;
					if (!changed.Contains(c)) changed.Add(c);
				}
			}
			return new JsonObject { ["User"] = new JsonObject { ["Bag"] = new JsonObject { ["Creatures"] = new JsonArray(changed.Select(c => c.DeepClone()).ToArray()) } } };
		}
	}
}
