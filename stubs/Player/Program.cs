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
	// the script of a prefab not named after it (or of a folder's prefabs), then the scripts beside a script on its object.
	static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>
	{
		{ "Prefabs/UI/Popup/Common/Popup_Panel", "PopupScript" },
		{ "Prefabs/UI/Popup/Common/Popup_Bg", "UISprite" },
		{ "SpineAni/ChaSkeletonAnimation", "SkeletonAnimation" },
		{ "Prefabs/Particle/", "ParticleControl" },
		{ "Prefabs/UI/Common/Cell_ItemDefault", "Cell_ItemDefaultInfo" },
		{ "Prefabs/PlayGame/Stage/StageMaker/", "StageBgEffect" },
		{ "BattleTextEvent_Spine", "SkeletonAnimation" },
		{ "LevelUp_Spine", "SkeletonAnimation" },
		{ "Prefabs/PlayGame/DamageUILabel", "DamageLabelScript" },
		{ "Prefabs/PlayGame/ThrowSpineObject", "ThrowObject" },
		{ "Prefabs/UI/Popup/Bg_Status", "BgStatusScript" },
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
		{ "Cell_ItemDefaultInfo", "UISprite" },
		{ "Popup_Guide", "UISprite" },
		{ "Popup_CreatureInfo", "Cell_CreatureRarity" },
		{ "Popup_CreatureInfo.BgCommentSprite", "TweenAlpha" },
		{ "Popup_CreatureInfo.CreatureLockBtn", "UISprite" },
		{ "Cell_CreatureType", "UIButton" },
		{ "CommonPrice", "UIWidget" },
		{ "WorldMapScene", "WorldMapObj" },
		{ "PlayGameScene", "SceneControlMaker" },
		{ "FollowCamera", "Camera" },
		{ "UIButton", "BoxCollider" },
		{ "SceneControlData.SkillUIObjPrefab", "Cell_SkillIcon" },
		{ "CreatureBasicInfo.AttackObj", "BoxCollider2D" },
		{ "CharacterEnter.stageParentObj", "UIPanel" },
		{ "CreatureBasicInfo.CreatureStand", "BoxCollider2D" },
		{ "WorldMapMapObj", "SkeletonAnimation" },
		{ "WorldMapMapObj.MapWidget", "UIButton" },
		{ "Popup_StageInfo.StageInfoBg", "TweenPosition" },
		{ "Popup_StageInfo.StageListBg", "TweenPosition" },
	};
	// The children that the object of a prefab's field held, or the elements of an array field ("<script>.<field>"), or the object
	// carrying a script ("<script>"): "<name>[:<script>] <field>=<value> ...".
	static readonly Dictionary<string, string[]> Children = new Dictionary<string, string[]>
	{
		{ "WorldMapObj.MapScroll", new[] { "Lobby:WorldMapMapObj AreaNo=0", "Area1:WorldMapMapObj AreaNo=1" } },
		{ "Popup_StageInfo.StageListBg", new[] { "StageList:UltimateScroll MaxPerLine=1" } },
		{ "Popup_Battle.CreatureTeamBg", new[] { "TeamBg" } },
		{ "PlayGameScene", new[] { "RootBasic", "ObjLayer" } },
		{ "ShineEffect", new[] { "LightSprite:UISprite" } },
		{ "Popup_CreatureInfo", new[] { "UpgradeLabelArea/UpgradeLabel:UILabel" } },
		{ "Popup_Guide", new[] { "CallbackBtn1/Label:UILabel", "CallbackBtn2/Label:UILabel" } },
		{ "Popup_Guide.CallbackBtns", new[] { "CallbackBtn1:UIButton", "CallbackBtn2:UIButton" } },
		{ "GlobalNavigation", new[] { "GOLD", "CASH", "GARNET", "STAMINA" }.Select(r => r + ":UserResource ResourceType=" + r).ToArray() },
		{ "SceneControlData.EffectPanelTransform", new[] { "EffectObjectArea", "DamageLabelCanvas/Canvas", "ThrowObject", "InfoTextArea", "EtcEffectArea" } },
		{ "SceneControlData.UserBuffGrid", new[] { "BuffSkillUi:UIGrid" } },
		{ "StageBgEffect.Layer1", new[] { "Ground_Grid/Ground:BoxCollider2D layer=Ground size=100000,200 offset=0,-333" } },
		{ "InterfaceCreature.interfaceText", Enumerable.Range(1, 3).Select(i => "Text" + i + ":InfoText").ToArray() },
		{ "InterfaceGiantArea.SkillSpriteArr", new[] { "Action1:UISprite", "Action2:UISprite", "Skill:UISprite" } },
		{ "CreatureBasicInfo.soundVoice", new[] { "Voice1:AudioSource", "Voice2:AudioSource" } },
		{ "Popup_StageResult.expArea", new[] { "ExpBg/ExpGage:UISprite", "LvLabel:UILabel", "NickLabel:UILabel", "ExpValueLabel:UILabel", "ExpLabel:UILabel" } },
		{ "Popup_StageResult.goldArea", new[] { "GoldValueLabel:UILabel", "GoldSprite:UISprite" } },
		{ "Popup_StageResult.starArea", Enumerable.Range(1, 3).SelectMany(i => new[] { "StarBg" + i + "Sprite/StarSprite:UISprite", "StarBg" + i + "Sprite/StarParticle:ParticleControl" }).ToArray() },
		{ "BattleData.Cha1DataInfoLabels", new[] { "Damage", "Critical", "Recover", "Damaged", "Block" }.Select(n => "Cha1" + n + ":UILabel").ToArray() },
		{ "BattleData.Cha2DataInfoLabels", new[] { "Damage", "Critical", "Recover", "Damaged", "Block" }.Select(n => "Cha2" + n + ":UILabel").ToArray() },
		{ "BattleData.Cha3DataInfoLabels", new[] { "Damage", "Critical", "Recover", "Damaged", "Block" }.Select(n => "Cha3" + n + ":UILabel").ToArray() },
		{ "Popup_StageResult.DecoSprite", new[] { "Deco1:UISprite", "Deco2:UISprite" } },
		{ "Popup_StageResult.DecoAction", new[] { "Deco1:Common_Action", "Deco2:Common_Action" } },
		{ "Popup_StageResult.starToolTip", Enumerable.Range(1, 3).Select(i => "Star" + i + ":StageClearStarTooltip").ToArray() },
		{ "Popup_StageResult.BattleDataInfos", Enumerable.Range(0, 4).Select(i => "BattleData" + i + ":Common_Cached").ToArray() },
		{ "BossHpArea.hpEffectList", Enumerable.Range(1, 5).Select(i => "Line" + i + ":UISprite").ToArray() },
		{ "WaveArea.wavePointArr", Enumerable.Range(1, 5).Select(i => "Wave" + i + ":WavePoint").ToArray() },
		{ "WaveArea.waveSpriteArr", Enumerable.Range(1, 5).Select(i => "Wave" + i + "Sprite:UISprite").ToArray() },
		{ "WaveArea.waveWayArr", Enumerable.Range(1, 5).Select(i => "Way" + i + ":UISprite").ToArray() },
		{ "InterFace.interfaceAreaList", new[] { "Area1:InterfaceArea", "Area2:InterfaceArea" } },
		{ "DragonArea.boneSpriteArr", Enumerable.Range(1, 12).Select(i => "Bone" + i + ":UISprite").ToArray() },
		{ "Popup_PriceAnimation.Prices", new[] { "Price:CommonPrice" } },
		{ "Popup_PriceAnimation.Positions", new[] { "Price:TweenPosition" } },
		{ "Popup_PriceAnimation.Alphas", new[] { "Price:TweenAlpha" } },
	};
	// The values that a prefab set on the object of a field, and the fields that refer to another field's object ("" the script's own,
	// "^" the object above carrying the field's type).
	static readonly Dictionary<string, string> Values = new Dictionary<string, string>
	{
		{ "CreatureBasicInfo.AttackObj", "BoxCollider2D.isTrigger=True" },
		{ "CreatureBasicInfo.CreatureCol", "isTrigger=True" },
		{ "CreatureBasicInfo.CreatureStand", "BoxCollider2D.size=100,100 BoxCollider2D.offset=0,50" },
		{ "CreatureBasicInfo.CharacterGroundCheck", "localPosition=0,-20" },
		{ "ThrowObject.boxCol", "isTrigger=True" },
		{ "ThrowObject.circleCol", "isTrigger=True" },
		{ "Popup_StageResult.ArenaResultSprite", "spriteName=success" },
		{ "SceneControlData.StagePause", "buttonKind=PAUSE" },
		{ "Remover.groundRemover", "isTrigger=True" },
		{ "Remover.leftRemover", "isTrigger=True" },
		{ "Remover.rightRemover", "isTrigger=True" },
	};
	static readonly Dictionary<string, string> SameAs = new Dictionary<string, string>
	{
		{ "CreatureBasicInfo.AttackCol", "AttackObj" },
		{ "CreatureBasicInfo.CreatureCol", "skeletonAnimation" },
		{ "CreatureBasicInfo.PhysicCol", "" },
		{ "CreatureBasicInfo.creatureTransform", "" },
		{ "ThrowObject.boxCol", "" },
		{ "ThrowObject.circleCol", "" },
		{ "ThrowObject.throwPhysicCol", "throwPhysicObj" },
		{ "ThrowObject.thisTransform", "" },
		{ "ThrowCreatureBasic.thisThrowObj", "^" },
		{ "Popup_CreatureInfo.UpgradeLabel", "UpgradeLabelArea/UpgradeLabel" },
	};
	// The project's layer collision matrix: the pairs of layers that do not touch.
	static readonly string[][] IgnoredLayers = { new[] { "PhysicCharacter", "Ground" }, new[] { "PhysicMonster", "Ground" } };
	// The scripts that hold the objects of a scene (each object of their fields built as deep as a prefab of its own); the scene's
	// one-of-a-kind objects, which its other objects refer to; the scripts that the game only makes at run time, which no prefab holds.
	static readonly string[] SceneHolders = { "SceneControlData", "InterFace" };
	static readonly string[] SceneObjects = { "BattleChainEffect", "BattleTimer", "BossHpArea", "CharacterEnter", "ColorEffect", "CutinPlay", "FastButton", "FollowCamera",
		"GiantBehindArea", "GiantCameraAction", "GiantStartEffect", "InterFace", "MonsterInfoAlert", "MonsterSpawn", "Remover", "SkillCameraAction", "SkillRangeEffect",
		"StageTitle" };
	static readonly string[] RuntimeOnly = { "CreatureBasic", "StageBgEffect" };
	// The art bundles that a device holds after the game's download, as far as the game's screens can not do without them: placeholder
	// files in the data folder, whose assets are the blank ones that Resources builds.
	static readonly string[] ArtBundles = { "BattleTextEvent_Spine", "LevelUp_Spine" };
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
		foreach (string b in ArtBundles) System.IO.File.WriteAllBytes(System.IO.Path.Combine(bundles, b + ".ab"), new byte[0]);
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
			if (p.Key.Contains(".")) Resources.FieldBeside[p.Key] = new[] { Script(p.Value) };
			else Resources.Beside[Script(p.Key)] = new[] { Script(p.Value) };
		foreach (KeyValuePair<string, string[]> p in Children) Resources.Children[p.Key] = p.Value;
		foreach (KeyValuePair<string, string> p in Values) Resources.Values[p.Key] = p.Value;
		foreach (KeyValuePair<string, string> p in SameAs) Resources.SameAs[p.Key] = p.Value;
		foreach (string[] pair in IgnoredLayers) Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(pair[0]), LayerMask.NameToLayer(pair[1]));
		foreach (string s in SceneHolders) Resources.SceneHolders.Add(Script(s));
		foreach (string s in SceneObjects) Resources.SceneObjects.Add(Script(s));
		foreach (string s in RuntimeOnly) Resources.RuntimeOnly.Add(Script(s));
	}

	static Type Script(string name)
	{
		return typeof(Scene).Assembly.GetType(name) ?? typeof(Camera).Assembly.GetType("UnityEngine." + name, true);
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
	// prefab wired a button to it.
	static void Tap(string what)
	{
		GameObject go = Find(what);
		if (go != null) { UICamera.Click(go); return; }
		// A handler that the prefab gave an argument is tapped as "<object>.<handler> <argument>": a text, or the object of that name.
		string[] call = what.Split(new[] { ' ' }, 2);
		int dot = call[0].LastIndexOf('.');
		go = dot > 0 ? Find(call[0].Substring(0, dot)) : null;
		foreach (MonoBehaviour m in go == null ? new MonoBehaviour[0] : go.GetComponents<MonoBehaviour>())
			for (Type t = m.GetType(); t != null && t.Assembly == typeof(Scene).Assembly; t = t.BaseType)
			{
				MethodInfo handler = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(h => h.Name == call[0].Substring(dot + 1) && h.GetParameters().Length == call.Length - 1);
				if (handler == null) continue;
				Type arg = call.Length > 1 ? handler.GetParameters()[0].ParameterType : null;
				GameObject named = arg == null || arg == typeof(string) ? null : Find(call[1]);
				handler.Invoke(m, arg == null ? null : new[] { arg == typeof(string) ? call[1] : arg == typeof(GameObject) ? named : (object)named?.GetComponent(arg) });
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
