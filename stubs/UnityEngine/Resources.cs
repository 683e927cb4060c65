// Stands in for UnityEngine.Resources: prefabs built from the game's classes, blank assets for the rest.
using System;
using System.Collections;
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
		// (or by folder, a path ending in '/'), and the scripts that sit beside a script (or its base class) on its object.
		public static readonly Dictionary<string, Type> Scripts = new Dictionary<string, Type>();
		public static readonly Dictionary<Type, Type[]> Beside = new Dictionary<Type, Type[]>();
		// By "<script>.<field>": the scripts beside the field's own on the object that the field holds, and the children that object
		// held (by "<script>", those of the object carrying the script), each "<name>:<script> <field>=<value> ..." built as a prefab
		// of its own.
		public static readonly Dictionary<string, Type[]> FieldBeside = new Dictionary<string, Type[]>();
		public static readonly Dictionary<string, string[]> Children = new Dictionary<string, string[]>();
		// By "<script>.<field>": the values that the prefab set on the field's object ("[<script>.]<member>=<value> ..."), and the
		// field that refers to the object of another field of the script ("" for the script's own object, "^" for the object above
		// it that carries the field's type).
		public static readonly Dictionary<string, string> Values = new Dictionary<string, string>();
		public static readonly Dictionary<string, string> SameAs = new Dictionary<string, string>();
		// Scripts that hold the objects of a scene: each object of their fields is built as deep as a prefab of its own. The scene's
		// one-of-a-kind objects: a field of such a type anywhere in the scene refers to the holder's object, and outside a scene (a
		// prefab can not refer to a scene's objects) stays empty. The scripts that the game only makes at run time: fields of those
		// types stay empty.
		public static readonly HashSet<Type> SceneHolders = new HashSet<Type>();
		public static readonly HashSet<Type> SceneObjects = new HashSet<Type>();
		public static readonly HashSet<Type> RuntimeOnly = new HashSet<Type>();
		// By "<script>.<field>": how many objects the field held where the Children table names none (an array's or list's length,
		// each carrying the element's type and the field's FieldBeside scripts), 0 for a field that the prefab left empty; and the child
		// (by name: one made for a field, else a blank one) of the script's object that the field's object sits in.
		public static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>();
		public static readonly Dictionary<string, string> Under = new Dictionary<string, string>();
		// What a script's prefab held beyond its fields (named children, values set), built on the script once its fields are.
		public static readonly Dictionary<Type, Action<Component>> Held = new Dictionary<Type, Action<Component>>();
		// The scripts of the objects being built, outermost first.
		static readonly List<Component> building = new List<Component>();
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
				GameObject g = Prefab(name, comp, 0, null);
				Owners(g);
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

		static GameObject Prefab(string name, Type type, int depth, string field, Type[] holders = null)
		{
			bool ui = type != null && type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == typeof(RectTransform) || f.FieldType.Namespace == "UnityEngine.UI");
			GameObject g = new GameObject(name, ui ? new RectTransform() : new Transform()) { asset = true };
			Component first = type == null ? null : type.IsAssignableFrom(typeof(Transform)) ? g.transform : Add(g, type);
			List<Component> own = new List<Component>();
			if (first != null) own.Add(first);
			for (Type b = first == null ? null : first.GetType(); b != null; b = b.BaseType)
				if (Beside.TryGetValue(b, out Type[] more)) own.AddRange(more.Select(m => Add(g, m)).Where(m => m != null));
			if (field != null && FieldBeside.TryGetValue(field, out Type[] beside)) own.AddRange(beside.Select(m => Add(g, m)).Where(m => m != null));
			foreach (string key in own.Select(c => c.GetType().Name).Append(field))
				if (key != null && Children.TryGetValue(key, out string[] children))
					foreach (string spec in children) Child(spec, g);
			if (own.Count > 0 && depth < PrefabDepth) Fill(g, own, depth, holders);
			return g;
		}

		// The objects of the fields of the object's scripts, as the prefab held them.
		static void Fill(GameObject g, List<Component> own, int depth, Type[] holders)
		{
			building.Add(own[0]);
			List<(Transform, string)> boxed = new List<(Transform, string)>();
			foreach (Component c in own)
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (!Kept(f)) continue;
					string key = Key(c.GetType(), t, f.Name);
					// The prefab's list replaces an empty one that the script made with new, as Unity's deserialising does.
					if ((ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) && (f.GetValue(c) == null || f.GetValue(c) is IList empty && empty.Count == 0 && (Children.ContainsKey(key) || Lengths.ContainsKey(key)))) { f.SetValue(c, Elements(g, ft, key, depth)); continue; }
					// An array that the script sizes itself has its slots filled, as the prefab filled them.
					if (ft.IsArray && f.GetValue(c) is Array slots && (ft.GetElementType() == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft.GetElementType())))
						for (int i = 0; i < slots.Length; i++)
							if (!(slots.GetValue(i) is Object e && e))
							{
								GameObject slot = Prefab(f.Name + i, ft.GetElementType() == typeof(GameObject) ? null : ft.GetElementType(), depth + 1, null);
								slot.transform.SetParent(g.transform, false);
								slots.SetValue(ft.GetElementType() == typeof(GameObject) ? slot : (object)slot.GetComponent(ft.GetElementType()), i);
							}
					// A component that the script made with new sits on no object: the prefab's own replaces it, as Unity's does.
					if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft) || f.GetValue(c) is Object o && o && !(o is Component made && made.go == null) || RuntimeOnly.Any(r => r.IsAssignableFrom(ft)) || holders == null && !Holds(c, holders) && SceneObjects.Contains(ft)) continue;
					if (Lengths.TryGetValue(key, out int none) && none == 0) continue;
					if (ft == typeof(Rigidbody2D)) { f.SetValue(c, g.GetComponent(ft) ?? g.AddComponent(ft)); continue; }
					// A field of the very script of an object above refers to that object, as a part of a prefab refers to its owner.
					Component owner = building.LastOrDefault(b => b.GetType() == ft);
					if (owner != null) { f.SetValue(c, owner); continue; }
					// A field that refers to the object above it is set by Owners once the whole prefab is built.
					if (SameAs.TryGetValue(key, out string same) && same == "^") continue;
					GameObject child = same == null ? null : same == "" ? g : g.transform.Find(same).gameObject;
					if (child != null && ft != typeof(GameObject) && child.GetComponent(ft) == null) Add(child, ft);
					if (child == null)
					{
						child = Prefab(f.Name, ft == typeof(GameObject) ? null : ft, Holds(c, holders) ? 0 : depth + 1, key, Holds(c, holders) ? (holders ?? Type.EmptyTypes).Append(c.GetType()).ToArray() : holders);
						child.transform.SetParent(g.transform, false);
					}
					if (Values.TryGetValue(key, out string values)) Set(child, ft == typeof(GameObject) ? null : child.GetComponent(ft), values.Split(' '));
					if (Under.TryGetValue(key, out string box)) boxed.Add((child.transform, box));
					f.SetValue(c, ft == typeof(GameObject) ? child : (object)child.GetComponent(ft));
				}
			// The objects that sit in another go there once all are made (the other may be one of them).
			foreach ((Transform child, string box) in boxed)
				child.SetParent(g.transform.Find(box) ?? Box(box, g.transform), false);
			foreach (Component c in own) if (Holds(c, holders)) Share(c);
			building.Remove(own[0]);
			foreach (Component c in own)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (Held.TryGetValue(t, out Action<Component> build)) build(c);
		}

		// A field's key, "<script>.<field>": the prefab of a script holds its own objects for the fields that it inherits, so its own
		// name goes before that of the class declaring the field where a table names it.
		static string Key(Type script, Type declaring, string field)
		{
			string own = script.Name + "." + field;
			bool named = Children.ContainsKey(own) || Lengths.ContainsKey(own) || Values.ContainsKey(own) || SameAs.ContainsKey(own) || Under.ContainsKey(own) || FieldBeside.ContainsKey(own);
			return script != declaring && named ? own : declaring.Name.Split('`')[0] + "." + field;
		}

		static Transform Box(string name, Transform parent)
		{
			Transform box = Prefab(name, null, 0, null).transform;
			box.SetParent(parent, false);
			return box;
		}

		// A named child of a prefab's object that carries a script, built as a prefab of its own (its fields filled in turn).
		public static T Child<T>(GameObject parent, string name) where T : Component
		{
			GameObject child = Prefab(name, typeof(T), 0, null);
			child.transform.SetParent(parent.transform, false);
			return child.GetComponent<T>();
		}

		// A field that refers to the object above it carrying its type ("^" in SameAs) gets that one.
		static void Owners(GameObject root)
		{
			foreach (Component c in root.GetComponentsInChildren<Component>(true))
				for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (SameAs.TryGetValue(t.Name.Split('`')[0] + "." + f.Name, out string same) && same == "^" && c.transform.parent != null)
							f.SetValue(c, c.transform.parent.GetComponentInParent(f.FieldType));
		}

		// A field that the prefab keeps: public or [SerializeField]; one hidden from the inspector is set at run time, unless it is
		// marked [SerializeField] as well.
		static bool Kept(FieldInfo f)
		{
			bool serialized = f.IsDefined(typeof(SerializeField), false);
			return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || serialized) && (serialized || !f.IsDefined(typeof(HideInInspector), false));
		}

		static IEnumerable<FieldInfo> Serialized(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Kept(f) && typeof(Component).IsAssignableFrom(f.FieldType))
						yield return f;
		}

		// Every field in the scene of one of its one-of-a-kind objects' types refers to the holder's object, and the copy that was
		// built for the field goes.
		static void Share(Component holder)
		{
			Dictionary<Type, Component> one = Serialized(holder.GetType()).Where(f => SceneObjects.Contains(f.FieldType))
				.Select(f => f.GetValue(holder) as Component).Where(c => c != null).ToDictionary(c => c.GetType());
			foreach (Component c in holder.GetComponentsInChildren<Component>(true))
				foreach (FieldInfo f in Serialized(c.GetType()))
					if (!c.destroyed && one.TryGetValue(f.FieldType, out Component shared) && f.GetValue(c) is Component copy && copy != shared)
					{
						f.SetValue(c, shared);
						Engine.DestroyNow(copy.gameObject);
					}
		}

		// A holder within a holder of its own type holds nothing more, so that the building ends.
		static bool Holds(Component c, Type[] holders) { return SceneHolders.Contains(c.GetType()) && (holders == null || !holders.Contains(c.GetType())); }

		// An array or list field holds the children that the Children table gives for it (none if it gives none).
		static object Elements(GameObject g, Type ft, string key, int depth)
		{
			Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
			IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
			if (Children.TryGetValue(key, out string[] specs))
				foreach (string spec in specs)
				{
					GameObject child = Child(spec, g);
					list.Add(et == typeof(GameObject) ? child : (object)child.GetComponent(et));
				}
			else if (Lengths.TryGetValue(key, out int n))
				for (int i = 0; i < n; i++)
				{
					GameObject child = Prefab(key.Split('.')[1] + i, et == typeof(GameObject) ? null : et, depth + 1, key);
					child.transform.SetParent(g.transform, false);
					list.Add(et == typeof(GameObject) ? child : (object)child.GetComponent(et));
				}
			if (!ft.IsArray) return list;
			Array array = Array.CreateInstance(et, list.Count);
			list.CopyTo(array, 0);
			return array;
		}

		// "<path>[:<script>] <field>=<value> ...": a child (at a path of names) of its own, carrying the script with the values its
		// prefab set; a child of that path made before (for another field) gets the script beside its own.
		static GameObject Child(string spec, GameObject parent)
		{
			string[] parts = spec.Split(' ');
			string[] head = parts[0].Split(':');
			Type type = head.Length > 1 ? ComponentType(head[1]) : null;
			string[] path = head[0].Split('/');
			foreach (string step in path.Take(path.Length - 1))
			{
				Transform next = parent.transform.Find(step);
				if (next == null) next = Box(step, parent.transform);
				parent = next.gameObject;
			}
			Transform made = parent.transform.Find(path.Last());
			GameObject g = made != null ? made.gameObject : Prefab(path.Last(), type, 0, null);
			if (made != null && type != null && g.GetComponent(type) == null) Fill(g, new List<Component> { Add(g, type) }, 0, null);
			g.transform.SetParent(parent.transform, false);
			Set(g, type == null ? null : g.GetComponent(type), parts.Skip(1));
			return g;
		}

		// "[<script>.]<member>=<value>": a field or property of the given component (else of the script named, else of any of the
		// object's components, the object or its transform); numbers, names of enums and layers, and vectors as "x,y[,z]".
		static void Set(GameObject g, Component c, IEnumerable<string> values)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (string value in values)
			{
				string[] kv = value.Split('=');
				string[] name = kv[0].Split('.');
				IEnumerable<object> targets = name.Length > 1 ? new object[] { g.GetComponent(ComponentType(name[0])) } : new object[] { c }.Concat(g.comps).Append(g).Append(g.transform);
				foreach (object target in targets.Where(x => x != null))
				{
					FieldInfo f = target.GetType().GetField(name.Last(), all);
					PropertyInfo p = f == null ? target.GetType().GetProperty(name.Last(), all) : null;
					Type type = f?.FieldType ?? p?.PropertyType;
					if (type == null || p != null && !p.CanWrite) continue;
					string[] n = kv[1].Split(',');
					float N(int i) { return float.Parse(n[i], System.Globalization.CultureInfo.InvariantCulture); }
					// A field that holds an asset takes the path of the prefab that it holds.
					object v = type.IsEnum ? Enum.Parse(type, kv[1]) : typeof(Object).IsAssignableFrom(type) ? Load(kv[1], type) : type == typeof(Vector2) ? new Vector2(N(0), N(1)) : type == typeof(Vector3) ? new Vector3(N(0), N(1), n.Length > 2 ? N(2) : 0)
						: name.Last() == "layer" && !char.IsDigit(kv[1][0]) ? LayerMask.NameToLayer(kv[1]) : Convert.ChangeType(kv[1], type, System.Globalization.CultureInfo.InvariantCulture);
					if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
					break;
				}
			}
		}

		static Component Add(GameObject g, Type type)
		{
			if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
			try { return g.AddComponent(type); }
			catch (MissingMethodException) { return null; }
		}
	}
}
