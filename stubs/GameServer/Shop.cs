// The game server stand-in's game_shop/ and game_banner/ calls: the summons and the shops, on the account's resources and bag.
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
		// Summon results come from the data set's rates, drawn at random as the real server draws them.
		readonly Random random = new Random();

		void ShopCalls()
		{
			calls["game_shop/summon_list"] = (f, u) => new JsonObject { ["summon"] = SummonList(u), ["User"] = Pick(u, "PullData", "SummonStartBenefit") };
			calls["game_shop/item_summon_shop_new"] = SummonCall;
			// The client reports the power of a creature that it has worked out anew (a summoned one, first of all); the account knows the creature.
			calls["game_creature/creature_update_power"] = (f, u) => u["Bag"]["Creatures"].AsArray().Any(c => c[1].ToString() == f["creature_tag"]) ? new JsonObject() : new JsonObject { ["error"] = "not_found_creature" };
		}

		static string Date(DateTime date) { return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

		static bool Running(JsonNode row)
		{
			DateTime now = DateTime.Now;
			return DateTime.Parse((string)row["start_date"], CultureInfo.InvariantCulture) <= now && now <= DateTime.Parse((string)row["end_date"], CultureInfo.InvariantCulture);
		}

		// The summons as Popup_Summon lists them: the data set's kinds (without the server's own fields), the rate events and the lucky gift.
		JsonObject SummonList(JsonObject u)
		{
			// The start benefit runs for a week from the player's first look at the summons.
			if (u["SummonStartBenefit"] == null) u["SummonStartBenefit"] = new JsonArray(Date(DateTime.Now.AddDays(7)), 1);
			JsonObject shop = data["summon"].AsObject();
			JsonArray list = new JsonArray();
			foreach (JsonNode kind in shop["kinds"].AsArray())
			{
				JsonObject row = Pick(kind.AsObject(), "s_n", "s_type", "s_price_type", "s_price", "s_char", "priority", "f_time", "fixed_rarity", "benefit_rarity", "min_rarity", "max_rarity", "is_tuto", "l_url", "l_type", "daily_limit");
				// The banner images are missing art: their address is the server's, which has none to give.
				row["b_url"] = Url + "/banner/" + (string)kind["b_url"];
				list.Add(row);
			}
			return new JsonObject { ["summon_banner_date"] = infoTime, ["summon_list"] = list, ["rate_event"] = shop["rate_event"].DeepClone(), ["lucky"] = shop["lucky"].DeepClone() };
		}

		JsonObject SummonCall(NameValueCollection f, JsonObject u)
		{
			JsonNode kind = data["summon"]["kinds"].AsArray().FirstOrDefault(k => (int)k["s_n"] == int.Parse(f["summon_no"]));
			int count = int.Parse(f["item_count"]);
			if (kind == null || count != 1 && count != 11) return new JsonObject { ["error"] = "not_found_summon" };
			JsonArray pull = u["PullData"].AsArray(), freeTimes = pull[1].AsArray();
			JsonNode freeTime = freeTimes.FirstOrDefault(t => (int)t[0] == (int)kind["s_n"]);
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			bool free = f["is_free"] == "1";
			if (free && ((int)kind["f_time"] <= 0 || count != 1 || freeTime != null && (double)freeTime[1] > now)) return new JsonObject { ["error"] = "not_free" };

			JsonArray creatures = u["Bag"]["Creatures"].AsArray();
			if (creatures.Count + count > (int)u["Bag"]["CreatureMax"]) return new JsonObject { ["rs"] = 7 };
			// Eleven are paid as ten.
			int price = free ? 0 : (int)kind["s_price"] * (count == 11 ? 10 : count);
			int refused = Affordable(u, (string)kind["s_price_type"], price);
			if (refused != 0) return new JsonObject { ["rs"] = refused };

			Spend(u, (string)kind["s_price_type"], price);
			if (free)
			{
				if (freeTime == null) freeTimes.Add(freeTime = new JsonArray((int)kind["s_n"], 0));
				freeTime[1] = now + (int)kind["f_time"];
			}
			JsonArray newRows = new JsonArray(), drop = new JsonArray();
			foreach (int no in Draw(u, kind, count)) drop.Add(new JsonArray("CREATURE", AddCreature(u, no, newRows), 1));
			// The lucky gift: each creature summoned fills the gauge, and a full gauge gives the gift, a summon ticket that brings its
			// creature to the bag at once (the result shows what was summoned).
			JsonNode lucky = data["summon"]["lucky"];
			if (lucky != null && Running(lucky))
			{
				int gauge = (int)pull[0] + count;
				if (gauge >= (int)lucky["need_cnt"])
				{
					gauge = 0;
					AddCreature(u, TicketCreature((int)lucky["reward"][1]), newRows);
					drop.Add(lucky["reward"].DeepClone());
				}
				pull[0] = gauge;
			}
			JsonObject user = Pick(u, "Resource", "PullData", "Book", "SummonStartBenefit");
			user["Bag"] = new JsonObject { ["Creatures"] = newRows, ["Drop"] = drop };
			return new JsonObject { ["User"] = user };
		}

		// Puts a new creature in the bag (and the book) and in the rows of the answer; returns its tag.
		int AddCreature(JsonObject u, int no, JsonArray rows)
		{
			JsonArray creatures = u["Bag"]["Creatures"].AsArray(), book = u["Book"]["book"].AsArray();
			int tag = creatures.Select(c => (int)c[1]).DefaultIfEmpty(0).Max() + 1;
			JsonArray row = NewCreature(tag, no);
			creatures.Add(row);
			rows.Add(row.DeepClone());
			if (!book.Any(b => (int)b == no)) book.Add(no);
			return tag;
		}

		// The creature that a creature summon ticket names.
		int TicketCreature(int itemNo)
		{
			int param = (int)data["info"]["info_item"].AsArray().First(i => (int)i[0] == itemNo)[5];
			return (int)data["info"]["info_creature_summon"].AsArray().First(s => (int)s[0] == param)[1];
		}

		int Rarity(int creatureNo)
		{
			return (int)data["info"]["info_creature"].AsArray().First(c => (int)c[0] == creatureNo)[2];
		}

		// The creatures of one summon: each rarity drawn by the kind's rates (its event rates while a rate event runs), then a creature of
		// that rarity from the book's creatures. Eleven at once hold at least one of the fixed rarity, and the start benefit makes the first
		// summon of a kind that has one give at least its rarity.
		List<int> Draw(JsonObject u, JsonNode kind, int count)
		{
			List<int> result = new List<int>();
			bool rateEvent = data["summon"]["rate_event"].AsArray().Any(e => (int)e["item_no"] == (int)kind["s_n"] && Running(e));
			JsonObject rates = kind[rateEvent ? "event_rates" : "rates"].AsObject();
			int floor = 0;
			JsonArray benefit = u["SummonStartBenefit"] as JsonArray;
			if ((int?)kind["benefit_rarity"] > 0 && benefit != null && (int)benefit[1] == 1 && DateTime.Parse((string)benefit[0], CultureInfo.InvariantCulture) >= DateTime.Now)
			{
				floor = (int)kind["benefit_rarity"];
				benefit[1] = 0;
			}
			for (int i = 0; i < count; i++)
			{
				if (i == count - 1 && count == 11 && (int?)kind["fixed_rarity"] > 0 && result.All(no => Rarity(no) < (int)kind["fixed_rarity"])) floor = (int)kind["fixed_rarity"];
				List<KeyValuePair<string, JsonNode>> allowed = rates.Where(r => int.Parse(r.Key) >= floor).ToList();
				int roll = random.Next(allowed.Sum(r => (int)r.Value)), rarity = 0;
				foreach (KeyValuePair<string, JsonNode> r in allowed)
				{
					rarity = int.Parse(r.Key);
					if ((roll -= (int)r.Value) < 0) break;
				}
				List<int> pool = data["info"]["info_creature"].AsArray().Where(c => (int)c[3] == 1 && (int)c[2] == rarity).Select(c => (int)c[0]).ToList();
				result.Add(pool[random.Next(pool.Count)]);
				floor = 0;
			}
			return result;
		}

		// A creature row as the bag holds it: tag, number, rarity, level 1, no team, skills at level 1, nothing worn.
		JsonArray NewCreature(int tag, int no)
		{
			return JsonNode.Parse("[true, " + tag + ", " + no + ", " + Rarity(no) + ", 1, 0, [0, 0, 0], 0, [1, 1], {\"weapon1\": 0, \"armor1\": 0, \"acc1\": 0}, {\"t_no\": 0, \"t_tag\": 0, \"t_pos\": 0}, 0]").AsArray();
		}

		// The resources that a price type takes from, in the order they are spent (free gems before bought ones).
		static readonly Dictionary<string, string[]> Wallets = new Dictionary<string, string[]>
		{
			{ "GOLD", new[] { "Gold" } }, { "CASH", new[] { "Cash", "ChargeCash" } }, { "STAMINA", new[] { "Stamina" } }, { "GARNET", new[] { "Garnet" } },
			{ "RECYCLE", new[] { "Recycle" } }, { "TICKET", new[] { "CreatureExpTicket" } }, { "FREE", new string[0] },
		};
		// The code that NetworkManager turns into the game's message for each price type it knows.
		static readonly Dictionary<string, int> Shortage = new Dictionary<string, int> { { "GOLD", 1 }, { "CASH", 2 }, { "STAMINA", 4 } };

		// 0 when the account can pay the price, else the code of the refusal.
		static int Affordable(JsonObject u, string type, int price)
		{
			if (!Wallets.ContainsKey(type)) return -2;
			int held = Wallets[type].Sum(w => (int?)u["Resource"][w] ?? 0);
			return held >= price ? 0 : Shortage.ContainsKey(type) ? Shortage[type] : 5;
		}

		static void Spend(JsonObject u, string type, int price)
		{
			foreach (string wallet in Wallets[type])
			{
				int held = (int?)u["Resource"][wallet] ?? 0, taken = Math.Min(held, price);
				u["Resource"][wallet] = held - taken;
				price -= taken;
			}
		}
	}
}
