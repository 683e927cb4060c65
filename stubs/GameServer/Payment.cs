// The game server stand-in's game_payment/ calls: a cash purchase starts on the server, the store takes the payment, and its receipt
// completes the purchase, which grants what was bought.
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		void PaymentCalls()
		{
			calls["game_payment/payment_start"] = (f, u) => StartPayment(u, f, "shop");
			calls["game_payment/payment_banner_package_start"] = (f, u) => StartPayment(u, f, "package");
			calls["game_payment/payment_complete"] = (f, u) => CompletePayment(u, f, "shop");
			calls["game_payment/payment_banner_package_complete"] = (f, u) => CompletePayment(u, f, "package");
		}

		// The purchase waits on the account for the store's receipt.
		JsonObject StartPayment(JsonObject u, NameValueCollection f, string kind)
		{
			JsonObject payment = new JsonObject { ["kind"] = kind, ["pay_key_no"] = int.Parse(f["pay_key_no"]) };
			if (kind == "shop")
			{
				JsonNode item = Info("info_item", int.Parse(f["item_no"]));
				if (item == null || (int)item[7] != (int)payment["pay_key_no"]) return new JsonObject { ["error"] = "not_found_item" };
				payment["item_no"] = (int)item[0];
			}
			else
			{
				JsonNode package = Package(int.Parse(f["banner_no"]));
				int index = int.Parse(f["banner_index"]);
				if (package == null || index >= package["pay_key"].AsArray().Count || (int)package["pay_key"][index] != (int)payment["pay_key_no"]
					|| ((int?)u["BannerPackage"][BannerKey(f["banner_no"], index)] ?? 0) >= (int)package["buy_count"])
					return new JsonObject { ["error"] = "not_enable_buy" };
				payment["banner_no"] = (int)package["b_no"];
				payment["banner_index"] = index;
			}
			u["Payment"] = payment;
			return new JsonObject();
		}

		// The store's receipt (its purchase's JSON) names the product and the order; a product other than the one that waits, or an order
		// already granted, grants nothing. A shop item gives its gems (with their bonus), a package what it holds.
		JsonObject CompletePayment(JsonObject u, NameValueCollection f, string kind)
		{
			JsonNode payment = u["Payment"], receipt;
			try { receipt = JsonNode.Parse(f["pay_receipt"]); }
			catch (System.Text.Json.JsonException) { receipt = null; }
			JsonArray orders = u["PaidOrders"].AsArray();
			if (receipt == null || payment == null || (string)payment["kind"] != kind) return new JsonObject { ["error"] = "not_found_payment" };
			if (orders.Any(o => (string)o == (string)receipt["orderId"])) return new JsonObject { ["error"] = "already_pay" };
			JsonNode key = data["flexible"]["flexible_payment_key"].AsArray().FirstOrDefault(k => (int)k[0] == (int)payment["pay_key_no"]);
			if (key == null || (string)receipt["productId"] != (string)key[2]) return new JsonObject { ["error"] = "not_match_receipt" };

			orders.Add((string)receipt["orderId"]);
			u.Remove("Payment");
			JsonObject user;
			if (kind == "shop")
			{
				JsonNode item = Info("info_item", (int)payment["item_no"]), bonus = Info("info_cash_bonus", (int)item[0]);
				AddRes(u, ResourceOf((string)item[3]), bonus != null ? (int)bonus[1] + (int)bonus[2] : (int)item[5]);
				user = Pick(u, "Resource");
			}
			else
			{
				JsonNode package = Package((int)payment["banner_no"]);
				JsonObject bag = new JsonObject { ["MailDrop"] = package["rewards"].DeepClone() };
				string bought = BannerKey(payment["banner_no"].ToString(), (int)payment["banner_index"]);
				u["BannerPackage"][bought] = ((int?)u["BannerPackage"][bought] ?? 0) + 1;
				foreach (JsonNode reward in package["rewards"].AsArray()) Give(u, reward.AsArray(), bag);
				user = Pick(u, "Resource", "BannerPackage");
				user["Bag"] = bag;
			}
			return new JsonObject { ["User"] = user };
		}
	}
}
