// Stands in for UnityEngine.Resources: prefabs built from the game's classes, blank assets for the rest.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		const int PrefabDepth = 3;
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		// What the game's prefabs carry beyond their names, set by the Player: the script of a prefab not named after it, by path
		// (or by folder, a path ending in '/'), and the scripts that sit beside a script (or its base class) on its object.
		public static readonly Dictionary<string, Type> Scripts = new Dictionary<string, Type>();
		public static readonly Dictionary<Type, Type[]> Beside = new Dictionary<Type, Type[]>();
		// Also the children that no field names, by their parent's script (each named after its own script), and how many elements an
		// array or list field holds ("<script>.<field>"), each a child named after the field and its index.
		public static readonly Dictionary<Type, Type[]> Children = new Dictionary<Type, Type[]>();
		public static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>();
		// The scripts beside the one that a script's field holds (or each of its elements), by "<script>.<field>".
		public static readonly Dictionary<string, Type[]> FieldBeside = new Dictionary<string, Type[]>();
		// Children that no field names under what "<script>.<field>" holds (or under a script's own object, "<script>"), each
		// "[<name>:]<script>[+<script beside>][(<field>=<value> ...)]": named after its script unless named, with the values that
		// its prefab gave the script's fields (a prefab's path for a field that holds one).
		public static readonly Dictionary<string, string[]> Kids = new Dictionary<string, string[]>();
		// The group object (by its name) that what a script's field holds sits in ("<script>.<field>"), where code takes its parent.
		public static readonly Dictionary<string, string> Groups = new Dictionary<string, string>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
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
				GameObject g = Prefab(name, comp, 0);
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

		static GameObject Prefab(string name, Type type, int depth, Type[] with = null)
		{
			bool ui = type != null && type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == typeof(RectTransform) || f.FieldType.Namespace == "UnityEngine.UI");
			GameObject g = new GameObject(name, ui ? new RectTransform() : new Transform()) { asset = true };
			Component first = type == null ? null : type.IsAssignableFrom(typeof(Transform)) ? g.transform : Add(g, type);
			if (first == null) return g;
			List<Component> own = new List<Component> { first };
			for (Type b = first.GetType(); b != null; b = b.BaseType)
				if (Beside.TryGetValue(b, out Type[] more)) own.AddRange(more.Select(m => Add(g, m)).Where(m => m != null));
			if (with != null) own.AddRange(with.Select(m => Add(g, m)).Where(m => m != null));
			if (depth >= PrefabDepth) return g;
			foreach (Component c in own)
				if (Children.TryGetValue(c.GetType(), out Type[] kids))
					foreach (Type k in kids) Prefab(k.Name, k, depth + 1).transform.SetParent(g.transform, false);
			foreach (Component c in own) AddKids(g, c.GetType().Name, depth);
			foreach (Component c in own)
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(HideInInspector), false)) continue;
					FieldBeside.TryGetValue(t.Name + "." + f.Name, out Type[] held);
					if ((ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) && f.GetValue(c) == null)
					{
						Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
						Lengths.TryGetValue(t.Name + "." + f.Name, out int n);
						System.Collections.IList items = ft.IsArray ? Array.CreateInstance(et, n) : (System.Collections.IList)Activator.CreateInstance(ft);
						for (int i = 0; i < n; i++)
						{
							object item = Child(g, f.Name + i, et, depth, held);
							if (ft.IsArray) items[i] = item; else items.Add(item);
							if (item != null) AddKids(item is Component ic ? ic.gameObject : (GameObject)item, t.Name + "." + f.Name, depth + 1);
						}
						f.SetValue(c, items);
						continue;
					}
					if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft) || f.GetValue(c) is Object o && o) continue;
					if (ft == typeof(Rigidbody2D)) { f.SetValue(c, g.GetComponent(ft) ?? g.AddComponent(ft)); continue; }
					object made = Child(Groups.TryGetValue(t.Name + "." + f.Name, out string group) ? Group(g, group) : g, f.Name, ft, depth, held);
					f.SetValue(c, made);
					if (made != null) AddKids(made is Component mc ? mc.gameObject : (GameObject)made, t.Name + "." + f.Name, depth + 1);
				}
			return g;
		}

		// A child of the prefab for a field: a blank object for a GameObject, else one carrying the field's type.
		static object Child(GameObject parent, string name, Type type, int depth, Type[] with)
		{
			// A GameObject field's object carries the scripts that the table gives it, if any.
			bool blank = type == typeof(GameObject);
			GameObject child = blank && with != null ? Prefab(name, with[0], depth + 1, with.Skip(1).ToArray()) : Prefab(name, blank ? null : type, depth + 1, with);
			child.transform.SetParent(parent.transform, false);
			return type == typeof(GameObject) ? child : (object)child.GetComponent(type);
		}

		static void AddKids(GameObject g, string key, int depth)
		{
			if (!Kids.TryGetValue(key, out string[] specs)) return;
			foreach (string spec in specs)
			{
				string[] part = spec.TrimEnd(')').Split('('), named = part[0].Split(':');
				Type[] types = named.Last().Split('+').Select(ComponentType).ToArray();
				GameObject kid = Prefab(named.Length > 1 ? named[0] : types[0].Name, types[0], depth + 1, types.Skip(1).ToArray());
				kid.transform.SetParent(g.transform, false);
				foreach (string[] set in part.Skip(1).SelectMany(p => p.Split(' ')).Select(p => p.Split('=')))
				{
					FieldInfo f = null;
					for (Type t = types[0]; f == null && t != null; t = t.BaseType) f = t.GetField(set[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
					object value = f.FieldType.IsEnum ? Enum.Parse(f.FieldType, set[1]) : typeof(Object).IsAssignableFrom(f.FieldType) ? Load(set[1], f.FieldType) : Convert.ChangeType(set[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture);
					f.SetValue(kid.GetComponent(types[0]), value);
				}
			}
		}

		static GameObject Group(GameObject parent, string name)
		{
			Transform group = parent.transform.Find(name);
			if (group != null) return group.gameObject;
			GameObject made = new GameObject(name) { asset = true };
			made.transform.SetParent(parent.transform, false);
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
