// The game server stand-in's game_equip/ calls (making, upgrading, rerolling options) and the equipping of
// game_creature/creature_equip and creature_equip_clear.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		void EquipCalls()
		{
			calls["game_equip/equip_make"] = EquipMake;
			calls["game_equip/equip_upgrade"] = EquipUpgrade;
			calls["game_equip/equip_option_reset"] = OptionReset;
			calls["game_equip/equip_option_reset_confirm"] = OptionResetConfirm;
			calls["game_creature/creature_equip"] = Equipped;
			calls["game_creature/creature_equip_clear"] = EquipClear;
		}

		// An equipment row's kind: its item row (type, rarity) and its info_equip row (slot, detail type, group, option count,
		// main options, options), which the item's param names.
		JsonArray EquipInfo(JsonArray e) { return Info("info_equip", (int)Num(Info("info_item", (int)Num(e[2]))[5])); }

		int EquipRarity(JsonArray e) { return (int)Num(Info("info_item", (int)Num(e[2]))[4]); }

		// Options as the client reads them, [option index, value index], drawn from the kind's lists; the draw is the same for
		// the same piece and reroll, so a session plays the same again.
		static JsonArray DrawOptions(JsonArray list, int count, Random random)
		{
			JsonArray options = new JsonArray();
			foreach (int i in Enumerable.Range(0, list.Count).OrderBy(i => random.Next()).Take(count))
				options.Add(new JsonArray(i, random.Next(list[i][2].AsArray().Count)));
			return options;
		}

		// Makes a piece by its recipe (info_combine: [no, "[[material, amount], ...]", item no, gold]).
		JsonObject EquipMake(NameValueCollection f, JsonObject u)
		{
			JsonArray combine = Info("info_combine", int.Parse(f["combine_no"]));
			if (combine == null) return Refused(-2);
			JsonArray needs = JsonNode.Parse((string)combine[1]).AsArray();
			List<JsonArray> held = needs.Select(n => Rows(u, "Materials").Select(r => r.AsArray()).FirstOrDefault(r => Num(r[1]) == Num(n[0]))).ToList();
			if (held.Where((m, i) => m == null || Num(m[2]) < Num(needs[i][1])).Any()) return Refused(5);
			if (Res(u, "Gold") < Num(combine[3])) return Refused(1);
			if (Rows(u, "Equips").Count >= Num(u["Bag"]["EquipMax"])) return Refused(6);
			AddRes(u, "Gold", -(int)Num(combine[3]));
			JsonObject bag = new JsonObject();
			for (int i = 0; i < needs.Count; i++) TakeMaterial(u, held[i], (int)Num(needs[i][1]), bag);
			int tag = NewTag(u, "Equips");
			JsonArray e = new JsonArray(true, tag, (int)Num(combine[2]), new JsonArray(), new JsonArray(), 0, 0, 0, 0, 0, new JsonArray());
			JsonArray info = EquipInfo(e);
			Random random = new Random(tag);
			e[3] = DrawOptions(JsonNode.Parse((string)info[5]).AsArray(), 1, random);
			e[4] = DrawOptions(JsonNode.Parse((string)info[6]).AsArray(), (int)Num(info[4]), random);
			Rows(u, "Equips").Add(e);
			Put(bag, "Equips", e);
			bag["Drop"] = new JsonArray(new JsonArray("EQUIP", tag, 1));
			return Changed(u, bag);
		}

		// The exp value that Equip.EquipUpgradeExpValue gives a piece: twice V1·r³ + V2·r, r by its rarity and group.
		int EquipExpValue(JsonArray e)
		{
			int r = 2 * (EquipRarity(e) - 1) + 1 + (int)Num(EquipInfo(e)[3]) % 2;
			return (int)Math.Round(Client("EquipUpgradeValue1") * Math.Pow(r, 3) + Client("EquipUpgradeValue2") * r) * 2;
		}

		int EquipNeedExp(int value, int upgrade) { return (int)Math.Round(value * ((float)Client("EquipUpgradeExpBase") + upgrade * (float)Client("EquipUpgradeExpPer"))); }

		// Unequipped pieces fed to another raise its upgrade level by their exp, for gold and garnets by their rarity.
		JsonObject EquipUpgrade(NameValueCollection f, JsonObject u)
		{
			JsonArray e = Row(u, "Equips", int.Parse(f["equip_tag"]));
			List<JsonArray> materials = (f["material_tags"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(t => Row(u, "Equips", int.Parse(t))).ToList();
			int max = (int)Client("EquipMaxUpgrade");
			if (e == null || materials.Count == 0 || materials.Any(m => m == null || m == e || Num(m[7]) != 0) || materials.Distinct().Count() < materials.Count) return Refused(-2);
			if (EquipInfo(e)[1].ToString() == "ACC" || Num(e[5]) >= max) return Refused(-2);
			int gold = materials.Sum(m => (int)Client("EquipUpgradePriceC") * EquipRarity(m) - (int)Client("EquipUpgradePriceA") * EquipRarity(m) * EquipRarity(m) + (int)Client("EquipUpgradePriceB"));
			int garnet = (int)Math.Floor(gold * (float)Client("EquipUpgradeGarnetPrice"));
			if (Res(u, "Gold") < gold) return Refused(1);
			if (Res(u, "Garnet") < garnet) return Refused(3);
			int value = EquipExpValue(e), upgrade = (int)Num(e[5]);
			int exp = (int)Num(e[6]) + materials.Sum(m => EquipExpValue(m) / (int)Client("EquipUpgradeMaxCount"));
			for (int need = EquipNeedExp(value, upgrade); upgrade < max && need < exp; need = EquipNeedExp(value, upgrade))
			{
				upgrade++;
				exp -= need;
			}
			AddRes(u, "Gold", -gold);
			AddRes(u, "Garnet", -garnet);
			e[5] = upgrade;
			e[6] = exp;
			JsonObject bag = new JsonObject();
			foreach (JsonArray m in materials) RemoveRow(u, "Equips", m, bag);
			Put(bag, "Equips", e);
			return Changed(u, bag);
		}

		// Rerolls a piece's options into its rerolled list for gems (A·r² + B·r·resets), up to EquipMaxResetCount times.
		JsonObject OptionReset(NameValueCollection f, JsonObject u)
		{
			JsonArray e = Row(u, "Equips", int.Parse(f["equip_tag"]));
			if (e == null) return Refused(-2);
			int rarity = EquipRarity(e), resets = (int)Num(e[8]);
			if (resets >= Client("EquipMaxResetCount")) return Refused(-2);
			int cash = (int)Client("EquipResetPriceA") * rarity * rarity + (int)Client("EquipResetPriceB") * rarity * resets;
			if (Res(u, "Cash") < cash) return Refused(2);
			AddRes(u, "Cash", -cash);
			JsonArray info = EquipInfo(e);
			e[8] = resets + 1;
			e[10] = DrawOptions(JsonNode.Parse((string)info[6]).AsArray(), (int)Num(info[4]), new Random((int)Num(e[1]) * 31 + resets + 1));
			JsonObject bag = new JsonObject();
			Put(bag, "Equips", e);
			return Changed(u, bag);
		}

		// The rerolled options replace the piece's (reset_flag 1) or are dropped (0).
		JsonObject OptionResetConfirm(NameValueCollection f, JsonObject u)
		{
			JsonArray e = Row(u, "Equips", int.Parse(f["equip_tag"]));
			if (e == null || e[10].AsArray().Count == 0) return Refused(-2);
			if (f["reset_flag"] == "1") e[4] = e[10].DeepClone();
			e[10] = new JsonArray();
			JsonObject bag = new JsonObject();
			Put(bag, "Equips", e);
			return Changed(u, bag);
		}

		// A creature puts a piece on (of a kind its type can use); what it wore in that slot comes off.
		JsonObject Equipped(NameValueCollection f, JsonObject u)
		{
			JsonArray e = Row(u, "Equips", int.Parse(f["equip_tag"])), c = Row(u, "Creatures", int.Parse(f["creature_tag"]));
			int pos = int.Parse(f["equipped_pos"]);
			if (e == null || c == null || pos < 1 || pos > 2 || Num(e[7]) == Num(c[1])) return Refused(-2);
			JsonArray info = EquipInfo(e);
			string slot = info[1].ToString(), detail = info[2].ToString();
			int type = (int)Num(Info("info_creature", (int)Num(c[2]))[1]);
			bool fits = detail.StartsWith("ACC") || (type == 0 ? new[] { "SWORD", "LANCE", "PLATE" } : type == 1 || type == 2 ? new[] { "HAMMER", "BOW", "LEATHER" } : new[] { "STAFF", "LOB" }).Contains(detail);
			if (!fits) return Refused(-2);
			if (pos == 2 && Num(c[9][LimitSlot(slot)]) == 0) return Refused(-2);
			JsonObject bag = new JsonObject();
			foreach (JsonArray worn in Rows(u, "Equips").Select(r => r.AsArray()).Where(r => Num(r[7]) == Num(c[1]) && Num(r[9]) == pos && EquipInfo(r)[1].ToString() == slot).ToList()) TakeOff(worn, bag);
			e[7] = (int)Num(c[1]);
			e[9] = pos;
			Put(bag, "Equips", e);
			return Changed(u, bag);
		}

		// A piece comes off its creature for gold (the piece's EquipClearPrice: rarity² · 10 / EquipClearCashValue).
		JsonObject EquipClear(NameValueCollection f, JsonObject u)
		{
			JsonArray e = Row(u, "Equips", int.Parse(f["equip_tag"]));
			if (e == null || Num(e[7]) == 0) return Refused(-2);
			int gold = (int)Math.Round(Math.Pow(EquipRarity(e), 2) * 10 / (float)Client("EquipClearCashValue"));
			if (Res(u, "Gold") < gold) return Refused(1);
			AddRes(u, "Gold", -gold);
			JsonObject bag = new JsonObject();
			TakeOff(e, bag);
			return Changed(u, bag);
		}
	}
}
