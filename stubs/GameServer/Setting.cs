// The game server stand-in's calls of the settings: the coupon, the platform account link and the account drop (game_coupon/, game_user/).
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		static readonly TimeSpan DropGrace = TimeSpan.FromDays(7);

		void SettingCalls()
		{
			calls["game_coupon/coupon_use"] = UseCoupon;
			calls["game_user/user_check_id"] = (f, u) =>
			{
				JsonObject linked = users.Values.FirstOrDefault(x => (string)x["PlatformKey"] == f["user_key"] && (string)x["PlatformType"] == f["user_type"]);
				return linked == null ? new JsonObject() : new JsonObject { ["user_info"] = new JsonArray((string)linked["Nick"], linked["Level"]["Level"].DeepClone(), linked["Bag"]["Creatures"][0].DeepClone()) };
			};
			calls["game_user/user_platform_link"] = (f, u) =>
			{
				if (users.Values.Any(x => (string)x["PlatformKey"] == f["user_key"])) return new JsonObject { ["error"] = "already_link_account" };
				u["PlatformKey"] = f["user_key"];
				u["PlatformType"] = f["user_type"];
				return new JsonObject();
			};
			// The account is dropped when its time of grace has passed; until then its login meets the drop, which it may cancel.
			calls["game_user/user_drop_immediate"] = (f, u) =>
			{
				u["DropDate"] = Date(DateTime.UtcNow.Add(DropGrace));
				return new JsonObject();
			};
			calls["game_user/user_drop_cancel"] = (f, u) =>
			{
				JsonObject dropped = users.Values.FirstOrDefault(x => x["No"].ToString() == f["drop_user_no"] && x["DropDate"] != null);
				if (dropped == null) return Refused(-1);
				dropped.Remove("DropDate");
				return new JsonObject();
			};
		}

		// A coupon of the data set gives its gold and items once to each account: the items straight into the bag, shown as got from mail.
		JsonObject UseCoupon(NameValueCollection f, JsonObject u)
		{
			string key = (f["coupon_key"] ?? "").ToUpperInvariant();
			JsonObject coupon = data["coupons"]?[key] as JsonObject;
			JsonArray used = u["Coupons"] as JsonArray;
			if (coupon == null) return new JsonObject { ["error"] = "coupon_key_error" };
			if (used != null && used.Any(c => (string)c == key)) return new JsonObject { ["error"] = "coupon_already_used" };

			if (used == null) u["Coupons"] = used = new JsonArray();
			used.Add(key);
			AddRes(u, "Gold", (int?)coupon["Gold"] ?? 0);
			JsonArray got = new JsonArray();
			JsonObject bag = new JsonObject { ["Materials"] = new JsonArray(), ["MailDrop"] = got };
			foreach (JsonNode item in coupon["Materials"]?.AsArray() ?? new JsonArray())
			{
				JsonArray reward = new JsonArray("ITEM", (int)item[0], (int)item[1]);
				Give(u, reward, bag);
				got.Add(reward);
			}
			return Changed(u, bag);
		}
	}
}
