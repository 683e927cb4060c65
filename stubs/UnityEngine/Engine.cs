// Stands in for the Unity player loop: lifecycle calls, coroutines, Invoke, destruction, cloning, Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances time by this fixed step, and Frame runs FixedUpdate exactly once
		/// per frame, whereas Unity takes the frame time from the real clock and runs FixedUpdate
		/// zero or more times per frame at its own fixed timestep.
		/// </summary>
		public const float Step = 1f / 30f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool inFrame;
		static int frames;
		internal static string pendingScene;
		internal class Timer { public MonoBehaviour owner; public string method; public float at; }

		public static void Frame()
		{
			inFrame = true;
			frames++;
			Time.unscaledDeltaTime = Step;
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += Step;
			// Grows by the fixed step each frame and ignores the wall clock, unlike Unity, where
			// it follows real elapsed time.
			Time.realtimeSinceStartup += Step;
			Component[] all = components.ToArray();
			foreach (Component c in all)
				if (!c.started && !c.destroyed && c is MonoBehaviour m && m.isActiveAndEnabled) { c.started = true; Call(c, "Start", null, true); }
			Run(all, "FixedUpdate");
			Physics2D.Simulate();
			Run(all, "Update");
			foreach (Coroutine co in coroutines.ToArray()) if (coroutines.Contains(co)) Resume(co);
			foreach (Timer t in invokes.ToArray())
			{
				if (t.at > Time.time || !invokes.Remove(t)) continue;
				if (t.owner) Call(t.owner, t.method, null, false);
			}
			Run(all, "LateUpdate");
			foreach (var d in timedDestroy.Where(d => d.Key <= Time.time).ToArray()) { timedDestroy.Remove(d); toDestroy.Add(d.Value); }
			while (toDestroy.Count > 0) { Object o = toDestroy[0]; toDestroy.RemoveAt(0); DestroyNow(o); }
			inFrame = false;
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; SceneManagement.SceneManager.Load(s); }
		}

		public static void RunFor(float seconds)
		{
			for (float end = Time.unscaledTime + seconds - Step / 2; Time.unscaledTime < end; Frame())
				System.Threading.SpinWait.SpinUntil(() => HttpCall.pending == 0, (int)(Step * 1000));
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); timedDestroy.Clear();
			pendingScene = null; inFrame = false;
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = 0;
			Time.deltaTime = Time.unscaledDeltaTime = Step;
			Time.timeScale = 1;
			SceneManagement.SceneManager.current = "";
			Physics2D.touching.Clear();
			Physics2D.contacts.Clear();
			Resources.prefabs.Clear();
		}

		static void Run(Component[] all, string method)
		{
			foreach (Component c in all)
				if (c.started && !c.destroyed && c is MonoBehaviour m && Find(c.GetType(), method, 0) != null && m.isActiveAndEnabled) Call(c, method, null, true);
		}

		static MethodInfo Find(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition);
			return methods[key] = found;
		}

		internal static bool Has(Component c, string name) { return Find(c.GetType(), name, 0) != null || Find(c.GetType(), name, 1) != null; }

		internal static object Call(Component c, string name, object arg, bool lifecycle)
		{
			if (!(c is MonoBehaviour)) return null;
			MethodInfo m = lifecycle ? Find(c.GetType(), name, 0) : Find(c.GetType(), name, arg == null ? 0 : 1) ?? Find(c.GetType(), name, arg == null ? 1 : 0);
			if (m == null) return null;
			object r = null;
			try { r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			if (lifecycle && r is IEnumerator en && c is MonoBehaviour mb) StartCoroutine(mb, en, null);
			return r;
		}

		internal static void Send(GameObject[] targets, string name, object arg, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject g in targets)
				foreach (Component c in g.comps.ToArray())
					if (c is MonoBehaviour && Has(c, name)) { any = true; Call(c, name, arg, false); }
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static GameObject GO(Object o) { return o as GameObject ?? (o as Component)?.gameObject; }

		internal static IEnumerable<Object> Live(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type)) return objects.Where(g => g.activeInHierarchy);
			return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed && c.go.activeInHierarchy).Cast<Object>();
		}

		internal static void Attach(GameObject g, Component c)
		{
			c.go = g;
			g.comps.Add(c);
			components.Add(c);
			if (g.activeInHierarchy) Activate(c);
		}

		static void Activate(Component c)
		{
			if (!c.awoken) { c.awoken = true; Call(c, "Awake", null, true); }
			if (c is Behaviour b && b.enabled && !c.destroyed && c.go.activeInHierarchy) Enable(b);
		}

		internal static void Enable(Behaviour b)
		{
			if (b.enabledCalled) return;
			b.enabledCalled = true;
			Call(b, "OnEnable", null, true);
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.enabledCalled) return;
			b.enabledCalled = false;
			Call(b, "OnDisable", null, true);
		}

		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			GameObject[] tree = root.Tree(true).ToArray();
			bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < tree.Length; i++)
			{
				if (tree[i].activeInHierarchy == before[i]) continue;
				foreach (Component c in tree[i].comps.ToArray())
				{
					if (before[i]) { if (c is Behaviour b) Disable(b); if (c is MonoBehaviour m) m.StopAllCoroutines(); }
					else if (tree[i].activeInHierarchy) Activate(c);
				}
			}
		}

		public static void Destroy(Object o, float t)
		{
			if (o is null || o.destroyed) return;
			if (t > 0) timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, o));
			else if (!toDestroy.Contains(o)) toDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is Transform tr) o = tr.gameObject;
			if (o is GameObject g)
			{
				// As Unity does, the whole hierarchy is disabled before any of it is destroyed.
				foreach (GameObject x in g.Tree(true)) foreach (Component c in x.comps.ToArray()) if (c is Behaviour b) Disable(b);
				DestroyTree(g);
				return;
			}
			if (o is Component comp)
			{
				if (comp is Behaviour b && comp.go.activeInHierarchy) Disable(b);
				if (comp is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
					mb.CancelInvoke();
					if (comp.awoken) Call(comp, "OnDestroy", null, true);
				}
				comp.go.comps.Remove(comp);
				components.Remove(comp);
			}
			o.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Transform c in g.transform.children.ToArray()) if (!c.gameObject.destroyed) DestroyTree(c.gameObject);
			foreach (Component c in g.comps.ToArray()) if (!(c is Transform)) DestroyNow(c);
			g.transform.Unlink();
			g.destroyed = g.transform.destroyed = true;
			components.Remove(g.transform);
			objects.Remove(g);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, root = routine, method = method };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			object w = co.wait;
			// What a routine yields is waited for from the next frame on, also when it yielded in this frame's Start or Update.
			if (co.frame == frames) return;
			// Any yielded value other than WaitForSeconds, a Coroutine or an AsyncOperation
			// resumes after the next frame's Update, WaitForEndOfFrame and WaitForFixedUpdate
			// included, unlike Unity, which resumes WaitForEndOfFrame at the end of the same frame
			// and WaitForFixedUpdate after the next physics step.
			if (w is WaitForSeconds ? Time.time >= co.until : w is Coroutine c ? c.done : !(w is AsyncOperation a) || a.isDone) Advance(co);
		}

		static void Advance(Coroutine co)
		{
			co.wait = null;
			while (co.stack.Count > 0)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.stack.Clear(); break; }
				if (!coroutines.Contains(co)) break;
				if (!more) { co.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.frame = frames;
				if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = GO(original);
			if (src == null) return original.ShallowCopy();
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map.ToArray()) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			copy.transform.position = pos ?? src.transform.position;
			copy.transform.rotation = rot ?? src.transform.rotation;
			ChangeHierarchy(copy, () => { foreach (GameObject g in copy.Tree(true)) g.asset = false; });
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			Transform st = src.transform;
			GameObject g = new GameObject(src.name, (Transform)Activator.CreateInstance(st.GetType(), true)) { asset = true, selfActive = src.selfActive, layer = src.layer, tag = src.tag };
			map[src] = g;
			map[st] = g.transform;
			g.transform.localPosition = st.localPosition; g.transform.localRotation = st.localRotation; g.transform.localScale = st.localScale;
			foreach (Component c in src.comps)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				Attach(g, n);
				map[c] = n;
			}
			foreach (Transform child in st.children) CopyTree(child.gameObject, map).transform.SetParent(g.transform, false);
			return g;
		}

		static bool Copied(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.DeclaringType.Assembly == typeof(Engine).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Copied(f)) f.SetValue(to, Map(f.GetValue(from), map, 0));
		}

		static object Map(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
			if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Map(e, map, depth + 1));
				return n;
			}
			// Nested plain objects more than three levels down keep the original's reference
			// instead of getting their own copy, unlike Unity's Instantiate, which copies
			// serialized nested data further down.
			if (depth > 3 || !(t.IsSerializable || t.Assembly == typeof(Engine).Assembly) || t.Namespace == "System") return v;
			object c = RuntimeHelpers.GetUninitializedObject(t);
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsStatic) f.SetValue(c, Map(f.GetValue(v), map, depth + 1));
			return c;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Engine.Step;
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; } = Engine.Step;
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
		/// <summary>
		/// Returns the plain frame step, unlike Unity, which smooths deltaTime over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public class AsyncOperation : YieldInstruction { public virtual bool isDone { get; internal set; } }

	public class Logger { public bool logEnabled { get; set; } = true; }
	public static class Debug
	{
		public static readonly Logger logger = new Logger();
		public static void Log(object message) { if (logger.logEnabled) Console.WriteLine(message); }
		public static void LogWarning(object message) { if (logger.logEnabled) Console.WriteLine("Warning: " + message); }
		/// <summary>
		/// Errors and exceptions print even when logger.logEnabled is false, unlike Unity, where
		/// turning logging off silences every log type.
		/// </summary>
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}
}
