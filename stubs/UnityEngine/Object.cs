// Stands in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId;
		internal bool destroyed;
		readonly int id = ++nextId;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		static bool Alive(Object o) { return !(o is null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return a is null ? !Alive(b) : b is null ? !Alive(a) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && !Alive(this); }
		public override int GetHashCode() { return id; }
		internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static void DestroyObject(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		/// <summary>
		/// The allowDestroyingAssets argument is ignored in this stub, whereas Unity refuses to
		/// destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { Engine.DestroyNow(obj); }
		/// <summary>
		/// A child object here marks its root to be kept, whereas Unity applies DontDestroyOnLoad
		/// only to root objects and components on them and warns for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { GameObject g = Engine.GO(obj); if (g != null) g.transform.root.gameObject.keep = true; }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
		// The array is of the type asked for, as Unity makes it, so that callers may cast it to that type's array.
		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = Engine.Live(type).ToArray(), typed = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return typed;
		}
		public static Object FindObjectOfType(Type type) { return Engine.Live(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Live(typeof(T)).Cast<T>().ToArray(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool selfActive = true, asset, keep;
		public Transform transform { get; internal set; }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, new Transform(), components) { }
		internal GameObject(string name, Transform t, params Type[] components)
		{
			this.name = name;
			transform = t;
			Engine.Attach(this, t);
			Engine.objects.Add(this);
			foreach (Type c in components) AddComponent(c);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool ActiveChain { get { return selfActive && (transform.parent == null || transform.parent.gameObject.ActiveChain); } }
		public bool active { get { return activeSelf; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (value != selfActive) Engine.ChangeHierarchy(this, () => selfActive = value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ToRect();
			// Asking for a Transform returns the object's existing one in this stub, whereas Unity
			// will not add a second Transform and gives null.
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null && !r.m_Type0.IsAbstract) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			Engine.Attach(this, c);
			return c;
		}
		public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return comps.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return comps.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !ActiveChain) yield break;
			yield return this;
			foreach (Transform c in transform.children.ToArray())
				foreach (GameObject g in c.gameObject.Tree(includeInactive)) yield return g;
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray(); }
		IEnumerable<GameObject> Up()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.ActiveChain) yield return t.gameObject;
		}
		public T GetComponentInParent<T>() { return Up().SelectMany(g => g.comps.OfType<T>()).FirstOrDefault(); }
		public Component GetComponentInParent(Type type) { return Up().SelectMany(g => g.comps).FirstOrDefault(c => type.IsInstanceOfType(c)); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Engine.Send(new[] { this }, methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Engine.Send(Tree(false).ToArray(), methodName, parameter, options); }

		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (g.name != parts[0] || !g.activeInHierarchy || (name.StartsWith("/") && g.transform.parent != null)) continue;
				if (parts.Length == 1) return g;
				Transform t = g.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, enabledCalled, started;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go != null) go.name = value; else base.name = value; } }
		/// <summary>
		/// A tag that is not defined simply compares false here, unlike Unity, which reports an
		/// error for an unknown tag.
		/// </summary>
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return go.GetComponentInParent(type); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, null, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (go != null && go.activeInHierarchy) { if (value) Engine.Enable(this); else Engine.Disable(this); }
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object r = Engine.Call(this, methodName, value, false);
			return r is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
		}
		public void StopCoroutine(IEnumerator routine) { Engine.coroutines.RemoveAll(c => c.owner == this && c.root == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.coroutines.Remove(routine); }
		public void StopCoroutine(string methodName) { Engine.coroutines.RemoveAll(c => c.owner == this && c.method == methodName); }
		public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Timer { owner = this, method = methodName, at = Time.time + time }); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
	}

	public class ScriptableObject : Object { }

	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// The header text is dropped in this stub, whereas Unity keeps it in the attribute's header
	/// field.
	/// </summary>
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Only one required type can be given here, whereas Unity's attribute also takes two or
		/// three, held in m_Type1 and m_Type2.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
