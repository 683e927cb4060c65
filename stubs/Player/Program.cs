// Stands in for the Unity player: starts the game server stand-in, builds the game's scenes, runs frames and plays a player's commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
	// Each scene is the UI root with its camera and the object that carries the scene's script, built as Resources.Load builds prefabs.
	static readonly Dictionary<string, string> Scenes = new Dictionary<string, string> { { "IntroScene", "Intro_Animation" }, { "GameScene", "Scene" } };
	// The game's prefabs as far as its code needs more of them than Resources builds from their names and fields:
	// the script of a prefab not named after it (or of a folder's prefabs), then the scripts beside a script on its object (or beside
	// the one that "<script>.<field>" holds, or each of its elements).
	static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>
	{
		{ "Prefabs/UI/Popup/Common/Popup_Panel", "PopupScript" },
		{ "Prefabs/UI/Popup/Common/Popup_Bg", "UISprite" },
		{ "SpineAni/ChaSkeletonAnimation", "SkeletonAnimation" },
		{ "Prefabs/Particle/", "ParticleControl" },
		{ "Prefabs/UI/Popup/Bg_Status", "BgStatusScript" },
		{ "Prefabs/UI/Common/Cell_ItemDefault", "Cell_ItemDefaultInfo" },
		{ "EquipManufacture_Spine", "SkeletonAnimation" },
		{ "CreatureEquipEffect_Obj", "SkeletonAnimation" },
		{ "UI_CreatureUpgrade_Effect", "SkeletonAnimation" },
		{ "Creature_Evolution_Effect", "SkeletonAnimation" },
	};
	static readonly Dictionary<string, string> Beside = new Dictionary<string, string>
	{
		{ "PopupScript", "UIPanel" },
		{ "Popup_UserNickName", "UIInput" },
		{ "Common_Popup", "UISprite" },
		{ "LobbyScene", "LobbyObj" },
		{ "CreatureSpineInfo", "UIWidget" },
		{ "NewContentsOpen", "SkeletonAnimation" },
		{ "Cell_SkillIcon", "UISprite" },
		{ "NewIcon", "UISprite" },
		{ "Popup_GiantInfo", "Cell_GiantInfoSkillInfo" },
		{ "Popup_GiantInfo.GiantStoryWidget", "TweenAlpha" },
		{ "Popup_GiantInfo.GiantStoryTouchTween", "UIWidget" },
		{ "CommonPrice", "UIWidget" },
		{ "Popup_Guide.CallbackBtns", "UILabel" },
		{ "Cell_Chat", "UIWidget" },
		{ "Cell_ItemDefaultInfo", "UISprite" },
		{ "Popup_CreatureInfo", "Cell_CreatureRarity" },
		{ "Popup_CreatureInfo.BgCommentSprite", "TweenAlpha" },
		{ "Popup_CreatureInfo.BgIllustTouchLabel", "TweenAlpha" },
		{ "Popup_CreatureInfo.IllustSprite", "TweenAlpha" },
		{ "Popup_CreatureInfo.CreatureLockBtn", "UISprite" },
		{ "Cell_CreatureType", "UIButton" },
		{ "UltimateScroll", "UIScrollView" },
		{ "Popup_CreatureBook", "Cell_CreatureRarity" },
		{ "Popup_CreatureBook.BgCommentSprite", "TweenAlpha" },
		{ "Popup_CreatureBook.BgIllustTouchLabel", "TweenAlpha" },
		{ "Popup_CreatureBook.IllustSprite", "TweenAlpha" },
		{ "ParticleControl", "UnityEngine.ParticleSystem" },
		{ "Cell_CreatureInfoEquip", "UIButton" },
		{ "Cell_CreatureReview", "UIWidget" },
		{ "Popup_Confirm.PriceBg", "CommonPrice" },
		{ "Cell_CreatureUpgradeMaterial", "UISprite" },
		{ "Popup_CreatureLevelup.bonusTipButton", "Cell_LevelupBonusTip" },
		{ "Cell_CreatureThum", "UISprite" },
	};
	// The objects that "<script>.<field>" holds which sit in a group object of the given name, where the code takes their parent.
	static readonly Dictionary<string, string> Groups = new Dictionary<string, string>
	{
		{ "Popup_CreatureInfo.UpgradeLabel", "UpgradeObj" },
		{ "Popup_Equip.MakeScroll", "EquipMakeArea" },
	};
	// The children that no field names, under their parent's script (or under what "<script>.<field>" holds, a comma between two, each
	// "[<name>:]<script>[+<script beside>][(<field>=<value> ...)]" as its prefab set it); how many elements an array field holds.
	static readonly Dictionary<string, string> Children = new Dictionary<string, string>
	{
		{ "LobbyObj", "ChatStatus" },
		{ "GlobalNavigation", "UserResource(ResourceType=GOLD),UserResource(ResourceType=CASH),UserResource(ResourceType=GARNET),UserResource(ResourceType=STAMINA)" },
		{ "Popup_CreatureReview", "UltimateScrollForPrefab(CellPrefab=Prefabs/UI/Popup/Popup_CreatureReview/Cell_CreatureReview)" },
		{ "ShineEffect", "LightSprite:UISprite" },
		{ "Popup_EquipUpgradeResult", "Cell_SummonResultItem+UIWidget" },
		{ "Popup_EquipUpgradeResult.OptionUpgradeObj", "UpgradeValue:UILabel,UpgradeAdd:UILabel" },
		{ "Popup_CreatureEvolution.skillsBg", "Cell_SkillIcon+UILabel,Cell_SkillIcon+UILabel,Cell_SkillIcon+UILabel,Cell_SkillIcon+UILabel,Cell_SkillIcon+UILabel" },
		{ "Popup_CreatureInfo", "Cell_EquipEquipped(EquipType=WEAPON eLimitKey=eNormal),Cell_EquipEquipped(EquipType=ARMOR eLimitKey=eNormal),Cell_EquipEquipped(EquipType=ACC eLimitKey=eNormal)" },
	};
	static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
	{
		{ "Popup_Setting.SettingTabs", 3 },
		{ "Popup_Setting.SettingObjs", 3 },
		{ "Popup_Setting.LangBtns", 6 },
		{ "Popup_Guide.CallbackBtns", 1 },
		{ "Popup_EquipUpgrade.EquipOptionLabel", 3 },
		{ "Popup_EquipUpgrade.EquipOptionValueLabel", 3 },
		{ "Cell_EquipUpgradeMaterialInfo.EquipOptionLabel", 3 },
		{ "Cell_EquipUpgradeMaterialInfo.EquipOptionValueLabel", 3 },
		{ "Cell_EquipInfo.EquipOptionLabel", 3 },
		{ "Cell_EquipInfo.EquipOptionValueLabel", 3 },
		{ "Cell_CreatureInfoEquip.EquipOptionLabel", 3 },
		{ "Cell_CreatureInfoEquip.EquipOptionValueLabel", 3 },
		{ "Cell_EquipMakeInfo.EquipOptionLabel", 3 },
		{ "Cell_EquipMakeInfo.EquipOptionValueLabel", 3 },
		{ "Popup_EquipMakeDetail.EquipOptionLabel", 3 },
		{ "Popup_EquipMakeDetail.EquipOptionValueLabel", 3 },
		{ "Popup_EquipOptionReset.NowOptionLabels", 2 },
		{ "Popup_EquipOptionReset.ResetOptionLabels", 2 },
		{ "Popup_EquipUpgradeResult.OptionNameLabel", 2 },
		{ "Popup_EquipUpgradeResult.OptionBeforeUpgradeLabel", 2 },
		{ "Popup_EquipUpgradeResult.OptionUpgradeObj", 2 },
		{ "Popup_EquipUpgradeResult.OptionArrowSprite", 2 },
		{ "Popup_SummonResult.oldOptionLabelArr", 2 },
		{ "Popup_SummonResult.newOptionLabelArr", 2 },
	};
	// The asset bundles of the game's resource packs whose prefabs the screens load: placeholders in the device's AssetBundle folder,
	// each loading as the prefab of its name.
	static readonly string[] Bundles = { "EquipManufacture_Spine", "CreatureEquipEffect_Obj", "UI_CreatureUpgrade_Effect", "Creature_Evolution_Effect" };
	static string route;

	static void Main()
	{
		GameServer.Server server = null;
		route = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(route)) route = (server = GameServer.Server.Start()).Url;
		route = route.TrimEnd('/');
		Console.WriteLine("Game server: " + route);
		RegisterPrefabs();
		string bundles = System.IO.Path.Combine(Application.persistentDataPath, "AssetBundle");
		System.IO.Directory.CreateDirectory(bundles);
		foreach (string bundle in Bundles) System.IO.File.WriteAllText(System.IO.Path.Combine(bundles, bundle + ".ab"), "");
		SceneManager.SceneBuilder = Build;
		SceneManager.LoadScene("IntroScene");

		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() => { for (string l; (l = Console.ReadLine()) != null; ) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		// Frames run in real time while the player thinks; a command runs as soon as its line comes.
		for (string line; !lines.IsCompleted; )
		{
			if (!lines.TryTake(out line, (int)(Engine.Step * 1000))) { Engine.Frame(); continue; }
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			string[] cmd = line.Split(new[] { ' ' }, 2);
			string arg = cmd.Length > 1 ? cmd[1].Trim() : "";
			if (cmd[0] == "quit") break;
			try { Run(cmd[0], arg); }
			catch (Exception e) when (e is ArgumentException || e is FormatException) { Console.WriteLine(cmd[0] + ": " + e.Message); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
		}
		if (server != null) server.Dispose();
	}

	// Tells Resources what the game's prefabs carry: a popup's prefab carries the popup's own script, whatever the prefab is named.
	public static void RegisterPrefabs()
	{
		foreach (Type t in typeof(Scene).Assembly.GetTypes())
			if (!t.IsAbstract && !t.ContainsGenericParameters && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(PopupInstance<>))
			{
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				string path = (string)t.BaseType.GetField("_PopupName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				if (path != null) Resources.Scripts[path] = t;
			}
		foreach (KeyValuePair<string, string> p in Prefabs) Resources.Scripts[p.Key] = Script(p.Value);
		foreach (KeyValuePair<string, string> p in Beside)
			if (p.Key.Contains('.')) Resources.FieldBeside[p.Key] = new[] { Script(p.Value) };
			else Resources.Beside[Script(p.Key)] = new[] { Script(p.Value) };
		foreach (KeyValuePair<string, string> p in Children)
			if (p.Key.Contains('.') || p.Value.IndexOfAny(new[] { ',', '+', '(', ':' }) >= 0) Resources.Kids[p.Key] = p.Value.Split(',');
			else Resources.Children[Script(p.Key)] = new[] { Script(p.Value) };
		foreach (KeyValuePair<string, int> p in Lengths) Resources.Lengths[p.Key] = p.Value;
		foreach (KeyValuePair<string, string> p in Groups) Resources.Groups[p.Key] = p.Value;
	}

	static Type Script(string name)
	{
		return typeof(Scene).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType(name, true);
	}

	static void Build(string name)
	{
		if (!Scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded."); return; }
		// A log-out rebuilds the NetworkManager with its own address, so the route is set again with the opening scene.
		if (name == "IntroScene") SingleInstance<NetworkManager>.Instance.ChangeRoute(route);
		GameObject root = new GameObject("UIRoot", typeof(UIRoot));
		GameObject cam = NGUITools.AddChild(root);
		cam.name = "Camera";
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<UICamera>();
		NGUITools.AddChild(root, (GameObject)Resources.Load(Scenes[name]));
	}

	static void Run(string cmd, string arg)
	{
		switch (cmd)
		{
		case "wait":
			Engine.RunFor(float.Parse(arg, CultureInfo.InvariantCulture));
			return;
		case "tap":
			Tap(arg);
			break;
		case "type":
			string[] part = arg.Split(new[] { ' ' }, 2);
			GameObject go = Find(part[0]);
			UIInput input = go == null ? null : go.GetComponentInChildren<UIInput>();
			if (input == null) throw new ArgumentException("no active input '" + part[0] + "'");
			input.value = part.Length > 1 ? part[1] : "";
			EventDelegate.Execute(input.onSubmit);
			break;
		case "screen":
			Show();
			return;
		default:
			Console.WriteLine("commands: tap <object path or name>, tap <object>.<handler>, type <object> <text>, wait <seconds>, screen, quit");
			return;
		}
		// What a tap or a typed text starts (popups, requests) runs for a second before the next line.
		Engine.RunFor(1f);
	}

	// An active object is clicked; "<object>.<handler>" calls the handler that the object's button would call, where the game's
	// prefab wired a button to it ("<object>.<handler> <text>": with the text that the prefab gave it).
	static void Tap(string what)
	{
		GameObject go = Find(what);
		if (go != null) { UICamera.Click(go); return; }
		int space = what.IndexOf(' ');
		object[] args = space < 0 ? new object[0] : new object[] { what.Substring(space + 1) };
		if (space >= 0) what = what.Substring(0, space);
		int dot = what.LastIndexOf('.');
		go = dot > 0 ? Find(what.Substring(0, dot)) : null;
		foreach (MonoBehaviour m in go == null ? new MonoBehaviour[0] : go.GetComponents<MonoBehaviour>())
			for (Type t = m.GetType(); t != null && t.Assembly == typeof(Scene).Assembly; t = t.BaseType)
			{
				MethodInfo handler = t.GetMethod(what.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Length == 0 ? Type.EmptyTypes : new[] { typeof(string) }, null);
				if (handler == null) continue;
				handler.Invoke(m, args);
				return;
			}
		throw new ArgumentException("nothing active to tap named '" + what + "'");
	}

	// By path, else by name: the one in the topmost popup, then the newest.
	static GameObject Find(string what)
	{
		if (what.Contains("/")) return GameObject.Find(what);
		return Object.FindObjectsOfType<Transform>().Where(t => t.name == what || t.name == what + "(Clone)").Select(t => t.gameObject).Reverse().OrderByDescending(Depth).FirstOrDefault();
	}

	static int Depth(GameObject go)
	{
		PopupScript popup = NGUITools.FindInParents<PopupScript>(go);
		return popup == null ? -1 : popup.popupDepth;
	}

	// The Unity scene, the game's scenes, then the popups from the bottom up, each with the text of its active labels.
	static void Show()
	{
		List<Component> owners = new List<Component> { null };
		owners.AddRange(Object.FindObjectsOfType<SceneParent>());
		owners.AddRange(Object.FindObjectsOfType<Common_Popup>().OrderBy(p => Depth(p.gameObject)));
		ILookup<Component, UILabel> labels = Object.FindObjectsOfType<UILabel>().Where(l => l.text.Length > 0)
			.ToLookup(l => (Component)NGUITools.FindInParents<Common_Popup>(l.gameObject) ?? NGUITools.FindInParents<SceneParent>(l.gameObject));
		foreach (Component owner in owners)
		{
			Console.WriteLine(owner == null ? "scene " + SceneManager.GetActiveScene().name : owner is SceneParent s ? "scene " + (s.SceneName ?? s.name) : "popup " + owner.GetType().Name);
			foreach (UILabel l in labels[owner]) Console.WriteLine("  " + l.name + ": " + l.text.Replace("\n", " "));
		}
	}
}
