// Stands in for Unity's Application, scenes, PlayerPrefs, Screen, Input, SystemInfo and Profiler on an Android device with no display.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41 }
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Application
	{
		/// <summary>
		/// Always Android here, whatever the host runs; Unity reports the platform the player runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0.0"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string persistentDataPath
		{
			get
			{
				string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "run-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string dataPath { get { return Path.Combine(persistentDataPath, "Data"); } }
		public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }
		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
		/// <summary>
		/// Only logs here; Unity's Application.Quit ends the player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
		/// <summary>
		/// Only logs the url; Unity opens it outside the player.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;
		static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
					data = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
				return data;
			}
		}
		/// <summary>
		/// Writes the file on every SetString, where Unity keeps changes in memory until
		/// PlayerPrefs.Save or a normal quit.
		/// </summary>
		public static void SetString(string key, string value) { Data[key] = value; System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Data)); }
		public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out string v) ? v : defaultValue; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum TouchPhase { Ended = 3 }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}
	public enum KeyCode { Escape = 27 }
	public static class Input
	{
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index)); }
		public static bool GetKey(KeyCode key) { return false; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Linux Host"; } }
		public static string operatingSystem { get { return "Android OS (" + Environment.OSVersion + ")"; } }
	}
	public static class Handheld { public static void Vibrate() { } }
}

namespace UnityEngine.Profiling
{
	public static class Profiler { public static uint GetTotalAllocatedMemory() { return (uint)GC.GetTotalMemory(false); } }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name { get; internal set; } }
	public static class SceneManager
	{
		public static Action<string> SceneBuilder;
		internal static string current = "";
		public static Scene GetActiveScene() { return new Scene { name = current }; }
		public static void LoadScene(string sceneName)
		{
			if (Engine.inFrame) Engine.pendingScene = sceneName; else Load(sceneName);
		}
		internal static void Load(string name)
		{
			foreach (GameObject g in Engine.objects.ToArray())
				if (g.transform.parent == null && !g.keep && !g.asset) Engine.DestroyNow(g);
			current = name;
			SceneBuilder?.Invoke(name);
		}
	}
}
