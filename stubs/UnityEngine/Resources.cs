// Stands in for UnityEngine.Resources: prefabs built from the game's classes, blank assets for the rest.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		const int PrefabDepth = 5;
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		// What the game's prefabs carry beyond their names, set by the Player: the script of a prefab not named after it, by path
		// (or by folder, a path ending in '/'; or on the object of a field, "<script>.<field>"), and the scripts that sit beside a script
		// (or its base class) on its object.
		public static readonly Dictionary<string, Type> Scripts = new Dictionary<string, Type>();
		public static readonly Dictionary<Type, Type[]> Beside = new Dictionary<Type, Type[]>();
		// The children that the object of a script (or of its field: "<script>.<field>", or an array field's items) holds, each
		// "<script>[+<script beside>] <field>=<value> ..." (a prefab's path for a field that holds an asset; "name=<name>" alone names
		// the object itself).
		public static readonly Dictionary<string, string[]> Children = new Dictionary<string, string[]>();
		// The child (by name: one made for a field, else a blank one) of a script's object that the object of its field sits in,
		// by "<script>.<field>".
		public static readonly Dictionary<string, string> Under = new Dictionary<string, string>();
		// The prefab (by path) that a GameObject field refers to, by "<script>.<field>".
		// In all these tables a "<script>.<field>" key may also name the field of an object made for a field ("<script>.<field>.<field>"),
		// which goes before the field's own key.
		public static readonly Dictionary<string, string> References = new Dictionary<string, string>();
		// How many objects a field ("<script>.<field>") held: an array's or list's length, each a child named after the field and its
		// index that carries the element's type (and the script that Scripts names for the field), or 0 for a field left empty.
		public static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>();
		// What a script's prefab held beyond its fields (named children, values set), built on the script once its fields are.
		public static readonly Dictionary<Type, Action<Component>> Held = new Dictionary<Type, Action<Component>>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		// The scripts of the objects being built, outermost first.
		static readonly List<Component> building = new List<Component>();
		static readonly Dictionary<string, Type> folders = new Dictionary<string, Type> { { "Sound", typeof(AudioClip) }, { "Font", typeof(Font) }, { "String", typeof(TextAsset) }, { "UI", typeof(TextAsset) }, { "Character", typeof(TextAsset) } };

		public static Object Load(string path)
		{
			string name = path.Split('/').Last();
			return Load(path, ComponentType(name) != null || !folders.TryGetValue(path.Split('/')[0], out Type t) ? typeof(GameObject) : t);
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			if (prefabs.TryGetValue(key, out Object cached) && cached) return cached;
			string name = path.Split('/').Last();
			Object asset;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				Type comp = typeof(Component).IsAssignableFrom(type) && !type.IsAbstract ? type : Scripts.TryGetValue(path, out Type script) ? script : ComponentType(name) ?? Scripts.FirstOrDefault(s => s.Key.EndsWith("/") && path.StartsWith(s.Key)).Value;
				GameObject g = Prefab(name, comp, 0, null, comp == null ? null : comp.Name);
				asset = type == typeof(GameObject) ? g : (Object)g.GetComponent(type);
			}
			else
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				// A text asset that the project ships under Resources/ holds the text of its file.
				string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
				string file = System.IO.Directory.Exists(dir) ? System.IO.Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
				if (asset is TextAsset text && file != null) text.text = System.IO.File.ReadAllText(file);
			}
			return prefabs[key] = asset;
		}
		public static Object[] LoadAll(string path) { return new Object[0]; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		internal static Type ComponentType(string name)
		{
			if (types.TryGetValue(name, out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : 1))
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
				found = all.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters);
				if (found != null) break;
			}
			return types[name] = found;
		}

		static bool Lookup<T>(Dictionary<string, T> table, string path, string key, out T value)
		{
			value = default(T);
			return path != null && table.TryGetValue(path, out value) || table.TryGetValue(key, out value);
		}

		static GameObject Prefab(string name, Type type, int depth, Type with, string path)
		{
			bool ui = type != null && type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == typeof(RectTransform) || f.FieldType.Namespace == "UnityEngine.UI");
			GameObject g = new GameObject(name, ui ? new RectTransform() : new Transform()) { asset = true };
			Component first = type == null ? null : type.IsAssignableFrom(typeof(Transform)) ? g.transform : Add(g, type);
			if (first == null) return g;
			List<Component> own = new List<Component> { first };
			if (with != null) own.Add(Add(g, with));
			for (Type b = first.GetType(); b != null; b = b.BaseType)
				if (Beside.TryGetValue(b, out Type[] more)) own.AddRange(more.Select(m => Add(g, m)).Where(m => m != null));
			foreach (Component c in own)
				if (Children.TryGetValue(c.GetType().Name, out string[] ownKids)) AddChildren(ownKids, g, depth);
			if (depth >= PrefabDepth) return g;
			building.Add(first);
			List<(Transform, string)> boxed = new List<(Transform, string)>();
			foreach (Component c in own)
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(HideInInspector), false)) continue;
					string key = t.Name + "." + f.Name, chain = path + "." + f.Name;
					if (ft.IsArray && Lookup(Children, chain, key, out string[] kids))
					{
						// An array that the prefab filled holds the children made for it.
						Component[] items = AddChildren(kids, g, depth).ToArray();
						Array array = Array.CreateInstance(ft.GetElementType(), items.Length);
						Array.Copy(items, array, items.Length);
						f.SetValue(c, array);
						continue;
					}
					Lookup(Scripts, chain, key, out Type held);
					if ((ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) && f.GetValue(c) == null)
					{
						Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
						Lookup(Lengths, chain, key, out int n);
						System.Collections.IList items = ft.IsArray ? Array.CreateInstance(et, n) : (System.Collections.IList)Activator.CreateInstance(ft);
						for (int i = 0; i < n; i++)
						{
							GameObject item = et == typeof(GameObject) ? Prefab(f.Name + i, held, depth + 1, null, chain) : Prefab(f.Name + i, et, depth + 1, held, chain);
							item.transform.SetParent(g.transform, false);
							object element = et == typeof(GameObject) ? item : (object)item.GetComponent(et);
							if (ft.IsArray) items[i] = element; else items.Add(element);
						}
						f.SetValue(c, items);
						continue;
					}
					if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft) || f.GetValue(c) is Object o && o) continue;
					if (Lookup(Lengths, chain, key, out int none) && none == 0) continue;
					if (ft == typeof(Rigidbody2D)) { f.SetValue(c, g.GetComponent(ft) ?? g.AddComponent(ft)); continue; }
					// A field of the very script of an object above refers to that object, as a part of a prefab refers to its owner.
					Component owner = building.LastOrDefault(b => b.GetType() == ft);
					if (owner != null) { f.SetValue(c, owner); continue; }
					if (ft == typeof(GameObject) && Lookup(References, chain, key, out string reference)) { f.SetValue(c, Load(reference)); continue; }
					GameObject child = ft == typeof(GameObject) ? Prefab(f.Name, held, depth + 1, null, chain) : Prefab(f.Name, ft, depth + 1, held, chain);
					child.transform.SetParent(g.transform, false);
					if (Lookup(Under, chain, key, out string box)) boxed.Add((child.transform, box));
					if (Lookup(Children, chain, key, out kids)) AddChildren(kids, child, depth);
					f.SetValue(c, ft == typeof(GameObject) ? child : (object)child.GetComponent(ft));
				}
			// The objects that sit in another go there once all are made (the other may be one of them).
			foreach ((Transform child, string box) in boxed) child.SetParent(g.transform.Find(box) ?? Box(box, g.transform), false);
			building.Remove(first);
			foreach (Component c in own)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (Held.TryGetValue(t, out Action<Component> build)) build(c);
			return g;
		}

		// A named child of a prefab's object that carries a script, built as a prefab of its own (its fields filled in turn).
		public static T Child<T>(GameObject parent, string name) where T : Component
		{
			GameObject child = Prefab(name, typeof(T), 0, null, typeof(T).Name);
			child.transform.SetParent(parent.transform, false);
			return child.GetComponent<T>();
		}

		static Transform Box(string name, Transform parent)
		{
			GameObject box = new GameObject(name) { asset = true };
			box.transform.SetParent(parent, false);
			return box.transform;
		}

		static List<Component> AddChildren(string[] kids, GameObject parent, int depth)
		{
			List<Component> made = new List<Component>();
			foreach (string kid in kids)
			{
				// "name=<name>" names the object itself, as the prefab named it.
				if (kid.StartsWith("name=")) { parent.name = kid.Substring(5); continue; }
				string[] part = kid.Split(' '), scripts = part[0].Split('+');
				Type type = ComponentType(scripts[0]);
				GameObject child = Prefab(scripts[0], type, depth, scripts.Length > 1 ? ComponentType(scripts[1]) : null, null);
				child.transform.SetParent(parent.transform, false);
				foreach (string[] value in part.Skip(1).Select(v => v.Split('=')))
				{
					FieldInfo f = null;
					for (Type t = type; f == null && t != null; t = t.BaseType) f = t.GetField(value[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
					PropertyInfo p = f == null ? type.GetProperty(value[0]) : null;
					Type vt = f != null ? f.FieldType : p.PropertyType;
					// A value for a field that holds an asset is the path of the prefab that it holds.
					object v = vt.IsEnum ? Enum.Parse(vt, value[1]) : typeof(Object).IsAssignableFrom(vt) ? Load(value[1], vt) : Convert.ChangeType(value[1], vt, System.Globalization.CultureInfo.InvariantCulture);
					if (f != null) f.SetValue(child.GetComponent(type), v); else p.SetValue(child.GetComponent(type), v);
				}
				made.Add(child.GetComponent(type));
			}
			return made;
		}

		static Component Add(GameObject g, Type type)
		{
			if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
			try { return g.AddComponent(type); }
			catch (MissingMethodException) { return null; }
		}
	}
}
