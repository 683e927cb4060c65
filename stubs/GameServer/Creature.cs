// The game server stand-in's game_creature/ calls (teams, lock, level up, evolution, limit break, skills, transmission, costumes, mascot, power),
// the creature reviews of game_creature_grade/ and the selling of game_shop/item_sell_shop, with the account helpers that Equip.cs shares.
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
		// Creature rows: [add, tag, creature no, rarity, level, exp, [team positions], lock, [action level, skill level],
		// {unlocked limit slots}, {transmission}, costume]; equip rows: [add, tag, item no, main options, options, upgrade, exp,
		// owner tag, resets, slot, rerolled options]; material rows: [add, item no, amount].
		static readonly string[] Attributes = { "Fire", "Water", "Forest", "Fire", "Fire" };
		static readonly string[] TransmissionTypes = { "NONE", "PVP_ATT", "CRITICAL", "PVP_DEF", "BLOCK", "COOLDOWN", "DROP_UP", "SOUL_CHARGE" };

		void CreatureCalls()
		{
			calls["game_creature/creature_team"] = CreatureTeam;
			calls["game_creature/creature_lock"] = Lock;
			calls["game_creature/creature_levelup"] = (f, u) => LevelUp(u, int.Parse(f["creature_no"]), int.Parse(f["ticket_count"]), "");
			calls["game_creature/creature_levelup_new"] = (f, u) => LevelUp(u, int.Parse(f["creature_no"]), int.Parse(f["ticket_count"]), f["material_tags"]);
			calls["game_creature/creature_evolution"] = Evolution;
			calls["game_creature/creature_limit_break"] = LimitBreak;
			calls["game_creature/creature_skill_upgrade"] = SkillUpgrade;
			calls["game_creature/creature_skill_point_charge"] = SkillPointCharge;
			calls["game_creature/creature_transmission"] = Transmission;
			calls["game_creature/creature_transmission_reset"] = TransmissionReset;
			calls["game_creature/creature_in_costume"] = (f, u) => new JsonObject { ["User"] = Pick(u, "CreatureCostume") };
			calls["game_creature/creature_costume_change"] = CostumeChange;
			calls["game_creature/creature_change_mascot"] = ChangeMascot;
			// The client posts a creature whose battle power changed; the power is the server's own sum of the creature's data.
			calls["game_creature/creature_update_power"] = (f, u) => Row(u, "Creatures", int.Parse(f["creature_tag"])) == null ? Refused(-2) : new JsonObject();
			calls["game_shop/item_sell_shop"] = Sell;
			calls["game_creature_grade/creature_grade_enter"] = (f, u) => Grades(u, int.Parse(f["creature_no"]), 0);
			calls["game_creature_grade/creature_grade_comment_load"] = (f, u) => Grades(u, int.Parse(f["creature_no"]), int.Parse(f["last_count"]));
			calls["game_creature_grade/creature_grade_update"] = GradeUpdate;
		}

		// Each team sent is its slots' creature tags in order (0 an empty slot): a creature's place in that team type (its row's
		// team positions, by team type) becomes its slot, counted from 1, and 0 for those left out. A battle team keeps one creature.
		JsonObject CreatureTeam(NameValueCollection f, JsonObject u)
		{
			JsonArray bag = u["Bag"]["Creatures"].AsArray(), teams = JsonNode.Parse(f["creature_team_json"]).AsArray();
			List<int[]> tagsOf = new List<int[]>();
			foreach (JsonNode team in teams)
			{
				int[] tags = ((string)team["creature_team"]).Split(',').Select(int.Parse).ToArray();
				if (tags.Any(t => t != 0 && !bag.Any(c => (int)c[1] == t)) || tags.All(t => t == 0)) return Refused(-1);
				tagsOf.Add(tags);
			}
			List<JsonArray> changed = new List<JsonArray>();
			for (int i = 0; i < teams.Count; i++)
			{
				int type = int.Parse(teams[i]["creature_team_type"].ToString().Trim('"'));
				int[] tags = tagsOf[i];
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

		#region account helpers
		static JsonObject Refused(int code) { return new JsonObject { ["rs"] = code }; }

		// The creatures of a player's bag (none without a bag) that have a place in the team type: a row's place in each team is at [6][team].
		static IEnumerable<JsonNode> InTeam(JsonObject x, int team)
		{
			return (x["Bag"]?["Creatures"] as JsonArray ?? new JsonArray()).Where(c => c[6].AsArray().Count > team && Num(c[6][team]) > 0);
		}

		// A squad of the given size: creatures of the bag by tag, no kind twice.
		static bool IsSquad(JsonObject u, int[] tags, int size)
		{
			JsonArray[] rows = tags.Select(t => Row(u, "Creatures", t)).ToArray();
			return rows.Length == size && rows.All(r => r != null) && rows.Select(r => (int)r[2]).Distinct().Count() == size;
		}

		static double Num(JsonNode n) { return n == null ? 0 : double.Parse(n.ToJsonString().Trim('"'), CultureInfo.InvariantCulture); }

		static JsonArray Rows(JsonObject u, string list) { return u["Bag"][list].AsArray(); }

		static JsonArray Row(JsonObject u, string list, int tag) { return Rows(u, list).Select(r => r.AsArray()).FirstOrDefault(r => (int)Num(r[1]) == tag); }

		static int NewTag(JsonObject u, string list) { return Rows(u, list).Select(r => (int)Num(r[1])).DefaultIfEmpty(0).Max() + 1; }

		static int Res(JsonObject u, string key) { return (int)Num(u["Resource"][key]); }

		// Stamina and event stamina are added to what their bar holds now, and a bar filled to its maximum or more is a full one.
		void AddRes(JsonObject u, string key, int value)
		{
			JsonObject resource = u["Resource"].AsObject();
			if (key == "Stamina") SetStamina(resource, StaminaNow(resource) + value);
			else if (key == "EventStamina") SetEventStamina(resource, EventStaminaNow(resource) + value);
			else resource[key] = Res(u, key) + value;
		}

		double Client(string key) { return double.Parse(ClientValue(key), CultureInfo.InvariantCulture); }

		JsonArray Info(string table, int no) { return data["info"][table].AsArray().Select(r => r.AsArray()).FirstOrDefault(r => (int)Num(r[0]) == no); }

		// What a call changed, as the client's User payload: the resources and the bag's changed rows.
		static JsonObject Changed(JsonObject u, JsonObject bag) { return new JsonObject { ["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone(), ["Bag"] = bag } }; }

		static void Put(JsonObject bag, string list, JsonArray row)
		{
			if (bag[list] == null) bag[list] = new JsonArray();
			bag[list].AsArray().Add(row.DeepClone());
		}

		// A creature that the game keeps out of selling and feeding: locked or in a team (or the mascot).
		static bool Prevented(JsonArray c) { return (int)Num(c[7]) == 1 || c[6].AsArray().Any(p => Num(p) > 0); }

		int Rarity(JsonArray c) { return (int)Num(c[3]) > 0 ? (int)Num(c[3]) : Rarity((int)Num(c[2])); }

		int MaxLevel(JsonArray c) { return (int)Client("CreatureMaxLevelPerRarity") * Rarity(c); }

		// The exp a level needs, as Creature.getMaxExp counts it.
		int CreatureNeedExp(int level)
		{
			float exp = (float)Client("CreatureNeedExp");
			for (int i = 1; i < level; i++) exp = exp * (float)Client("CreatureNeedExpPerLevelA") + (float)Client("CreatureNeedExpPerLevelB");
			return (int)Math.Round(exp);
		}

		// A creature leaves the bag: its equipment comes off, the creatures transmitted to it come back, and the client drops it.
		void RemoveCreature(JsonObject u, JsonArray c, JsonObject bag)
		{
			int tag = (int)Num(c[1]);
			Unequip(u, tag, bag);
			foreach (JsonArray t in Rows(u, "Creatures").Select(r => r.AsArray()).Where(r => (int)Num(r[10]["t_tag"]) == tag))
			{
				t[10]["t_tag"] = 0;
				t[10]["t_pos"] = 0;
				Put(bag, "Creatures", t);
			}
			RemoveRow(u, "Creatures", c, bag);
		}

		static void TakeOff(JsonArray e, JsonObject bag)
		{
			e[7] = 0;
			e[9] = 0;
			Put(bag, "Equips", e);
		}

		static void Unequip(JsonObject u, int tag, JsonObject bag)
		{
			foreach (JsonArray e in Rows(u, "Equips").Select(r => r.AsArray()).Where(r => (int)Num(r[7]) == tag)) TakeOff(e, bag);
		}

		static void RemoveRow(JsonObject u, string list, JsonArray row, JsonObject bag)
		{
			Rows(u, list).Remove(row);
			row[0] = false;
			Put(bag, list, row);
		}

		static void TakeMaterial(JsonObject u, JsonArray m, int count, JsonObject bag)
		{
			m[2] = (int)Num(m[2]) - count;
			if (Num(m[2]) == 0) { Rows(u, "Materials").Remove(m); m[0] = false; }
			Put(bag, "Materials", m);
		}

		// The creature's limit-break slot for an equipment slot (WEAPON, ARMOR, ACC), else null.
		static string LimitSlot(string slot) { return slot == "WEAPON" ? "weapon1" : slot == "ARMOR" ? "armor1" : slot == "ACC" ? "acc1" : null; }
		#endregion

		JsonObject Lock(NameValueCollection f, JsonObject u)
		{
			JsonArray c = Row(u, "Creatures", int.Parse(f["creature_no"]));
			if (c == null) return Refused(-2);
			c[7] = f["is_lock"] == "1" ? 1 : 0;
			JsonObject bag = new JsonObject();
			Put(bag, "Creatures", c);
			return Changed(u, bag);
		}

		// Tickets and creatures fed to a creature: their exp (a material's by its rarity, more for the same kind, attribute or a
		// special type) raises its level up to the rarity's cap; each material costs gold by its rarity.
		JsonObject LevelUp(JsonObject u, int tag, int tickets, string materialTags)
		{
			JsonArray c = Row(u, "Creatures", tag);
			if (c == null || tickets < 0) return Refused(-2);
			List<JsonArray> materials = new List<JsonArray>();
			foreach (string m in materialTags.Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				JsonArray row = Row(u, "Creatures", int.Parse(m));
				if (row == null || row == c || materials.Contains(row) || Prevented(row)) return Refused(-2);
				materials.Add(row);
			}
			if (materials.Count == 0 && tickets == 0) return Refused(-2);
			JsonArray info = Info("info_creature", (int)Num(c[2]));
			JsonArray ticket = data["info"]["info_item"].AsArray().Select(r => r.AsArray()).First(r => (string)r[3] == "CREATURE_EXP");
			long exp = (long)tickets * (int)Num(ticket[5]);
			int gold = 0;
			foreach (JsonArray m in materials)
			{
				int rarity = Rarity(m);
				JsonArray mInfo = Info("info_creature", (int)Num(m[2]));
				float weight = 1f;
				if (Num(m[2]) == Num(c[2])) weight += (float)Client("MaterialAsExpBonusType");
				if (Num(mInfo[4]) == Num(info[4])) weight += (float)Client("MaterialAsExpBonusAtt");
				if (Num(mInfo[1]) == 7 || Num(mInfo[1]) == 8) weight += (float)Client("MaterialAsExpBonusSpec");
				if (rarity <= 6) exp += (int)Math.Floor((int)Client("MaterialAsExp" + rarity) * weight);
				gold += rarity == 1 ? (int)Math.Round(Client("CreatureLevelupCostC")) : (int)Math.Round((float)Client("CreatureLevelupCostC") * rarity - (float)Client("CreatureLevelupCostA") * rarity * rarity + (float)Client("CreatureLevelupCostB"));
			}
			if (Res(u, "Gold") < gold) return Refused(1);
			if (Res(u, "CreatureExpTicket") < tickets) return Refused(5);

			int level = (int)Num(c[4]), max = MaxLevel(c);
			exp += (long)Num(c[5]);
			while (level < max && exp >= CreatureNeedExp(level)) exp -= CreatureNeedExp(level++);
			c[4] = level;
			c[5] = level < max ? (int)exp : 0;
			AddRes(u, "Gold", -gold);
			AddRes(u, "CreatureExpTicket", -tickets);
			JsonObject bag = new JsonObject();
			foreach (JsonArray m in materials) RemoveCreature(u, m, bag);
			Put(bag, "Creatures", c);
			return Changed(u, bag);
		}

		// A creature at its level cap rises one rarity for gold and the evolution stones of its attribute.
		JsonObject Evolution(NameValueCollection f, JsonObject u)
		{
			JsonArray c = Row(u, "Creatures", int.Parse(f["creature_tag"]));
			if (c == null) return Refused(-2);
			int rarity = Rarity(c);
			if (rarity >= (int)Client("CreatureRarityMax") || (int)Num(c[4]) < MaxLevel(c)) return Refused(-2);
			int gold = (int)Math.Round(Math.Pow(rarity, (float)Client("CreatureEvolutionWeightA")) * (float)Client("CreatureEvolutionWeight1"));
			int stones = (int)Math.Round(gold * (float)Client("CreatureEvolutionWeight2"));
			if (rarity == 4) stones /= 5;
			else if (rarity == 5) stones /= 25;
			int attribute = (int)Num(Info("info_creature", (int)Num(c[2]))[4]);
			string stone = "EvolutionStone" + Attributes[attribute] + "_" + (attribute > 2 || rarity < 4 ? 1 : rarity - 2);
			if (Res(u, "Gold") < gold) return Refused(1);
			if (Res(u, stone) < stones) return Refused(5);
			AddRes(u, "Gold", -gold);
			AddRes(u, stone, -stones);
			c[3] = rarity + 1;
			JsonObject bag = new JsonObject();
			Put(bag, "Creatures", c);
			return Changed(u, bag);
		}

		// A copy of the same creature (of the minimum rarity) or a limit-break creature unlocks one more equipment slot.
		JsonObject LimitBreak(NameValueCollection f, JsonObject u)
		{
			JsonArray c = Row(u, "Creatures", int.Parse(f["target_tag"])), m = Row(u, "Creatures", int.Parse(f["material_tag"]));
			string slot = LimitSlot(f["equip_slot"]);
			if (c == null || m == null || m == c || slot == null || Prevented(m) || Num(c[9][slot]) != 0) return Refused(-2);
			bool special = Num(Info("info_creature", (int)Num(m[2]))[1]) == 7;
			if (!special && (Num(m[2]) != Num(c[2]) || Rarity(m) < Client("CreatureBreakLimitMinRarity")) || special && slot == "acc1") return Refused(-2);
			int count = 1 + new[] { "weapon1", "armor1", "acc1" }.Count(s => Num(c[9][s]) != 0);
			int gold = (int)Math.Round(Math.Pow(count, 3) * (float)Client("CreatureBreakLimitWeight1") + (float)Client("CreatureBreakLimitWeight2"));
			int garnet = (int)Math.Round(gold * (float)Client("CreatureBreakLimitWeight3"));
			if (Res(u, "Gold") < gold) return Refused(1);
			if (Res(u, "Garnet") < garnet) return Refused(3);
			AddRes(u, "Gold", -gold);
			AddRes(u, "Garnet", -garnet);
			c[9][slot] = 1;
			JsonObject bag = new JsonObject();
			RemoveCreature(u, m, bag);
			Put(bag, "Creatures", c);
			return Changed(u, bag);
		}

		// A skill rises to the level asked, a skill point and its gold price a level, up to its cap for the creature's rarity.
		JsonObject SkillUpgrade(NameValueCollection f, JsonObject u)
		{
			JsonArray c = Row(u, "Creatures", int.Parse(f["creature_no"]));
			int index = f["creature_skill_type"] == "a" ? 0 : f["creature_skill_type"] == "s" ? 1 : -1;
			if (c == null || index < 0) return Refused(-2);
			int from = (int)Num(c[8][index]), to = int.Parse(f["creature_skill_level"]);
			if (to <= from || to > (int)Client("CreatureSkillLevelPerRarity") * Rarity(c)) return Refused(-2);
			int gold = 0;
			for (int level = from; level < to; level++)
			{
				int price = (int)Client("CreatureSkillPriceX");
				for (int i = 0; i < level; i++) price = (int)Math.Floor(price * (float)Client("CreatureSkillPricePerLevelA") + (int)Client("CreatureSkillPricePerLevelB"));
				gold += price;
			}
			JsonArray points = u["Resource"]["Skill"].AsArray();
			if (Res(u, "Gold") < gold) return Refused(1);
			if (Num(points[0]) < to - from) return new JsonObject { ["error"] = "skill_point" };
			AddRes(u, "Gold", -gold);
			points[0] = (int)Num(points[0]) - (to - from);
			c[8][index] = to;
			JsonObject bag = new JsonObject();
			Put(bag, "Creatures", c);
			return Changed(u, bag);
		}

		// Skill points bought at the price of the client data's SkillPointCharge: [points, [currency, price]].
		JsonObject SkillPointCharge(NameValueCollection f, JsonObject u)
		{
			JsonNode charge = JsonNode.Parse(ClientValue("SkillPointCharge"));
			string currency = (string)charge[1][0] == "GOLD" ? "Gold" : "Cash";
			int price = (int)Num(charge[1][1]);
			if (Res(u, currency) < price) return Refused(currency == "Gold" ? 1 : 2);
			AddRes(u, currency, -price);
			JsonArray points = u["Resource"]["Skill"].AsArray();
			points[0] = (int)Num(points[0]) + (int)Num(charge[0]);
			return Changed(u, new JsonObject());
		}

		// A creature given to another as its transmission (equip_pos 1..) or taken back (0): gold and garnets by its rarity,
		// or one of the account's free transmissions.
		JsonObject Transmission(NameValueCollection f, JsonObject u)
		{
			JsonArray c = Row(u, "Creatures", int.Parse(f["target_tag"])), m = Row(u, "Creatures", int.Parse(f["material_tag"]));
			int pos = int.Parse(f["equip_pos"]), tag = (int)Num(c == null ? null : c[1]);
			if (c == null || m == null || m == c) return Refused(-2);
			JsonObject bag = new JsonObject();
			if (pos == 0)
			{
				if ((int)Num(m[10]["t_tag"]) != tag) return Refused(-2);
				m[10]["t_tag"] = 0;
				m[10]["t_pos"] = 0;
			}
			else
			{
				if (pos > Rarity(c) || Prevented(m) || Num(m[10]["t_tag"]) != 0 || Rows(u, "Creatures").Any(r => (int)Num(r[10]["t_tag"]) == tag && (int)Num(r[10]["t_pos"]) == pos)) return Refused(-2);
				JsonObject free = u["Transmission"] as JsonObject;
				if (free != null && Num(free["free_count"]) > 0) free["free_count"] = (int)Num(free["free_count"]) - 1;
				else
				{
					int rarity = Rarity(m);
					int gold = (int)Math.Round((float)Client("CreatureTransCostGoldWeight") * rarity - (float)Client("CreatureTransCostWeight1") * rarity * rarity + (float)Client("CreatureTransCostWeight2"));
					int garnet = (int)Math.Round(gold * (float)Client("CreatureTransCostWeight3"));
					if (Res(u, "Gold") < gold) return Refused(1);
					if (Res(u, "Garnet") < garnet) return Refused(3);
					AddRes(u, "Gold", -gold);
					AddRes(u, "Garnet", -garnet);
				}
				Unequip(u, (int)Num(m[1]), bag);
				m[10]["t_tag"] = tag;
				m[10]["t_pos"] = pos;
			}
			Put(bag, "Creatures", m);
			JsonObject result = Changed(u, bag);
			if (u["Transmission"] != null) result["User"]["Transmission"] = u["Transmission"].DeepClone();
			return result;
		}

		// A creature's transmission changes to the type chosen, for gems by its rarity.
		JsonObject TransmissionReset(NameValueCollection f, JsonObject u)
		{
			JsonArray c = Row(u, "Creatures", int.Parse(f["creature_tag"]));
			int type = Array.IndexOf(TransmissionTypes, f["trans_type"]);
			if (c == null || type <= 0) return Refused(-2);
			int cash = (int)Client("CreatureTransRestCostWeight") * Rarity(c);
			if (Res(u, "Cash") < cash) return Refused(2);
			AddRes(u, "Cash", -cash);
			c[10]["t_no"] = type;
			JsonObject bag = new JsonObject();
			Put(bag, "Creatures", c);
			return Changed(u, bag);
		}

		// A creature puts on a costume of its own kind that the account holds (or its default costume).
		JsonObject CostumeChange(NameValueCollection f, JsonObject u)
		{
			JsonArray c = Row(u, "Creatures", int.Parse(f["target_tag"]));
			int no = int.Parse(f["costume_no"]);
			JsonArray costume = Info("info_creature_costume", no);
			if (c == null || costume == null || Num(costume[2]) != Num(c[2]) || Rarity(c) < Num(costume[3])) return Refused(-2);
			bool owned = Num(costume[4]) == 0 || u["CreatureCostume"] is JsonArray held && held.Any(h => Num(h[0]) == no);
			if (!owned) return Refused(5);
			c[11] = no;
			JsonObject bag = new JsonObject();
			Put(bag, "Creatures", c);
			return Changed(u, bag);
		}

		// The mascot is the creature in team 6 (MASCOT); the one before leaves it.
		JsonObject ChangeMascot(NameValueCollection f, JsonObject u)
		{
			JsonNode team = JsonNode.Parse(f["creature_team_json"])[0];
			JsonArray c = Row(u, "Creatures", int.Parse((string)team["creature_team"]));
			if (c == null || (string)team["creature_team_type"] != "6") return Refused(-2);
			JsonObject bag = new JsonObject();
			foreach (JsonArray old in InTeam(u, 6).ToList())
			{
				old[6][6] = 0;
				Put(bag, "Creatures", old);
			}
			JsonArray teams = c[6].AsArray();
			while (teams.Count <= 6) teams.Add(0);
			teams[6] = 1;
			Put(bag, "Creatures", c);
			return Changed(u, bag);
		}

		// Creatures, equipment or items sold for gold: RaritySellPrice times the rarity (materials by MaterialSellPriceDatas).
		JsonObject Sell(NameValueCollection f, JsonObject u)
		{
			int[] tags = JsonNode.Parse(f["item_no"]).AsArray().Select(t => (int)Num(t)).ToArray();
			int price = (int)Client("RaritySellPrice"), gold = 0;
			JsonObject bag = new JsonObject();
			switch (f["item_type"])
			{
			case "CREATURE":
				List<JsonArray> creatures = tags.Select(t => Row(u, "Creatures", t)).ToList();
				if (tags.Length == 0 || creatures.Any(c => c == null || Prevented(c))) return Refused(-2);
				foreach (JsonArray c in creatures.Distinct())
				{
					gold += price * Rarity(c);
					RemoveCreature(u, c, bag);
				}
				break;
			case "EQUIP":
				List<JsonArray> equips = tags.Select(t => Row(u, "Equips", t)).ToList();
				if (tags.Length == 0 || equips.Any(e => e == null || Num(e[7]) != 0)) return Refused(-2);
				foreach (JsonArray e in equips.Distinct())
				{
					gold += price * EquipRarity(e);
					RemoveRow(u, "Equips", e, bag);
				}
				break;
			default:
				int count = int.Parse(f["item_count"] ?? "1");
				JsonArray m = tags.Length == 1 ? Rows(u, "Materials").Select(r => r.AsArray()).FirstOrDefault(r => Num(r[1]) == tags[0]) : null;
				if (m == null || count < 1 || Num(m[2]) < count) return Refused(5);
				JsonArray item = Info("info_item", tags[0]), prices = JsonNode.Parse(ClientValue("MaterialSellPriceDatas")).AsArray();
				int rarity = (int)Num(item[4]);
				gold = ((string)item[3] != "MATERIAL" ? price * rarity : rarity <= prices.Count ? (int)Num(prices[rarity - 1]) : 0) * count;
				TakeMaterial(u, m, count, bag);
				break;
			}
			AddRes(u, "Gold", gold);
			return Changed(u, bag);
		}

		#region reviews
		// Each player's grade and comment on a creature are kept in their own account, under Grades by creature number.
		IEnumerable<(JsonObject user, JsonObject grade)> GradesOf(int creature)
		{
			foreach (JsonObject user in users.Values)
				if (user["Grades"] is JsonObject all && all[creature.ToString()] is JsonObject grade) yield return (user, grade);
		}

		static string Average(IEnumerable<double> grades)
		{
			double[] all = grades.ToArray();
			return all.Length == 0 ? "0" : Math.Round(all.Average(), 1).ToString(CultureInfo.InvariantCulture);
		}

		// The average grades and a page of comments (the most liked first) from the count already loaded on.
		JsonObject Grades(JsonObject u, int creature, int skip)
		{
			double month = DateTimeOffset.UtcNow.AddMonths(-1).ToUnixTimeSeconds();
			var graded = GradesOf(creature).Where(g => g.grade["grade"] != null).ToList();
			JsonObject result = new JsonObject
			{
				["user_creature_grade"] = new JsonObject
				{
					["creature_grade"] = Average(graded.Select(g => Num(g.grade["grade"]))),
					["creature_grade_last_month"] = Average(graded.Where(g => Num(g.grade["time"]) >= month).Select(g => Num(g.grade["grade"]))),
				},
			};
			var comments = GradesOf(creature).Where(g => g.grade["comment"] != null).OrderByDescending(g => g.grade["up"].AsArray().Count).ThenByDescending(g => Num(g.grade["time"])).ToList();
			Func<IEnumerable<(JsonObject user, JsonObject grade)>, JsonArray> page = list => new JsonArray(list.Skip(skip).Take(10).Select(g => (JsonNode)new JsonObject
			{
				["comment_no"] = g.grade["comment_no"].ToString(),
				["creature_no"] = creature.ToString(),
				["up"] = g.grade["up"].AsArray().Count.ToString(),
				["down"] = g.grade["down"].AsArray().Count.ToString(),
				["user_nick"] = (string)g.user["Nick"],
				["comment"] = (string)g.grade["comment"],
				["reg_date"] = DateTimeOffset.FromUnixTimeSeconds((long)Num(g.grade["time"])).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
				["user_up"] = g.grade["up"].AsArray().Any(n => Num(n) == Num(u["No"])) ? 1 : g.grade["down"].AsArray().Any(n => Num(n) == Num(u["No"])) ? -1 : 0,
			}).ToArray());
			JsonArray total = page(comments);
			if (total.Count > 0)
				result["user_creature_grade_comment"] = new JsonObject { ["total_month"] = new JsonObject { ["up"] = total }, ["one_month"] = new JsonObject { ["up"] = page(comments.Where(g => Num(g.grade["time"]) >= month)) } };
			return result;
		}

		// A grade (1-5) or a comment of ten letters or more on a creature, or a like (1) or dislike (-1) of another's comment.
		JsonObject GradeUpdate(NameValueCollection f, JsonObject u)
		{
			if (f["comment_no"] != null)
			{
				var target = users.Values.SelectMany(user => user["Grades"] is JsonObject all ? all.Select(p => p.Value.AsObject()) : Enumerable.Empty<JsonObject>()).FirstOrDefault(g => g["comment_no"] != null && g["comment_no"].ToString() == f["comment_no"]);
				string vote = f["up"] == "1" ? "up" : f["up"] == "-1" ? "down" : null;
				if (target == null || vote == null || target["up"].AsArray().Concat(target["down"].AsArray()).Any(n => Num(n) == Num(u["No"]))) return Refused(-2);
				target[vote].AsArray().Add((int)Num(u["No"]));
				return new JsonObject();
			}
			int creature = int.Parse(f["creature_no"]);
			if (Info("info_creature", creature) == null) return Refused(-2);
			if (u["Grades"] == null) u["Grades"] = new JsonObject();
			JsonObject grade = u["Grades"][creature.ToString()] as JsonObject;
			if (grade == null) u["Grades"][creature.ToString()] = grade = new JsonObject { ["up"] = new JsonArray(), ["down"] = new JsonArray() };
			if (f["comment"] != null)
			{
				string comment = f["comment"].Trim();
				if (comment.Length < 10) return Refused(-2);
				grade["comment"] = comment;
				grade["comment_no"] = (int)Num(u["No"]) * 100000 + creature;
			}
			else
			{
				int value = int.Parse(f["grade"]);
				if (value < 1 || value > 5) return Refused(-2);
				grade["grade"] = value;
			}
			grade["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			return Grades(u, creature, 0);
		}
		#endregion
	}
}
