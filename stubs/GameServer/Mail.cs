// The game server stand-in's game_mail/ calls: the mailbox of an account, its mail received one at a time or all at once;
// and the helpers that give an account what a mail, a quest or an attendance day holds.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		void MailCalls()
		{
			calls["game_mail/mail_list"] = MailList;
			calls["game_mail/mail_receive"] = MailReceive;
		}

		// The account's mail as the client keeps it: rows [true, mail no, sender no, object, message no, parameters, system],
		// with the senders in UserList.
		static JsonObject Box(JsonObject u)
		{
			if (u["Mail"] == null) u["Mail"] = new JsonObject { ["UserList"] = new JsonArray(), ["MailList"] = new JsonArray(), ["RemoveMailList"] = new JsonArray() };
			return u["Mail"].AsObject();
		}

		static JsonArray Mails(JsonObject u) { return Box(u)["MailList"].AsArray(); }

		// The mail that the client does not hold yet, and the numbers that it holds but the box no longer has.
		JsonObject MailList(NameValueCollection f, JsonObject u)
		{
			HashSet<int> held = new HashSet<int>(JsonNode.Parse(f["ignore_mail_tags"] ?? "[]").AsArray().Select(n => (int)n));
			JsonArray rows = new JsonArray(), removed = new JsonArray();
			foreach (JsonNode m in Mails(u))
				if (!held.Remove((int)m[1])) rows.Add(m.DeepClone());
			foreach (int no in held) removed.Add(no);
			JsonObject mail = new JsonObject { ["UserList"] = Box(u)["UserList"].DeepClone(), ["MailList"] = rows, ["RemoveMailList"] = removed };
			return new JsonObject { ["User"] = new JsonObject { ["Mail"] = mail, ["StatusCount"] = u["StatusCount"].DeepClone() } };
		}

		// Each mail named gives its object and leaves the box; a mail that the box does not hold refuses them all.
		JsonObject MailReceive(NameValueCollection f, JsonObject u)
		{
			List<JsonNode> take = new List<JsonNode>();
			foreach (JsonNode tag in JsonNode.Parse(f["mail_tag"]).AsArray())
			{
				JsonNode mail = Mails(u).FirstOrDefault(m => (int)m[1] == (int)tag);
				if (mail == null) return Refused(5);
				take.Add(mail);
			}
			JsonObject user = new JsonObject(), mails = new JsonObject { ["UserList"] = new JsonArray(), ["MailList"] = new JsonArray(), ["RemoveMailList"] = new JsonArray() };
			JsonArray drop = new JsonArray();
			foreach (JsonNode mail in take)
			{
				drop.Add(Give(u, user, mail[3]));
				Mails(u).Remove(mail);
				mails["MailList"].AsArray().Add(new JsonArray(false, (int)mail[1]));
			}
			Bag(user)["Drop"] = drop;
			user["Mail"] = mails;
			return new JsonObject { ["User"] = user };
		}

		// Puts a mail in the account's box (a system message, its parameters and its object) and marks the box changed, so that
		// the client asks for its mail again.
		void SendMail(JsonObject u, int message, JsonNode obj, params JsonNode[] parameters)
		{
			int no = Mails(u).Select(m => (int)m[1]).DefaultIfEmpty(0).Max() + 1;
			no = Math.Max(no, ((int?)Box(u)["LastNo"] ?? 0) + 1);
			Box(u)["LastNo"] = no;
			Mails(u).Add(new JsonArray(true, no, 0, obj.DeepClone(), message, new JsonArray(parameters.Select(p => p == null ? null : p.DeepClone()).ToArray()), 1));
			u["StatusCount"][0] = (int)u["StatusCount"][0] + 1;
		}

		static JsonObject Bag(JsonObject user)
		{
			if (user["Bag"] == null) user["Bag"] = new JsonObject();
			return user["Bag"].AsObject();
		}

		// Gives the account an object ["ITEM", item no, count] (a resource pack adds its amount to the resource, anything else
		// joins the materials) and writes what changed into the answer's User; returns the row for the answer's Drop/MailDrop.
		JsonNode Give(JsonObject u, JsonObject user, JsonNode obj)
		{
			int no = (int)obj[1], count = (int)obj[2];
			JsonNode info = Info("info_item", no);
			string resource = null;
			switch ((string)info[3])
			{
				case "SHOP_GOLD": resource = "Gold"; break;
				case "SHOP_CASH": resource = "Cash"; break;
				case "SHOP_STAMINA": resource = "Stamina"; break;
				case "SHOP_GARNET": resource = "Garnet"; break;
				case "SHOP_CREATURE_EXP": resource = "CreatureExpTicket"; break;
			}
			if (resource != null)
			{
				AddRes(u, resource, (int)info[5] * count);
				user["Resource"] = u["Resource"].DeepClone();
			}
			else
			{
				JsonArray materials = u["Bag"]["Materials"].AsArray();
				JsonNode row = materials.FirstOrDefault(m => (int)m[1] == no);
				if (row == null) materials.Add(row = new JsonArray(true, no, 0));
				row[2] = (int)row[2] + count;
				Put(Bag(user), "Materials", row.AsArray());
			}
			return new JsonArray("ITEM", no, count);
		}
	}
}
