// The game server stand-in's game_quest/ and game_attend/ calls, the contents opened (game_user/user_open_content), and the
// helpers that count what a player did towards the quests (Progress) and raise the account's level (GainExp).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		void QuestCalls()
		{
			calls["game_quest/quest_complete"] = QuestComplete;
			calls["game_quest/special_quest"] = (f, u) => SpecialQuests(u);
			calls["game_quest/special_quest_complete"] = SpecialQuestComplete;
			calls["game_attend/attend_get"] = AttendGet;
			calls["game_user/user_open_content"] = OpenContent;
		}

		static string Today { get { return DateTime.UtcNow.ToString("yyyy-MM-dd"); } }

		// At login: a day on which the account has not attended yet brings the next day's reward.
		static void AttendToday(JsonObject u)
		{
			if (u["Attend"] != null) u["Attend"][0] = (string)u["AttendDate"] != Today;
		}

		// Counts what the player did (a target type: "STAGE_CLEAR", "SUMMON", "DAY_ATTEND", "FRIEND_GIFT", "FRIEND_ADD", ...) into
		// the account's quests of that target and its special quests of that type whose target begins with "on" (a stage clear's
		// area, stage and level; all of them without), and writes the changed rows into the answer's User, so that the client shows
		// them done (and the quest clear banner). A call that ends a stage or a summon calls it.
		public void Progress(JsonObject u, JsonObject user, string target, int count = 1, params int[] on)
		{
			foreach (JsonNode info in data["info"]["info_quest"].AsArray().Where(q => (string)q[5] == target))
			{
				JsonNode row = (u["Quest"] as JsonArray ?? new JsonArray()).FirstOrDefault(q => (int)q[0] == (int)info[0]);
				if (row == null) continue;
				row[1] = (int)row[1] + count;
				Put(user, "Quest", row.AsArray());
			}
			foreach (JsonNode quest in data["flexible_special_quest"].AsArray().Where(q => (string)q["quest_type"] == target))
			{
				JsonArray goal = JsonNode.Parse((string)quest["target_object"]).AsArray();
				if (on.Where((v, i) => v != (int)goal[i]).Any()) continue;
				JsonObject row = SpecialRow(u, (int)quest["quest_no"]);
				row["total_count"] = (int)row["total_count"] + count;
				if (user["UserSpecialQuestData"] == null) user["UserSpecialQuestData"] = new JsonArray();
				user["UserSpecialQuestData"].AsArray().Add(row.DeepClone());
			}
		}

		static JsonObject SpecialRow(JsonObject u, int no)
		{
			if (u["UserSpecialQuestData"] == null) u["UserSpecialQuestData"] = new JsonArray();
			JsonNode row = u["UserSpecialQuestData"].AsArray().FirstOrDefault(q => (int)q["quest_no"] == no);
			if (row == null) u["UserSpecialQuestData"].AsArray().Add(row = new JsonObject { ["quest_no"] = no, ["total_count"] = 0, ["repeat_count"] = 0 });
			return row.AsObject();
		}

		// The experience a level needs, as the client computes it from its client data.
		int UserNeedExp(int level)
		{
			double need = Client("UserNeedExp");
			for (int i = 1; i < level; i++) need = need * Client("UserNeedExpPerLevelA") + Client("UserNeedExpPerLevelB");
			return (int)Math.Round(need, MidpointRounding.AwayFromZero);
		}

		// Adds experience to the account: each level reached gives its level rewards (info_user_level_reward), which join the
		// answer's drop. A call that ends a stage calls it with the stage's experience.
		public void GainExp(JsonObject u, JsonObject user, int exp, JsonArray drop)
		{
			JsonObject level = u["Level"].AsObject();
			level["Exp"] = (int)level["Exp"] + exp;
			for (int need = UserNeedExp((int)level["Level"]); (int)level["Exp"] >= need; need = UserNeedExp((int)level["Level"]))
			{
				level["Exp"] = (int)level["Exp"] - need;
				level["Level"] = (int)level["Level"] + 1;
				JsonNode rewards = Info("info_user_level_reward", (int)level["Level"]);
				if (rewards != null)
					foreach (JsonNode reward in JsonNode.Parse((string)rewards[1]).AsArray()) drop.Add(Give(u, user, reward));
			}
			user["Level"] = level.DeepClone();
		}

		// A quest whose count reaches its current step gives that step's reward (and the experience the data set gives for it)
		// and moves on to the next step.
		JsonObject QuestComplete(NameValueCollection f, JsonObject u)
		{
			int no = (int)JsonNode.Parse(f["quest_no"]).AsArray()[0];
			JsonNode info = Info("info_quest", no);
			JsonNode row = u["Quest"].AsArray().FirstOrDefault(q => (int)q[0] == no);
			if (info == null || row == null) return new JsonObject { ["error"] = "not_found_quest" };
			int[] steps = JsonNode.Parse((string)info[6]).AsArray().Select(n => (int)n).ToArray();
			JsonArray rewards = JsonNode.Parse((string)info[8]).AsArray();
			int index = (int)row[2];
			bool repeat = (string)info[4] == "REPEAT";
			if (!repeat && index >= steps.Length) return new JsonObject { ["error"] = "already_complete" };
			int goal = Enumerable.Range(0, index + 1).Sum(i => steps[i % steps.Length]);
			if ((int)row[1] < goal) return new JsonObject { ["error"] = "not_complete" };

			JsonObject user = new JsonObject();
			JsonArray drop = new JsonArray();
			drop.Add(Give(u, user, rewards[repeat ? index % rewards.Count : Math.Min(index, rewards.Count - 1)]));
			row[2] = index + 1;
			user["Quest"] = new JsonArray(row.DeepClone());
			if (data["quest_exp"] != null && data["quest_exp"][no.ToString()] != null) GainExp(u, user, (int)data["quest_exp"][no.ToString()], drop);
			Bag(user)["Drop"] = drop;
			return new JsonObject { ["User"] = user };
		}

		// The special quests running now, with the account's progress in them.
		JsonObject SpecialQuests(JsonObject u)
		{
			return new JsonObject
			{
				["flexible_special_quest"] = data["flexible_special_quest"].DeepClone(),
				["flexible_special_quest_last_updated"] = (string)data["flexible_special_quest_last_updated"],
				["User"] = new JsonObject { ["UserSpecialQuestData"] = (u["UserSpecialQuestData"] ?? new JsonArray()).DeepClone() },
			};
		}

		// A special quest whose progress reaches its goal sends its rewards to the mailbox, once for each of its repeats.
		JsonObject SpecialQuestComplete(NameValueCollection f, JsonObject u)
		{
			int no = int.Parse(f["quest_no"]);
			JsonNode quest = data["flexible_special_quest"].AsArray().FirstOrDefault(q => (int)q["quest_no"] == no);
			if (quest == null) return new JsonObject { ["error"] = "INVALID_SPECIAL_QUEST" };
			JsonArray target = JsonNode.Parse((string)quest["target_object"]).AsArray();
			int need = (int)target[target.Count - 1], limit = (int)quest["repeat_count"];
			JsonNode row = (u["UserSpecialQuestData"] as JsonArray ?? new JsonArray()).FirstOrDefault(q => (int)q["quest_no"] == no);
			int total = row == null ? 0 : (int)row["total_count"], done = row == null ? 0 : (int)row["repeat_count"];
			if (limit != -1 && done >= limit) return new JsonObject { ["error"] = "ALREADY_COMPLETE" };
			if (total - need * done < need) return new JsonObject { ["error"] = "NOT_COMPLETE" };

			row["repeat_count"] = done + 1;
			JsonArray drop = new JsonArray();
			foreach (JsonNode reward in quest["reward"].AsArray())
			{
				SendMail(u, 4, reward, quest["title"]);
				drop.Add(reward.DeepClone());
			}
			JsonObject user = new JsonObject { ["UserSpecialQuestData"] = new JsonArray(row.DeepClone()), ["StatusCount"] = u["StatusCount"].DeepClone() };
			Bag(user)["MailDrop"] = drop;
			return new JsonObject { ["User"] = user };
		}

		// The day's attendance: its reward goes to the mailbox and the attendance counts towards the quests.
		JsonObject AttendGet(NameValueCollection f, JsonObject u)
		{
			if (!(bool)u["Attend"][0]) return new JsonObject { ["error"] = "already_attend" };
			JsonArray days = data["info"]["info_attend"].AsArray();
			int day = (int)u["Attend"][1] % days.Count + 1;
			JsonNode reward = JsonNode.Parse((string)Info("info_attend", day)[1]);
			u["Attend"] = new JsonArray(false, day);
			u["AttendDate"] = Today;
			SendMail(u, 3, reward, day);
			JsonObject user = new JsonObject { ["Attend"] = u["Attend"].DeepClone() };
			Progress(u, user, "DAY_ATTEND");
			user["StatusCount"] = u["StatusCount"].DeepClone();
			Bag(user)["MailDrop"] = new JsonArray(reward);
			return new JsonObject { ["User"] = user };
		}

		// The client tells that a content opened for the player (its stage reached): the account keeps it.
		JsonObject OpenContent(NameValueCollection f, JsonObject u)
		{
			JsonArray row = new JsonArray(int.Parse(f["content_no"]), int.Parse(f["content_type"]));
			if (u["OpenContent"] == null) u["OpenContent"] = new JsonArray();
			if (!u["OpenContent"].AsArray().Any(r => (int)r[0] == (int)row[0] && (int)r[1] == (int)row[1])) u["OpenContent"].AsArray().Add(row.DeepClone());
			return new JsonObject { ["User"] = new JsonObject { ["OpenContent"] = new JsonArray(row) } };
		}
	}
}
