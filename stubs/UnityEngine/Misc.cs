// Stands in for Unity's rendering, audio, particle, asset, 3D collider, social and Android parts: plain holders of what is set on them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class Texture : Object { }
	public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		byte[] data = new byte[0];
		internal Texture2D() { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }
		public bool LoadImage(byte[] bytes) { data = bytes ?? new byte[0]; return data.Length > 0; }
		/// <summary>
		/// Gives back the bytes passed to LoadImage unchanged, with no decoding or re-encoding as
		/// in Unity, so EncodeToJPG returns the same bytes and ignores quality.
		/// </summary>
		public byte[] EncodeToPNG() { return data; }
		public byte[] EncodeToJPG(int quality = 75) { return data; }
	}
	public class Sprite : Object { }
	public class Shader : Object
	{
		/// <summary>
		/// Gives a new shader for any name, unlike Unity, which returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		readonly Dictionary<string, float> props = new Dictionary<string, float>();
		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; renderQueue = source.renderQueue; }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 2000;
		public void SetFloat(string n, float f) { props[n] = f; }
	}
	public class Renderer : Component
	{
		Material[] mats = { };
		public bool enabled { get; set; } = true;
		public Material material { get { if (mats.Length == 0) mats = new[] { new Material((Shader)null) }; return mats[0]; } set { mats = new[] { value }; } }
		public Material[] materials { get { return mats; } set { mats = value; } }
		public int sortingOrder { get; set; }
	}
	public class MeshRenderer : Renderer { }

	public enum CameraClearFlags { SolidColor = 2, Depth = 3 }
	public class Camera : Behaviour
	{
		/// <summary>
		/// Falls back to any enabled camera when none is tagged MainCamera, unlike Unity, which
		/// then returns null.
		/// </summary>
		public static Camera main { get { Camera[] all = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault(); } }
		public float orthographicSize { get; set; } = 1;
		public bool orthographic { get; set; } = true;
		public float fov { get; set; } = 60;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			return new Vector3((l.x / w + 1) / 2 * Screen.width, (l.y / h + 1) / 2 * Screen.height, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			return transform.TransformPoint(new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z));
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray { origin = ScreenToWorldPoint(p) }; }
	}
	public struct Ray { public Vector3 origin; }

	public class AudioClip : Object { public float length { get; set; } }
	public class AudioListener : Behaviour { }
	public partial class AudioSource : Behaviour
	{
		float startedAt = float.NegativeInfinity;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public float maxDistance { get; set; } = 500;
		public float spread { get; set; }
		public float spatialBlend { get; set; }
		public bool isPlaying { get { return clip != null && (loop ? startedAt > float.NegativeInfinity : Time.unscaledTime < startedAt + clip.length); } }
		public void Play() { startedAt = Time.unscaledTime; }
		public void Stop() { startedAt = float.NegativeInfinity; }
		/// <summary>
		/// Ignores both arguments and has no effect, unlike Unity, where it plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
	}

	public class ParticleSystem : Component
	{
		public float startLifetime { get; set; } = 1;
		public bool loop { get; set; }
		public Color startColor { get; set; } = Color.white;
		public void Play() { }
		public void Stop() { }
	}

	public class TextAsset : Object
	{
		public string text { get; set; } = "";
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}
	public class Font : Object { }
	public class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path) { return System.IO.File.Exists(path) ? new AssetBundle { name = System.IO.Path.GetFileName(path) } : null; }
		public T LoadAsset<T>(string name) where T : Object { return Resources.Load<T>(name); }
		public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		// A Java object's field that holds a Java object gives a plain one (the activity of the player, ...).
		public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
		public void Dispose() { }
	}
	public delegate void AndroidJavaRunnable();
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

	public static class Social
	{
		// The device's social platform: Play Games (stubs/Platform/GooglePlayGames) sets itself here as the Android build does.
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
	}

	public class Collider : Component { public bool enabled { get; set; } = true; }
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string id { get; }
		void Authenticate(Action<bool> callback);
	}
	public interface ISocialPlatform { ILocalUser localUser { get; } }
}
