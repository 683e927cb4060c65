// The game server stand-in's game_shop/ calls: the summons and the shops, on the account's resources and bag.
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
			calls["game_shop/shop_enter"] = ShopEnter;
			calls["game_shop/item_buy_shop"] = BuyShopItem;
			calls["game_shop/special_shop_enter"] = (f, u) => new JsonObject { ["special_package"] = Packages(), ["User"] = Pick(u, "BannerPackage", "UserPremiumLevelPackage") };
			calls["game_shop/special_level_package_receive"] = ReceiveLevelPackage;
			calls["game_shop/shop_costume_enter"] = (f, u) => new JsonObject { ["info_banner_costume"] = Banners(data["costume_banner"].AsArray()), ["User"] = Pick(u, "CreatureCostume") };
			calls["game_shop/shop_buy_costume"] = BuyCostume;
			calls["game_shop/item_buy_recycle"] = BuyRecycle;
			calls["game_shop/item_recycle_shop"] = RecycleCreatures;
			calls["game_shop/evolution_stone_exchange"] = ExchangeStones;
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
				JsonObject row = Pick(kind.AsObject(), "s_n", "s_type", "s_price_type", "s_price", "s_char", "priority", "f_time", "fixed_rarity", "benefit_rarity", "min_rarity", "max_rarity", "is_tuto", "b_url", "l_url", "l_type", "daily_limit");
				list.Add(row);
			}
			return new JsonObject { ["summon_banner_date"] = infoTime, ["summon_list"] = Banners(list), ["rate_event"] = shop["rate_event"].DeepClone(), ["lucky"] = shop["lucky"].DeepClone() };
		}

		// Banner rows with the address of their image: the images are missing art, and the server has none to give.
		JsonArray Banners(JsonArray rows)
		{
			JsonArray result = new JsonArray();
			foreach (JsonNode row in rows)
			{
				JsonNode banner = row.DeepClone();
				banner["b_url"] = Url + "/banner/" + (string)row["b_url"];
				result.Add(banner);
			}
			return result;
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

			// The lucky gift: each creature summoned fills the gauge, and a full gauge gives the gift, a summon ticket that brings its
			// creature to the bag at once (the result shows what was summoned). A tutorial's summon is its gift, once: it fills no gauge,
			// counts towards no quest, and the account holds its tutorial done.
			string tutorial = (string)kind["tutorial_no"];
			if (tutorial != null && u["Tutorial"] is JsonArray done && done.Any(t => (string)t == tutorial)) return new JsonObject { ["error"] = "not_found_summon" };
			JsonNode lucky = tutorial != null ? null : data["summon"]["lucky"];
			bool luckyRunning = lucky != null && Running(lucky);
			bool gift = luckyRunning && (int)pull[0] + count >= (int)lucky["need_cnt"];
			if (u["Bag"]["Creatures"].AsArray().Count + count + (gift ? 1 : 0) > (int)u["Bag"]["CreatureMax"]) return Refused(7);
			// Eleven are paid as ten.
			int price = free ? 0 : (int)kind["s_price"] * (count == 11 ? 10 : count);
			int refused = Affordable(u, (string)kind["s_price_type"], price);
			if (refused != 0) return Refused(refused);

			Spend(u, (string)kind["s_price_type"], price);
			if (free)
			{
				if (freeTime == null) freeTimes.Add(freeTime = new JsonArray((int)kind["s_n"], 0));
				freeTime[1] = now + (int)kind["f_time"];
			}
			JsonArray newRows = new JsonArray(), drop = new JsonArray();
			foreach (int no in Draw(u, kind, count)) drop.Add(new JsonArray("CREATURE", AddCreature(u, no, newRows), 1));
			if (luckyRunning) pull[0] = gift ? 0 : (int)pull[0] + count;
			if (gift)
			{
				AddCreature(u, TicketCreature((int)lucky["reward"][1]), newRows);
				drop.Add(lucky["reward"].DeepClone());
			}
			JsonObject user = Pick(u, "Resource", "PullData", "Book", "SummonStartBenefit");
			user["Bag"] = new JsonObject { ["Creatures"] = newRows, ["Drop"] = drop };
			if (tutorial != null)
			{
				(u["Tutorial"] ??= new JsonArray()).AsArray().Add(tutorial);
				user["Tutorial"] = new JsonArray(tutorial);
			}
			else Progress(u, user, "SUMMON", count);
			return new JsonObject { ["User"] = user };
		}

		// Puts a new creature in the bag (and the book) and in the rows of the answer; returns its tag.
		int AddCreature(JsonObject u, int no, JsonArray rows)
		{
			JsonArray creatures = u["Bag"]["Creatures"].AsArray(), book = u["Book"]["book"].AsArray();
			int tag = NewTag(u, "Creatures");
			JsonArray row = NewCreature(tag, no);
			creatures.Add(row);
			rows.Add(row.DeepClone());
			if (!book.Any(b => (int)b == no)) book.Add(no);
			return tag;
		}

		// The creature that a creature summon ticket names.
		int TicketCreature(int itemNo)
		{
			return (int)Info("info_creature_summon", (int)Info("info_item", itemNo)[5])[1];
		}

		int Rarity(int creatureNo)
		{
			return (int)Info("info_creature", creatureNo)[2];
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

		JsonObject ShopEnter(NameValueCollection f, JsonObject u)
		{
			JsonObject result = new JsonObject { ["User"] = Pick(u, "UserCurrencyShop") };
			result["shop_currency_event"] = new JsonObject { ["event_data"] = new JsonArray(data["currency_event"].AsArray().Where(Running).Select(e => (JsonNode)Pick(e.AsObject(), "item_no", "bonus")).ToArray()) };
			// The packages that the shop offers in its banner come once a log-in, as the client adds them to the ones it holds.
			if ((string)u["BannerToken"] != (string)u["Token"])
			{
				u["BannerToken"] = (string)u["Token"];
				result["banner_package"] = Packages();
			}
			return result;
		}

		// A purchase in the item shop: the price of its item (a bonus added while its event runs), as often as the item's limit allows.
		JsonObject BuyShopItem(NameValueCollection f, JsonObject u)
		{
			int itemNo = int.Parse(f["item_no"]), count = int.Parse(f["item_count"]);
			JsonNode item = Info("info_item", itemNo), shop = Info("info_currency_shop", itemNo);
			JsonArray price = JsonNode.Parse((string)item[6])["default"].AsArray();
			if (shop == null || count < 1 || (string)price[0] == "MONEY") return new JsonObject { ["error"] = "NOT_ENABLE_BUY_ITEM" };
			JsonNode bought = u["UserCurrencyShop"].AsArray().FirstOrDefault(b => (int)b["item_no"] == itemNo);
			if ((int)shop[1] >= 0 && ((int?)(bought?["buy_count"]) ?? 0) + count > (int)shop[1]) return new JsonObject { ["error"] = "NOT_ENABLE_BUY_ITEM" };
			JsonNode bonus = data["currency_event"].AsArray().FirstOrDefault(e => (int)e["item_no"] == itemNo && Running(e));
			if (f["event_type"] == "EVENT" && bonus == null) return new JsonObject { ["error"] = "INVALID_BONUS_EVENT" };
			int refused = Affordable(u, (string)price[0], (int)price[1] * count);
			if (refused != 0) return Refused(refused);

			Spend(u, (string)price[0], (int)price[1] * count);
			AddRes(u, ResourceOf((string)item[3]), ((int)item[5] + (f["event_type"] == "EVENT" ? (int)bonus["bonus"] : 0)) * count);
			if ((int)shop[1] >= 0)
			{
				if (bought == null) u["UserCurrencyShop"].AsArray().Add(bought = new JsonObject { ["item_no"] = itemNo, ["buy_count"] = 0 });
				bought["buy_count"] = (int)bought["buy_count"] + count;
			}
			return new JsonObject { ["User"] = Pick(u, "Resource", "UserCurrencyShop") };
		}

		// The resource that a shop item of each type fills; the evolution stones are named after their element and grade.
		static readonly Dictionary<string, string> ShopResources = new Dictionary<string, string>
		{
			{ "SHOP_GOLD", "Gold" }, { "SHOP_CASH", "ChargeCash" }, { "SHOP_STAMINA", "Stamina" }, { "SHOP_GARNET", "Garnet" },
			{ "SHOP_EVENT_STAMINA", "EventStamina" }, { "SHOP_CREATURE_EXP", "CreatureExpTicket" },
		};

		static string ResourceOf(string itemType)
		{
			if (ShopResources.ContainsKey(itemType)) return ShopResources[itemType];
			if (!itemType.StartsWith("SHOP_EVO_STONE_")) return null;
			string stone = itemType.Substring("SHOP_EVO_STONE_".Length);
			return "EvolutionStone" + stone[0] + stone.Substring(1, stone.Length - 2).ToLowerInvariant() + "_" + stone[stone.Length - 1];
		}

		// Gives a reward of the data set (["ITEM", number, count] or ["CREATURE", number, count]) to the account: a resource item to its
		// resource, another item to the bag's materials, a creature to the bag. The answer's bag gets the rows that changed.
		void Give(JsonObject u, JsonArray reward, JsonObject bag)
		{
			int no = (int)reward[1], count = (int)reward[2];
			if ((string)reward[0] == "CREATURE")
			{
				if (bag["Creatures"] == null) bag["Creatures"] = new JsonArray();
				for (int i = 0; i < count; i++) AddCreature(u, no, bag["Creatures"].AsArray());
				return;
			}
			JsonArray item = Info("info_item", no);
			string resource = ResourceOf((string)item[3]);
			if (resource != null)
			{
				AddRes(u, resource, (int)item[5] * count);
				return;
			}
			JsonArray materials = u["Bag"]["Materials"].AsArray();
			JsonNode row = materials.FirstOrDefault(m => (int)m[1] == no);
			if (row == null) materials.Add(row = new JsonArray(true, no, 0));
			row[2] = (int)row[2] + count;
			if (bag["Materials"] == null) bag["Materials"] = new JsonArray();
			bag["Materials"].AsArray().Add(row.DeepClone());
		}

		// The special shop's packages as the client reads them (without what they hold, which only the server knows).
		JsonArray Packages()
		{
			return Banners(new JsonArray(data["packages"].AsArray().Select(p => (JsonNode)Pick(p.AsObject(), "b_no", "b_url", "l_url", "l_type", "view_type", "depth", "is_daily", "pay_key", "buy_count", "title", "end_date", "is_monthly", "level_package")).ToArray()));
		}

		JsonNode Package(int no) { return data["packages"].AsArray().FirstOrDefault(p => (int)p["b_no"] == no); }

		// The key of a package's purchases on the account's BannerPackage: its banner number and its index.
		static string BannerKey(string no, int index) { return no + "-" + index; }

		// A level package gives the item of a level that the player has reached, once, to those who bought the package.
		JsonObject ReceiveLevelPackage(NameValueCollection f, JsonObject u)
		{
			JsonNode package = Package(int.Parse(f["banner_no"]));
			JsonNode reward = package?["level_package"]?[f["level"]];
			JsonArray received = u["UserPremiumLevelPackage"].AsArray();
			JsonNode record = received.FirstOrDefault(r => (int)r["banner_no"] == int.Parse(f["banner_no"]));
			if (reward == null || ((int?)u["BannerPackage"][BannerKey(f["banner_no"], 0)] ?? 0) == 0 || (int)u["Level"]["Level"] < int.Parse(f["level"])
				|| record != null && record["record_data"].AsArray().Any(l => (int)l == int.Parse(f["level"])))
				return new JsonObject { ["error"] = "not_enable_receive" };
			if (record == null) received.Add(record = new JsonObject { ["banner_no"] = int.Parse(f["banner_no"]), ["record_data"] = new JsonArray() });
			record["record_data"].AsArray().Add(int.Parse(f["level"]));
			JsonObject bag = new JsonObject { ["MailDrop"] = new JsonArray(reward.DeepClone()) };
			Give(u, reward.AsArray(), bag);
			JsonObject user = Pick(u, "Resource", "UserPremiumLevelPackage");
			user["Bag"] = bag;
			return new JsonObject { ["User"] = user };
		}

		// A skin costume of the data set that the account does not own yet, for its price (no discounts run).
		JsonObject BuyCostume(NameValueCollection f, JsonObject u)
		{
			int costumeNo = int.Parse(f["costume_no"]);
			JsonNode costume = Info("info_creature_costume", costumeNo);
			JsonArray owned = u["CreatureCostume"].AsArray();
			if (costume == null || (int)costume[4] != 2 || owned.Any(c => (int)c[0] == costumeNo) || f["is_discount"] == "1") return new JsonObject { ["error"] = "not_enable_buy" };
			int refused = Affordable(u, (string)costume[6], (int)costume[5]);
			if (refused != 0) return Refused(refused);
			Spend(u, (string)costume[6], (int)costume[5]);
			owned.Add(new JsonArray(costumeNo));
			return new JsonObject { ["User"] = Pick(u, "Resource", "CreatureCostume") };
		}

		// A purchase in the recycle shop: its item, as many as asked, for recycle points.
		JsonObject BuyRecycle(NameValueCollection f, JsonObject u)
		{
			JsonNode goods = Info("info_recycle_shop", int.Parse(f["recycle_no"]));
			int count = int.Parse(f["item_count"]);
			if (goods == null || (int)goods[1] != int.Parse(f["item_no"]) || count < 1) return new JsonObject { ["error"] = "not_found_item" };
			int refused = Affordable(u, (string)goods[2], (int)goods[3] * count);
			if (refused != 0) return Refused(refused);
			Spend(u, (string)goods[2], (int)goods[3] * count);
			JsonArray reward = new JsonArray("ITEM", (int)goods[1], count);
			JsonObject bag = new JsonObject { ["Drop"] = new JsonArray(reward.DeepClone()) };
			Give(u, reward, bag);
			JsonObject user = Pick(u, "Resource");
			user["Bag"] = bag;
			return new JsonObject { ["User"] = user };
		}

		// Creatures recycled for recycle points, priced by rarity as the client prices them; a creature in a team is kept.
		JsonObject RecycleCreatures(NameValueCollection f, JsonObject u)
		{
			JsonArray creatures = u["Bag"]["Creatures"].AsArray(), rows = new JsonArray();
			List<JsonNode> recycled = JsonNode.Parse(f["item_no"]).AsArray().Select(t => creatures.FirstOrDefault(c => (int)c[1] == (int)t)).ToList();
			if (recycled.Count == 0 || recycled.Any(c => c == null || c[6].AsArray().Any(p => (int)p != 0))) return new JsonObject { ["error"] = "not_enable_recycle" };
			int points = 0;
			foreach (JsonNode c in recycled)
			{
				double price = Client("CreatureRecycleSellWeight3");
				for (int rarity = 4; rarity <= (int)c[3]; rarity++) price = price * Client("CreatureRecycleSellWeight1") + Client("CreatureRecycleSellWeight2");
				points += (int)Math.Round(price, MidpointRounding.ToEven);
				creatures.Remove(c);
				rows.Add(new JsonArray(false, (int)c[1]));
			}
			u["Resource"]["Recycle"] = (int)u["Resource"]["Recycle"] + points;
			JsonObject user = Pick(u, "Resource");
			user["Bag"] = new JsonObject { ["Creatures"] = rows };
			return new JsonObject { ["User"] = user };
		}

		// Evolution stones of an element traded up a grade: every EvolutionStoneExchangeRate stones make one of the next, for gold.
		JsonObject ExchangeStones(NameValueCollection f, JsonObject u)
		{
			string element = f["resource_type"] == "EARTH" ? "Forest" : f["resource_type"] == "FIRE" ? "Fire" : f["resource_type"] == "WATER" ? "Water" : null;
			int rate = (int)Client("EvolutionStoneExchangeRate"), count1 = int.Parse(f["resource_count1"]), count2 = int.Parse(f["resource_count2"]);
			if (element == null || count1 < 0 || count2 < 0) return new JsonObject { ["error"] = "not_enable_exchange" };
			string[] stone = { "EvolutionStone" + element + "_1", "EvolutionStone" + element + "_2", "EvolutionStone" + element + "_3" };
			int made1 = count1 / rate, made2 = count2 / rate, gold = (int)(made1 * Client("EvoStoneExchangeCostWeight1") + made2 * Client("EvoStoneExchangeCostWeight2"));
			if (Res(u, stone[0]) < count1 || Res(u, stone[1]) < count2) return Refused(5);
			int refused = Affordable(u, "GOLD", gold);
			if (refused != 0) return Refused(refused);
			Spend(u, "GOLD", gold);
			u["Resource"][stone[0]] = (int)u["Resource"][stone[0]] - made1 * rate;
			AddRes(u, stone[1], made1 - made2 * rate);
			AddRes(u, stone[2], made2);
			return new JsonObject { ["User"] = Pick(u, "Resource") };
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
