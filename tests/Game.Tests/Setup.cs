using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The game keeps its singletons in statics, so the tests run one at a time, in a data folder of their own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
	[ModuleInitializer]
	internal static void DataFolder()
	{
		string dir = Path.Combine(AppContext.BaseDirectory, "run-data");
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		// The prefabs as the Player builds them.
		Program.RegisterPrefabs();
	}

	// The engine and the game's singletons as a fresh start finds them, with the UI root that popups open on.
	internal static void Fresh()
	{
		Engine.Reset();
		SingleInstance<NetworkManager>.Instance.Destroy();
		SingleInstance<PopupManager>.Instance.Destroy();
		SingleInstance<ClientDataManager>.Instance.Destroy();
		SingleInstance<GameManager>.Instance.Destroy();
		new GameObject("UIRoot", typeof(UIRoot));
	}
}
