// The game server stand-in's game_special_dungeon/ calls of the advent dungeon (its towers, the points, the boss that the towers
// call up, friends' bosses, the damage rank, the coin shop) and of the event dungeons (a level's battle, its points or stamps,
// the exchange of points for items).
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
		void AdventCalls()
		{
			calls["game_special_dungeon/advent_dungeon_battle"] = AdventBattle;
			calls["game_special_dungeon/advent_dungeon_battle_end"] = AdventBattleEnd;
			calls["game_special_dungeon/advent_dungeon_boss_get"] = AdventBossGet;
			calls["game_special_dungeon/advent_dungeon_boss_state"] = (f, u) => AdventAnswer(u, null, AdventBoss(int.Parse(f["boss_id"])));
			calls["game_special_dungeon/advent_dungeon_boss_battle_ready"] = (f, u) => AdventBossRefusal(u, AdventBoss(int.Parse(f["boss_id"]))) ?? new JsonObject();
			calls["game_special_dungeon/advent_dungeon_boss_battle"] = AdventBossBattle;
			calls["game_special_dungeon/advent_dungeon_boss_battle_end"] = AdventBossBattleEnd;
			calls["game_special_dungeon/advent_dungeon_boss_open"] = AdventBossOpen;
			calls["game_special_dungeon/advent_dungeon_boss_complete"] = AdventBossComplete;
			calls["game_special_dungeon/advent_dungeon_reset"] = AdventReset;
			calls["game_special_dungeon/advent_dungeon_friend_boss_list"] = (f, u) => new JsonObject { ["advent_dungeon"] = new JsonObject { ["friend_boss_list"] = new JsonArray(AdventFriendBosses(u).Select(b => (JsonNode)AdventBossInfo(u, b)).ToArray()) } };
			calls["game_special_dungeon/advent_dungeon_contribute_rank"] = AdventRank;
			calls["game_special_dungeon/advent_dungeon_coin_shop"] = AdventCoinShop;
			calls["game_special_dungeon/event_dungeon_battle"] = EventBattle;
			calls["game_special_dungeon/event_dungeon_battle_end"] = EventBattleEnd;
			calls["game_special_dungeon/event_dungeon_buy_item"] = EventBuyItem;
		}

		JsonNode AdventData { get { return data["advent_dungeon"]; } }

		// The account's part of the advent dungeon: its level, points, coins, the boss gauge, the towers cleared (by attribute), its own
		// boss and what it did to each boss that it fought ("Joined": boss id -> [damage, tries]).
		static JsonObject Advent(JsonObject u)
		{
			return (u["Advent"] ??= new JsonObject { ["Level"] = 1, ["MyPoint"] = 0, ["FriendPoint"] = 0, ["Coin"] = 0, ["Gauge"] = 0.0,
				["Clear"] = new JsonObject { ["1"] = new JsonArray(), ["2"] = new JsonArray(), ["3"] = new JsonArray() }, ["Joined"] = new JsonObject(), ["Done"] = new JsonArray() }).AsObject();
		}

		// The special dungeon list (game_special_dungeon/special_dungeon_enter, the day dungeon's part) answers with the event dungeons of
		// the data set's "special_dungeons" and leaves the player's own part to this: the advent dungeon as it stands for the player
		// and the records of its event dungeons.
		partial void SpecialDungeonEntries(NameValueCollection f, JsonObject u, JsonObject result)
		{
			result["advent_dungeon"] = AdventDungeon(u);
			if (u["UserEventDungeon"] != null) (result["User"] ??= new JsonObject())["UserEventDungeon"] = u["UserEventDungeon"].DeepClone();
		}

		// The advent dungeon as the client reads it (the special dungeon list's "advent_dungeon"): the dungeon, the account's points,
		// towers and boss, and how many of its friends' bosses wait for help.
		JsonObject AdventDungeon(JsonObject u)
		{
			JsonObject wrap = AdventAnswer(u, null, AdventBoss(u)), answer = wrap["advent_dungeon"].AsObject();
			wrap.Remove("advent_dungeon");
			answer["dungeon_info"] = AdventData["dungeon_info"].DeepClone();
			answer["friend_boss_count"] = AdventFriendBosses(u).Count(b => AdventBossState(b, AdventBossHp(b)) == "BATTLE");
			return answer;
		}

		// An answer's "advent_dungeon": the account's battle info, a boss's info (when there is one) and a reward.
		JsonObject AdventAnswer(JsonObject u, JsonObject reward, JsonObject boss)
		{
			JsonObject a = Advent(u), d = AdventData.AsObject();
			int level = (int)a["Level"];
			JsonObject info = new JsonObject
			{
				["dungeon_id"] = (int)d["dungeon_info"]["dungeon_id"],
				["cost_stamina"] = (int)d["cost_stamina"],
				["dungeon_level"] = level,
				["my_point"] = (int)a["MyPoint"],
				["friend_point"] = (int)a["FriendPoint"],
				["coin"] = (int)a["Coin"],
				["base_power"] = (int)d["base_power"] * level,
				["stage_power"] = new JsonArray(d["stage_power"].AsArray().Select(p => (JsonNode)((int)p * level)).ToArray()),
				["boss_appear_gauge"] = (double)a["Gauge"],
				["clear_stage"] = a["Clear"].DeepClone(),
			};
			JsonObject answer = new JsonObject { ["user_battle_info"] = info };
			if (boss != null) answer["user_boss_info"] = AdventBossInfo(u, boss);
			if (reward != null) answer["reward"] = reward;
			return new JsonObject { ["advent_dungeon"] = answer };
		}

		// The bosses: the account's own (in its "Advent"), else one of the data set's (found by a player of the data set).
		JsonObject AdventBoss(JsonObject u) { return Advent(u)["Boss"] as JsonObject; }

		JsonObject AdventBoss(int id) { return AdventBosses().FirstOrDefault(b => (int)b["boss_id"] == id); }

		// All the bosses: the players' own, then the data set's.
		IEnumerable<JsonObject> AdventBosses()
		{
			return users.Values.Select(x => x["Advent"]?["Boss"] as JsonObject).Where(b => b != null).Concat(AdventData["bosses"].AsArray().Select(b => b.AsObject()));
		}

		// What the players did to a boss: [player, damage, tries], the most damage first.
		List<(JsonObject, int, int)> AdventContributions(JsonObject boss)
		{
			string id = ((int)boss["boss_id"]).ToString();
			return users.Values.Where(x => x["Advent"]?["Joined"]?[id] != null)
				.Select(x => (x, (int)x["Advent"]["Joined"][id][0], (int)x["Advent"]["Joined"][id][1])).OrderByDescending(c => c.Item2).ToList();
		}

		int AdventBossHp(JsonObject boss) { return Math.Max(0, AdventBossFullHp(boss) - AdventContributions(boss).Sum(c => c.Item2)); }

		// A boss's full hit points as the battle works them out from what the boss battle sends (Creature.setData): the hp that the
		// boss's power (power times level) gives its creature's status row (UpdateStatusWithPower, whose damage ratio is 0.35), times the
		// boss's hp weight.
		int AdventBossFullHp(JsonObject boss)
		{
			static int Round(float v) => (int)MathF.Round(v, MidpointRounding.AwayFromZero);
			JsonNode b = AdventData["boss"], factor = JsonNode.Parse(ClientValue("BattleDamageCalFactor"));
			JsonArray status = Info("info_creature_status", (int)AdventData["dungeon_info"]["boss_no"]);
			float power = (int)b["power"] * (int)boss["boss_level"], def = power * (float)status[3], damage = power * 0.35f;
			float decrease = Round(Round(def / (1f + (int)status[6] / 100f)) * (float)factor[0] + (int)factor[1]);
			return (int)(Round(power * (1 - def / (def + decrease)) / ((float)status[2] * (1 - damage / (damage + decrease)))) * (float)b["weight"]["hp"]);
		}

		// A data set's boss ends with the day it was found on (today); a player's when its hours are up.
		DateTime AdventBossEnd(JsonObject boss)
		{
			return boss["found"] == null ? DateTime.Today.AddDays(1) : DateTimeOffset.FromUnixTimeSeconds((long)boss["found"]).LocalDateTime.AddHours((int)AdventData["boss"]["hours"]);
		}

		// A boss is fought (BATTLE) until its hit points (hp, AdventBossHp) are gone (SUC) or its time is up (FAIL).
		string AdventBossState(JsonObject boss, int hp)
		{
			if (hp <= 0) return "SUC";
			return DateTime.Now >= AdventBossEnd(boss) ? "FAIL" : "BATTLE";
		}

		// A boss as the client reads it ("user_boss_info"), as the asking account sees it.
		JsonObject AdventBossInfo(JsonObject u, JsonObject boss)
		{
			JsonNode b = AdventData["boss"];
			JsonObject finder = Account((int)boss["user_no"]);
			List<(JsonObject, int, int)> joined = AdventContributions(boss);
			int level = (int)boss["boss_level"], hp = AdventBossHp(boss), self = joined.Where(c => c.Item1 == u).Select(c => c.Item3).FirstOrDefault();
			string state = AdventBossState(boss, hp);
			JsonObject info = new JsonObject
			{
				["boss_id"] = (int)boss["boss_id"],
				["boss_level"] = level,
				["attribute_no"] = (int)boss["attribute_no"],
				["full_hp"] = AdventBossFullHp(boss),
				["remain_hp"] = hp,
				["user_no"] = (int)boss["user_no"],
				["user_nick"] = (string)finder["Nick"],
				["endTime"] = AdventBossEnd(boss).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
				["opened"] = (int?)boss["opened"] ?? 0,
				["join_count"] = joined.Count,
				["max_join_count"] = (int)b["max_join_count"],
				["self_join_count"] = self,
				["is_end"] = state == "BATTLE" ? 0 : 1,
				["state"] = state,
				["boss_power"] = (int)b["power"] * level,
				["base_power"] = (int)AdventData["base_power"] * level,
				["cost_stamina"] = (int)b["cost_stamina"],
				["mascot"] = AdventMascot(finder),
			};
			if (boss["animation_type"] != null && u == finder)
			{
				info["animation_type"] = (string)boss["animation_type"];
				boss.Remove("animation_type");
			}
			return info;
		}

		// A player as the boss screens show him: the first creature of his bag.
		static JsonArray AdventMascot(JsonObject player)
		{
			return player["Bag"]["Creatures"].AsArray().First().DeepClone().AsArray();
		}

		// The bosses of the account's friends that they opened to their friends and that it has not taken off its list.
		IEnumerable<JsonObject> AdventFriendBosses(JsonObject u)
		{
			HashSet<int> friends = new HashSet<int>(FriendList(u, "Friend").Select(f => (int)f["No"]));
			JsonArray done = Advent(u)["Done"].AsArray();
			return AdventBosses().Where(b => friends.Contains((int)b["user_no"]) && (int?)b["opened"] == 1 && !done.Any(d => (int)d == (int)b["boss_id"]));
		}

		// The event stamina now.
		int EventStaminaNow(JsonObject resource)
		{
			return Refilled((int)resource["EventStamina"], (double)resource["EventStaminaTime"], int.Parse(ClientValue("EventStaminaMax")), int.Parse(ClientValue("EventStaminaTime")));
		}

		// Takes event stamina when the account has it; false when it has too little.
		bool SpendEventStamina(JsonObject u, int cost)
		{
			JsonObject resource = u["Resource"].AsObject();
			int stamina = EventStaminaNow(resource);
			if (stamina < cost) return false;
			SetEventStamina(resource, stamina - cost);
			return true;
		}

		void SetEventStamina(JsonObject resource, int stamina)
		{
			resource["EventStamina"] = stamina;
			resource["EventStaminaTime"] = FullAgain(stamina, int.Parse(ClientValue("EventStaminaMax")), int.Parse(ClientValue("EventStaminaTime")));
		}

		// A battle's waves as the client reads them, a Wave for each row; the monster of number bossNo is the boss.
		static JsonArray SpecialWaves(JsonNode rows, int power, int bossNo)
		{
			int tag = 0;
			JsonArray waves = new JsonArray();
			foreach (JsonNode row in rows.AsArray())
				waves.Add(Wave(row.AsArray().Select(no => (int)no), power, no => no == bossNo, ref tag));
			return waves;
		}

		// A tower of the dungeon: an attribute's level, fought once until the dungeon is reset; it takes event stamina.
		JsonObject AdventBattle(NameValueCollection f, JsonObject u)
		{
			JsonObject a = Advent(u);
			int level = int.Parse(f["stage_level"]);
			string attribute = f["attribute"];
			if (int.Parse(f["dungeon_id"]) != (int)AdventData["dungeon_info"]["dungeon_id"] || a["Clear"][attribute] == null || level < 1 || level > AdventData["waves"].AsArray().Count)
				return new JsonObject { ["error"] = "INVALID_DUNGEON" };
			if (a["Clear"][attribute].AsArray().Any(l => (int)l == level) || AdventBoss(u) != null) return Refused(-1);
			if (!SpendEventStamina(u, (int)AdventData["cost_stamina"])) return Refused(4);
			u["Battle"] = new JsonObject { ["advent"] = attribute, ["level"] = level };
			JsonObject guardian = AdventData["guardian"].DeepClone().AsObject();
			guardian["att"] = int.Parse(attribute);
			return new JsonObject
			{
				["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone() },
				["stage"] = new JsonObject { ["stages"] = SpecialWaves(AdventData["waves"][level - 1], (int)AdventData["stage_power"][level - 1] * (int)a["Level"], 0), ["weight"] = Weights(), ["guardian"] = guardian },
			};
		}

		// A reward of the dungeon: its coins and an object ["ITEM"/"CREATURE", number, count], into the answer's reward and User.
		void AdventReward(JsonObject u, JsonObject user, JsonObject reward, int coin, JsonNode obj)
		{
			JsonObject a = Advent(u);
			a["Coin"] = (int)a["Coin"] + coin;
			reward["add_coin"] = coin;
			Give(u, obj.AsArray(), Bag(user));
			reward["reward"].AsArray().Add(new JsonArray(1, obj.DeepClone()));
		}

		// A tower fought: a win clears it and gives its points, coins and reward, and fills the boss gauge; a full gauge calls up the
		// account's boss, of the tower's attribute and the dungeon's level.
		JsonObject AdventBattleEnd(NameValueCollection f, JsonObject u)
		{
			JsonObject battle = u["Battle"] as JsonObject, a = Advent(u);
			if (battle == null || (string)battle["advent"] != f["attribute"] || (int)battle["level"] != int.Parse(f["stage_level"])) return Refused(-1);
			u.Remove("Battle");
			int level = (int)battle["level"];
			JsonObject reward = new JsonObject { ["add_coin"] = 0, ["reward"] = new JsonArray() }, user = new JsonObject();
			if (f["is_win"] == "1")
			{
				JsonNode d = AdventData;
				a["Clear"][f["attribute"]].AsArray().Add(level);
				a["MyPoint"] = Math.Min((int)d["dungeon_info"]["my_point_max"], (int)a["MyPoint"] + (int)d["clear_point"][level - 1]);
				AdventReward(u, user, reward, (int)d["clear_coin"][level - 1], d["clear_reward"][level - 1]);
				a["Gauge"] = Math.Min(1.0, (double)a["Gauge"] + (double)d["boss_gauge"][level - 1]);
				if ((double)a["Gauge"] >= 1.0)
				{
					a["Gauge"] = 0.0;
					a["BossCount"] = ((int?)a["BossCount"] ?? 0) + 1;
					a["Boss"] = new JsonObject { ["boss_id"] = (int)u["No"] * 1000 + (int)a["BossCount"], ["user_no"] = (int)u["No"], ["boss_level"] = (int)a["Level"],
						["attribute_no"] = int.Parse(f["attribute"]), ["found"] = UnixNow, ["opened"] = 0, ["animation_type"] = "summon" };
				}
			}
			JsonObject answer = AdventAnswer(u, reward, AdventBoss(u));
			answer["User"] = user;
			return answer;
		}

		// A full point gauge (the account's own points or those from its friends' bosses) gives the dungeon's boss creature.
		JsonObject AdventBossGet(NameValueCollection f, JsonObject u)
		{
			JsonObject a = Advent(u);
			string key = f["point_type"] == "FRIEND" ? "FriendPoint" : "MyPoint", max = f["point_type"] == "FRIEND" ? "friend_point_max" : "my_point_max";
			if ((int)a[key] < (int)AdventData["dungeon_info"][max]) return Refused(-1);
			a[key] = 0;
			JsonObject user = new JsonObject(), bag = Bag(user);
			Give(u, new JsonArray("CREATURE", (int)AdventData["dungeon_info"]["boss_no"], 1), bag);
			bag["Drop"] = new JsonArray(new JsonArray("CREATURE", (int)bag["Creatures"][0][1], 1));
			JsonObject answer = AdventAnswer(u, null, AdventBoss(u));
			answer["User"] = user;
			return answer;
		}

		// Why the account may not fight a boss (its own, or a friend's opened one), as the client's error; null when it may.
		JsonObject AdventBossRefusal(JsonObject u, JsonObject boss)
		{
			string state = boss == null ? null : AdventBossState(boss, AdventBossHp(boss)), error = null;
			if (boss == null) error = "INVALID_DUNGEON";
			else if (boss != AdventBoss(u) && !AdventFriendBosses(u).Contains(boss)) error = "NOT_FRIEND_BOSS";
			else if (state == "SUC") error = "NO_REMAIN_HP";
			else if (state == "FAIL") error = "BOSS_END";
			else if (Advent(u)["Joined"][((int)boss["boss_id"]).ToString()] == null && AdventContributions(boss).Count >= (int)AdventData["boss"]["max_join_count"]) error = "NO_REST_JOIN_BOSS";
			if (error == null) return null;
			JsonObject answer = AdventAnswer(u, null, boss);
			answer["error"] = error;
			return answer;
		}

		// A boss fought: its minion and the boss with the hit points it has left, the boss's weights; it takes event stamina.
		JsonObject AdventBossBattle(NameValueCollection f, JsonObject u)
		{
			int id = int.Parse(f["boss_id"]);
			JsonObject boss = AdventBoss(id), refusal = AdventBossRefusal(u, boss);
			if (refusal != null) return refusal;
			JsonNode b = AdventData["boss"];
			if (!SpendEventStamina(u, (int)b["cost_stamina"])) return Refused(4);
			u["Battle"] = new JsonObject { ["boss"] = id };
			JsonObject guardian = AdventData["guardian"].DeepClone().AsObject();
			guardian["att"] = (int)boss["attribute_no"];
			JsonObject answer = AdventAnswer(u, null, boss);
			answer["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone() };
			answer["stage"] = new JsonObject
			{
				["stages"] = SpecialWaves(new JsonArray(new JsonArray((int)b["minion"], (int)AdventData["dungeon_info"]["boss_no"])), (int)b["power"] * (int)boss["boss_level"], (int)AdventData["dungeon_info"]["boss_no"]),
				["weight"] = Weights(),
				["guardian"] = guardian,
				["boss_remain_hp"] = AdventBossHp(boss),
				["boss_status_weight"] = b["weight"].DeepClone(),
			};
			return answer;
		}

		// A boss fight ends: the damage done (no more than the boss had left) counts for the account, which gets coins and points (its
		// own points for its own boss, friend points for a friend's).
		JsonObject AdventBossBattleEnd(NameValueCollection f, JsonObject u)
		{
			JsonObject battle = u["Battle"] as JsonObject, a = Advent(u);
			int id = int.Parse(f["boss_id"]);
			JsonObject boss = AdventBoss(id);
			if (battle == null || (int?)battle["boss"] != id || boss == null) return Refused(-1);
			u.Remove("Battle");
			int hp = AdventBossHp(boss);
			if (AdventBossState(boss, hp) != "BATTLE")
			{
				JsonObject ended = AdventAnswer(u, new JsonObject(), boss);
				ended["error"] = "BOSS_END";
				return ended;
			}
			int damage = Math.Max(0, Math.Min(hp, int.Parse(f["reduce_hp"])));
			JsonNode joined = a["Joined"][id.ToString()];
			a["Joined"][id.ToString()] = new JsonArray(((int?)joined?[0] ?? 0) + damage, ((int?)joined?[1] ?? 0) + 1);
			JsonNode b = AdventData["boss"];
			JsonObject reward = new JsonObject { ["coin"] = (int)b["coin"] };
			a["Coin"] = (int)a["Coin"] + (int)b["coin"];
			bool own = boss == AdventBoss(u);
			string key = own ? "MyPoint" : "FriendPoint";
			reward[own ? "my_point" : "friend_point"] = (int)b[own ? "my_point" : "friend_point"];
			a[key] = Math.Min((int)AdventData["dungeon_info"][own ? "my_point_max" : "friend_point_max"], (int)a[key] + (int)b[own ? "my_point" : "friend_point"]);
			return AdventAnswer(u, reward, boss);
		}

		// The account's boss opened to its friends, who may help to fight it.
		JsonObject AdventBossOpen(NameValueCollection f, JsonObject u)
		{
			JsonObject boss = AdventBoss(u);
			if (boss == null || (int)boss["boss_id"] != int.Parse(f["boss_id"])) return Refused(-1);
			boss["opened"] = 1;
			return AdventAnswer(u, null, boss);
		}

		// A boss whose fight is over leaves the account's altar (its own) or its list (a friend's): a boss beaten gives its reward to
		// those who fought it, and the finder's dungeon a level more, its towers standing again.
		JsonObject AdventBossComplete(NameValueCollection f, JsonObject u)
		{
			int id = int.Parse(f["boss_id"]);
			JsonObject boss = AdventBoss(id), a = Advent(u);
			bool own = boss == AdventBoss(u);
			string state = boss == null ? null : AdventBossState(boss, AdventBossHp(boss));
			if (boss == null || state == "BATTLE" || !own && !AdventFriendBosses(u).Contains(boss)) return Refused(-1);
			JsonObject reward = new JsonObject { ["add_coin"] = 0, ["reward"] = new JsonArray() }, user = new JsonObject();
			if (state == "SUC" && a["Joined"][id.ToString()] != null) AdventReward(u, user, reward, (int)AdventData["boss"]["coin"], AdventData["boss"]["reward"]);
			if (own)
			{
				if (state == "SUC")
				{
					a["Level"] = (int)a["Level"] + 1;
					foreach (KeyValuePair<string, JsonNode> c in a["Clear"].AsObject()) c.Value.AsArray().Clear();
				}
				a.Remove("Boss");
			}
			else a["Done"].AsArray().Add(id);
			JsonObject answer = AdventAnswer(u, reward, AdventBoss(u));
			answer["User"] = user;
			return answer;
		}

		// The dungeon back to its first level with every tower standing, for gems (the level times the client's weight).
		JsonObject AdventReset(NameValueCollection f, JsonObject u)
		{
			JsonObject a = Advent(u);
			int cost = int.Parse(ClientValue("AdventDungeonResetCostWeight")) * (int)a["Level"];
			bool cleared = a["Clear"].AsObject().Any(c => c.Value.AsArray().Count > 0);
			if ((int)a["Level"] == 1 && !cleared) return new JsonObject { ["error"] = "NO_STAGE_RECORD" };
			if (Res(u, "Cash") < cost) return Refused(2);
			AddRes(u, "Cash", -cost);
			a["Level"] = 1;
			foreach (KeyValuePair<string, JsonNode> c in a["Clear"].AsObject()) c.Value.AsArray().Clear();
			JsonObject answer = AdventAnswer(u, null, AdventBoss(u));
			answer["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone() };
			return answer;
		}

		// Who fought a boss and how much damage each did.
		JsonObject AdventRank(NameValueCollection f, JsonObject u)
		{
			JsonObject boss = AdventBoss(int.Parse(f["boss_id"]));
			if (boss == null) return Refused(-1);
			JsonArray rank = new JsonArray(AdventContributions(boss).Select(c => (JsonNode)new JsonObject
			{
				["boss_id"] = (int)boss["boss_id"], ["user_no"] = (int)c.Item1["No"], ["user_nick"] = (string)c.Item1["Nick"], ["user_level"] = (int)c.Item1["Level"]["Level"],
				["contribute"] = c.Item2, ["challenge_count"] = c.Item3, ["mascot"] = AdventMascot(c.Item1),
			}).ToArray());
			return new JsonObject { ["advent_dungeon"] = new JsonObject { ["contribute_rank"] = rank } };
		}

		// The coin shop: the dungeon's coins for one of its goods, drawn at random.
		JsonObject AdventCoinShop(NameValueCollection f, JsonObject u)
		{
			JsonObject a = Advent(u);
			int cost = (int)AdventData["dungeon_info"]["coin_shop_cost"];
			if ((int)a["Coin"] < cost) return Refused(-1);
			a["Coin"] = (int)a["Coin"] - cost;
			JsonArray goods = AdventData["coin_shop"].AsArray(), pick = goods[random.Next(goods.Count)].AsArray();
			JsonObject user = new JsonObject(), bag = Bag(user);
			Give(u, pick, bag);
			bag["Drop"] = new JsonArray(pick.DeepClone());
			return new JsonObject { ["User"] = user, ["advent_dungeon"] = new JsonObject { ["user_advent_coin"] = (int)a["Coin"] } };
		}

		// The event dungeons of the data set (the special dungeon list's "event_dungeon") and an account's record of each: the clears of
		// each level, the points held and the exchanges made ("UserEventDungeon", as the client reads it).
		JsonNode EventDungeon(int id) { return data["special_dungeons"]["event_dungeon"].AsArray().FirstOrDefault(e => (string)e["dungeon_id"] == id.ToString()); }

		static JsonObject EventRecord(JsonObject u, int id)
		{
			JsonArray records = (u["UserEventDungeon"] ??= new JsonArray()).AsArray();
			JsonObject record = records.Select(r => r.AsObject()).FirstOrDefault(r => (int)r["dungeon_id"] == id);
			if (record == null) records.Add(record = new JsonObject { ["dungeon_id"] = id, ["clear_data"] = new JsonObject { ["clear_count"] = new JsonObject(), ["point_count"] = 0, ["play_record"] = new JsonObject(), ["buy_record"] = new JsonObject() } });
			return record;
		}

		// A level of an event dungeon entered: its boss and monsters, for event stamina; a level opens once the one before is cleared.
		JsonObject EventBattle(NameValueCollection f, JsonObject u)
		{
			int id = int.Parse(f["dungeon_id"]), level = int.Parse(f["dungeon_level"]);
			JsonNode dungeon = EventDungeon(id), row = dungeon?["dungeon_levels"].AsArray().FirstOrDefault(l => (int)l["dungeon_level"] == level);
			if (row == null || DateTime.Parse((string)dungeon["end_time"], CultureInfo.InvariantCulture) < DateTime.Now) return new JsonObject { ["error"] = "INVALID_DUNGEON" };
			JsonNode clears = EventRecord(u, id)["clear_data"]["clear_count"];
			if (level > 1 && ((int?)clears[(level - 1).ToString()] ?? 0) == 0) return Refused(-1);
			if (!SpendEventStamina(u, (int)row["dungeon_stamina"])) return Refused(4);
			u["Battle"] = new JsonObject { ["event"] = id, ["level"] = level };
			return new JsonObject
			{
				["User"] = new JsonObject { ["Resource"] = u["Resource"].DeepClone() },
				["stage"] = new JsonObject { ["stages"] = SpecialWaves(row["waves"], (int)row["dungeon_power"], (int)row["dungeon_boss_no"]), ["weight"] = Weights(), ["scene"] = row["scene"].DeepClone() },
			};
		}

		// A level fought: a win counts a clear; a point event gives the level's points and reward, a stamp event its first clear's
		// reward once and the stamp of this clear (the n-th clear's).
		JsonObject EventBattleEnd(NameValueCollection f, JsonObject u)
		{
			JsonObject battle = u["Battle"] as JsonObject;
			int id = int.Parse(f["dungeon_id"]), level = int.Parse(f["dungeon_level"]);
			if (battle == null || (int?)battle["event"] != id || (int)battle["level"] != level) return Refused(-1);
			u.Remove("Battle");
			JsonNode dungeon = EventDungeon(id), row = dungeon["dungeon_levels"].AsArray().First(l => (int)l["dungeon_level"] == level);
			JsonObject record = EventRecord(u, id), clear = record["clear_data"].AsObject(), user = new JsonObject(), bag = Bag(user);
			JsonObject reward = new JsonObject { ["items"] = new JsonObject { ["first_clear"] = new JsonArray(), ["clear"] = new JsonArray() }, ["drop"] = new JsonObject { ["drop_reward"] = new JsonArray() } };
			bool first = clear["play_record"][level.ToString()] == null;
			clear["play_record"][level.ToString()] = 1;
			if (f["is_win"] == "1")
			{
				int count = ((int?)clear["clear_count"][level.ToString()] ?? 0) + 1;
				clear["clear_count"][level.ToString()] = count;
				void Add(JsonNode obj, int box, JsonArray into)
				{
					Give(u, obj.AsArray(), bag);
					into.Add(new JsonArray(box, obj.DeepClone()));
				}
				if ((string)dungeon["event_type"] == "POINT")
				{
					clear["point_count"] = (int)clear["point_count"] + (int)row["clear_point"];
					reward["point"] = (int)row["clear_point"];
					foreach (JsonNode obj in row["reward"].AsArray()) Add(obj, 1, reward["drop"]["drop_reward"].AsArray());
				}
				else
				{
					if (count == 1)
						foreach (JsonNode obj in row["first_clear_reward"].AsArray()) Add(obj, 3, reward["items"]["first_clear"].AsArray());
					JsonArray stamps = row["stamp_reward"].AsArray();
					Add(stamps[Math.Min(count, stamps.Count) - 1], 1, reward["items"]["clear"].AsArray());
				}
			}
			user["UserEventDungeon"] = new JsonArray(record.DeepClone());
			user["Resource"] = u["Resource"].DeepClone();
			return new JsonObject { ["User"] = user, ["battle_reward"] = reward, ["level_first_clear"] = first && f["is_win"] == "1" ? 1 : 0 };
		}

		// Points of a point event exchanged for one of its goods, as many as the points and the good's limit allow.
		JsonObject EventBuyItem(NameValueCollection f, JsonObject u)
		{
			int id = int.Parse(f["dungeon_id"]), no = int.Parse(f["item_no"]), count = int.Parse(f["item_count"]);
			JsonNode good = EventDungeon(id)?["event_reward_data"]["point_shop"].AsArray().FirstOrDefault(g => (int)g["no"] == no);
			if (good == null || count < 1) return Refused(-1);
			JsonObject clear = EventRecord(u, id)["clear_data"].AsObject();
			JsonNode bought = clear["buy_record"][no.ToString()];
			int had = (int?)bought?["count"] ?? 0;
			if ((int)good["limit_count"] > 0 && had + count > (int)good["limit_count"] || (int)clear["point_count"] < (int)good["price"] * count) return Refused(-1);
			clear["point_count"] = (int)clear["point_count"] - (int)good["price"] * count;
			clear["buy_record"][no.ToString()] = new JsonObject { ["count"] = had + count };
			JsonArray obj = good["item"].DeepClone().AsArray();
			obj[2] = (int)obj[2] * count;
			JsonObject user = new JsonObject(), bag = Bag(user);
			Give(u, obj, bag);
			bag["Drop"] = new JsonArray(obj.DeepClone());
			user["UserEventDungeon"] = new JsonArray(EventRecord(u, id).DeepClone());
			return new JsonObject { ["User"] = user };
		}
	}
}
