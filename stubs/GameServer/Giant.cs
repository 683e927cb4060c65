// The game server stand-in's game_giant/ calls: a giant is bought with giant pieces, set as the one that fights, and its five stats levelled up.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		// The refusal that the client shows as "not enough" of an item: giant pieces have no code of their own.
		const int PiecesShort = 5;

		void GiantCalls()
		{
			calls["game_giant/giant_buy"] = GiantBuy;
			calls["game_giant/giant_replace"] = GiantReplace;
			calls["game_giant/giant_level_up"] = GiantLevelUp;
		}

		// A row of info_giant: giant_no, creature, updated, buy pieces, ...
		JsonArray GiantInfo(string giantNo)
		{
			return data["info"]["info_giant"].AsArray().Select(r => r.AsArray()).First(r => r[0].ToString() == giantNo && (int)r[2] == 1);
		}

		// The account's giants: [selected giant_no, [[giant_no, [passive, skill, summon time, gauge, battle point levels]], ...]].
		static JsonArray OwnedGiant(JsonObject u, string giantNo)
		{
			return u["Giant"][1].AsArray().Select(g => g.AsArray()).FirstOrDefault(g => g[0].ToString() == giantNo);
		}

		static JsonObject GiantAnswer(JsonObject u)
		{
			return new JsonObject { ["User"] = new JsonObject { ["Resource"] = Pick(u["Resource"].AsObject(), "GiantPoint"), ["Giant"] = u["Giant"].DeepClone() } };
		}

		JsonObject GiantBuy(NameValueCollection f, JsonObject u)
		{
			JsonArray info = GiantInfo(f["giant_no"]);
			if (OwnedGiant(u, f["giant_no"]) != null) return Refused(-2);
			if (Res(u, "GiantPoint") < (int)info[3]) return Refused(PiecesShort);
			AddRes(u, "GiantPoint", -(int)info[3]);
			u["Giant"][1].AsArray().Add(new JsonArray((int)info[0], new JsonArray(0, 0, 0, 0, 0)));
			return GiantAnswer(u);
		}

		JsonObject GiantReplace(NameValueCollection f, JsonObject u)
		{
			if (OwnedGiant(u, f["giant_no"]) == null) return Refused(-2);
			u["Giant"][0] = int.Parse(f["giant_no"]);
			return GiantAnswer(u);
		}

		// giant_skill_level names the new level of each stat that went up ({"0":2}); each step from level l costs the price times l + 1.
		JsonObject GiantLevelUp(NameValueCollection f, JsonObject u)
		{
			JsonArray levels = OwnedGiant(u, f["giant_no"])[1].AsArray();
			int max = int.Parse(ClientValue("GiantSkillMaxUpgrade")), price = int.Parse(ClientValue("GiantSkillUpgradePrice")), cost = 0;
			Dictionary<int, int> wanted = JsonNode.Parse(f["giant_skill_level"]).AsObject().ToDictionary(p => int.Parse(p.Key), p => int.Parse(p.Value.ToString()));
			foreach (KeyValuePair<int, int> w in wanted)
			{
				if (w.Key < 0 || w.Key >= levels.Count || w.Value <= (int)levels[w.Key] || w.Value > max) return Refused(-2);
				for (int l = (int)levels[w.Key]; l < w.Value; l++) cost += price * (l + 1);
			}
			if (Res(u, "GiantPoint") < cost) return Refused(PiecesShort);
			AddRes(u, "GiantPoint", -cost);
			foreach (KeyValuePair<int, int> w in wanted) levels[w.Key] = w.Value;
			return GiantAnswer(u);
		}
	}
}
