// Stands in for NGUI's helpers: NGUITools (children, components, activity), NGUIText (colour codes, symbols, plain text measure) and BetterList.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent) { return Attach(parent, new GameObject()); }

	public static GameObject AddChild(GameObject parent, GameObject prefab) { return Attach(parent, (GameObject)Object.Instantiate(prefab)); }

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		// Names the child by the full type name, such as UISprite, while NGUI drops a leading UI
		// from the name.
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	static GameObject Attach(GameObject parent, GameObject go)
	{
		if (go == null || parent == null) return go;
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		return comp != null ? comp : go.AddComponent<T>();
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth = int.MaxValue)
	{
		if (depth == int.MaxValue)
		{
			depth = -1;
			foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth);
			depth++;
		}
		UISprite sprite = AddChild<UISprite>(go);
		sprite.depth = depth;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>
	/// Empty here, while NGUI has widgets under the object look again for their parent panel.
	/// </summary>
	public static void MarkParentAsChanged(GameObject go) { }

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }
	// Taken off its parent first, so that a grid laid out in the same frame no longer counts it.
	public static void Destroy(Object obj) { if (obj is GameObject go) go.transform.parent = null; if (obj != null) Object.Destroy(obj); }
}

public static class NGUIText
{
	public enum Alignment { Automatic, Center }

	public static bool isSavedResizeText;
	public static string resizeText = "";

	public static string EncodeColor24(Color c)
	{
		return ((int)(Mathf.Clamp01(c.r) * 255f)).ToString("X2") + ((int)(Mathf.Clamp01(c.g) * 255f)).ToString("X2") + ((int)(Mathf.Clamp01(c.b) * 255f)).ToString("X2");
	}

	static bool IsHex(string s) { foreach (char c in s) if (!System.Uri.IsHexDigit(c)) return false; return true; }

	public static bool ParseSymbol(string text, ref int index)
	{
		int end = index < text.Length && text[index] == '[' ? text.IndexOf(']', index) : -1;
		if (end < 0) return false;
		string s = text.Substring(index + 1, end - index - 1);
		string k = s.StartsWith("/") ? s.Substring(1) : s;
		bool ok = s == "-" || k == "b" || k == "i" || k == "u" || k == "s" || k == "c" || k == "sub" || k == "sup" || k == "url" && s != k
			|| s.StartsWith("url=") || (s.Length == 2 || s.Length == 6 || s.Length == 8) && IsHex(s);
		if (ok) index = end + 1;
		return ok;
	}

	internal static int Width(string line, int fontSize)
	{
		int w = 0;
		for (int i = 0; i < line.Length; i++)
		{
			if (ParseSymbol(line, ref i)) { i--; continue; }
			w += line[i] < 128 ? fontSize / 2 : fontSize;
		}
		return w;
	}

	internal static string Wrap(string text, int lineWidth, int fontSize)
	{
		StringBuilder sb = new StringBuilder();
		int w = 0;
		for (int i = 0; i < text.Length; i++)
		{
			int start = i;
			if (ParseSymbol(text, ref i)) { sb.Append(text, start, i - start); i--; continue; }
			char c = text[i];
			int cw = c < 128 ? fontSize / 2 : fontSize;
			if (c == '\n') w = 0;
			else if (w + cw > lineWidth && w > 0) { sb.Append('\n'); w = cw; }
			else w += cw;
			sb.Append(c);
		}
		return sb.ToString();
	}
}

/// <summary>
/// NGUI's BetterList keeps its own buffer array and a size field, while this stub is a
/// List&lt;T&gt; that reads size from Count.
/// </summary>
public class BetterList<T> : List<T>
{
	public BetterList() { }
	public BetterList(IEnumerable<T> items) : base(items) { }
	public int size { get { return Count; } }
}
