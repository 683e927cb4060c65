// The game server stand-in's game_scenario/ calls, the scenario step and the tutorials that any game call reports (scenario_no,
// tutorial_no), and the resource packs that a first start downloads (gamedata/load_game_resource and the packs themselves).
using System;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		void ScenarioCalls()
		{
			// The step that it starts is taken as every game call's scenario_no is (Progress below).
			calls["game_scenario/scenario_update"] = (f, u) => new JsonObject();
			calls["gamedata/load_game_resource"] = LoadGameResource;
		}

		// A game call that carries scenario_no reports the account's next step with a save point in that scenario (scenario_update as a
		// network step starts, another call after such a step ended): the account moves to the save point, where a new start resumes.
		// One that carries tutorial_no reports a tutorial finished. Both are answered with what changed.
		void ScenarioProgress(NameValueCollection f, JsonObject u, JsonObject result)
		{
			if (u == null) return;
			JsonObject user = result["User"] as JsonObject ?? new JsonObject();
			if (f["scenario_no"] != null && (int)u["ScenarioData"][0] == int.Parse(f["scenario_no"]))
			{
				JsonArray row = Info("info_scenario", (int)u["ScenarioData"][0]);
				JsonNode step = row == null ? null : JsonNode.Parse((string)row[3]).AsArray()
					.Where(s => (int)s["step"] >= (int)u["ScenarioData"][1] && s["save_point"] != null).OrderBy(s => (int)s["step"]).FirstOrDefault();
				if (step != null)
				{
					u["ScenarioData"] = step["save_point"].DeepClone();
					user["ScenarioData"] = step["save_point"].DeepClone();
				}
			}
			if (f["tutorial_no"] != null && !(u["Tutorial"] is JsonArray done && done.Any(t => (string)t == f["tutorial_no"])))
			{
				if (u["Tutorial"] == null) u["Tutorial"] = new JsonArray();
				u["Tutorial"].AsArray().Add(f["tutorial_no"]);
				user["Tutorial"] = new JsonArray(f["tutorial_no"]);
			}
			if (user.Count > 0) result["User"] = user;
		}

		// The packs newer than the client's (game version, resource version, pack number), each with its size and address.
		JsonObject LoadGameResource(NameValueCollection f, JsonObject u)
		{
			JsonArray packs = new JsonArray();
			foreach (JsonArray pack in data["resources"].AsArray().Select(p => p.AsArray()))
			{
				int[] v = { (int)pack[0], (int)pack[1], (int)pack[2] }, client = { int.Parse(f["game_version"]), int.Parse(f["resource_version"]), int.Parse(f["resource_no"]) };
				if (v[0] != client[0] || v[1] < client[1] || v[1] == client[1] && v[2] <= client[2]) continue;
				packs.Add(new JsonArray(v[0], v[1], v[2], Pack(pack).Length, Url + "/resource/" + PackName(pack)));
			}
			return new JsonObject { ["resources"] = packs };
		}

		// A pack's file name: its game version, resource version and number.
		static string PackName(JsonArray pack) { return string.Join("_", pack.Take(3).Select(v => (int)v)) + ".zip"; }

		// A pack is a zip of the asset bundles that it names, each a blank placeholder, as the art is missing.
		byte[] Pack(JsonArray pack)
		{
			using (MemoryStream zip = new MemoryStream())
			{
				using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
					foreach (JsonNode bundle in pack[3].AsArray()) archive.CreateEntry((string)bundle + ".ab");
				return zip.ToArray();
			}
		}

		void ResourcePack(HttpListenerContext ctx, string name)
		{
			JsonArray pack = data["resources"].AsArray().Select(p => p.AsArray()).FirstOrDefault(p => PackName(p) == name);
			if (pack == null)
			{
				Reply(ctx, 404, null);
				return;
			}
			Reply(ctx, 200, Pack(pack), "application/zip");
		}
	}
}
