// Stands in for SimpleJSON, the JSON parser and writer (JSONNode/JSONClass/JSONArray/JSONData) that the game reads server data with.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public virtual JSONNode this[int aIndex] { get { return null; } set { } }
		public virtual JSONNode this[string aKey] { get { return null; } set { } }
		public virtual string Value { get { return ""; } set { } }
		public string Key { get; internal set; }
		public virtual int Count { get { return 0; } }
		public virtual void Add(string aKey, JSONNode aItem) { }
		public void Add(JSONNode aItem) { Add("", aItem); }
		protected virtual void SetScalar(string v) { Value = v; }

		public int AsInt
		{
			get { return (int)AsDouble; }
			set { SetScalar(value.ToString(Inv)); }
		}
		public float AsFloat { get { return (float)AsDouble; } }
		public double AsDouble { get { double v; return double.TryParse(Value, NumberStyles.Float, Inv, out v) ? v : 0; } }
		public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value) && Value != "0"; } }
		public JSONArray AsArray { get { return this as JSONArray; } }
		public JSONClass AsObject { get { return this as JSONClass; } }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}
		internal virtual void Write(StringBuilder sb) { sb.Append("null"); }

		internal static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
		internal static void Write(StringBuilder sb, JSONNode n) { if ((object)n == null) sb.Append("null"); else n.Write(sb); }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator JSONNode(int n) { return new JSONData(n); }
		public static implicit operator string(JSONNode d) { return ((object)d == null) ? null : d.Value; }
		public static bool operator ==(JSONNode a, object b)
		{
			// A missing key's node equals null, with null on either side ("null != json[key]" too).
			if (b == null && a is JSONLazyCreator || (object)a == null && b is JSONLazyCreator) return true;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrEmpty(aJSON) || aJSON.Trim().Length == 0) return null;
			int i = 0;
			JSONNode n = ParseValue(aJSON, ref i);
			Skip(aJSON, ref i);
			if (i < aJSON.Length) throw new Exception("JSON Parse: unexpected '" + aJSON[i] + "' at " + i);
			return n;
		}

		static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

		static JSONNode ParseValue(string s, ref int i)
		{
			Skip(s, ref i);
			if (i >= s.Length) throw new Exception("JSON Parse: unexpected end");
			char c = s[i];
			if (c == '{')
			{
				JSONClass o = new JSONClass();
				i++; Skip(s, ref i);
				if (i < s.Length && s[i] == '}') { i++; return o; }
				while (true)
				{
					Skip(s, ref i);
					if (i >= s.Length || s[i] != '"') throw new Exception("JSON Parse: key expected at " + i);
					string key = ParseString(s, ref i);
					Skip(s, ref i);
					if (i >= s.Length || s[i] != ':') throw new Exception("JSON Parse: ':' expected at " + i);
					i++;
					o.Add(key, ParseValue(s, ref i));
					Skip(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					if (i < s.Length && s[i] == '}') { i++; return o; }
					throw new Exception("JSON Parse: ',' or '}' expected at " + i);
				}
			}
			if (c == '[')
			{
				JSONArray a = new JSONArray();
				i++; Skip(s, ref i);
				if (i < s.Length && s[i] == ']') { i++; return a; }
				while (true)
				{
					a.Add(ParseValue(s, ref i));
					Skip(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					if (i < s.Length && s[i] == ']') { i++; return a; }
					throw new Exception("JSON Parse: ',' or ']' expected at " + i);
				}
			}
			if (c == '"') return new JSONData(ParseString(s, ref i));
			int start = i;
			while (i < s.Length && ",:]}".IndexOf(s[i]) < 0 && !char.IsWhiteSpace(s[i])) i++;
			if (i == start) throw new Exception("JSON Parse: value expected at " + i);
			return new JSONData(s.Substring(start, i - start), false);
		}

		static string ParseString(string s, ref int i)
		{
			StringBuilder sb = new StringBuilder();
			i++;
			while (i < s.Length)
			{
				char c = s[i++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				if (i >= s.Length) break;
				char e = s[i++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
						i += 4;
						break;
					default: sb.Append(e); break;
				}
			}
			throw new Exception("JSON Parse: unterminated string");
		}
	}

	public class JSONArray : JSONNode
	{
		List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { return (aIndex < 0 || aIndex >= m_List.Count) ? new JSONLazyCreator(this) : m_List[aIndex]; }
			set
			{
				if (aIndex < 0 || aIndex >= m_List.Count) m_List.Add(value);
				else m_List[aIndex] = value;
			}
		}
		public override int Count { get { return m_List.Count; } }
		public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }
		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0) sb.Append(',');
				Write(sb, m_List[i]);
			}
			sb.Append(']');
		}
	}

	public class JSONClass : JSONNode
	{
		List<KeyValuePair<string, JSONNode>> m_List = new List<KeyValuePair<string, JSONNode>>();

		int IndexOf(string aKey) { return m_List.FindIndex(p => p.Key == aKey); }

		public override JSONNode this[string aKey]
		{
			get { int i = IndexOf(aKey); return i < 0 ? new JSONLazyCreator(this, aKey) : m_List[i].Value; }
			set { Add(aKey, value); }
		}
		/// <summary>
		/// Only the getter is overridden here, so assigning an object's child by position falls
		/// through to the empty base setter and is silently ignored. SimpleJSON's JSONClass instead
		/// replaces the value stored at that position when the index is in range.
		/// </summary>
		public override JSONNode this[int aIndex]
		{
			get { return (aIndex < 0 || aIndex >= m_List.Count) ? null : m_List[aIndex].Value; }
		}
		public override int Count { get { return m_List.Count; } }
		public override void Add(string aKey, JSONNode aItem)
		{
			if (string.IsNullOrEmpty(aKey)) aKey = Guid.NewGuid().ToString();
			if ((object)aItem != null) aItem.Key = aKey;
			int i = IndexOf(aKey);
			if (i < 0) m_List.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
			else m_List[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
		}
		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0) sb.Append(',');
				Quote(sb, m_List[i].Key);
				sb.Append(':');
				Write(sb, m_List[i].Value);
			}
			sb.Append('}');
		}
	}

	public class JSONData : JSONNode
	{
		string m_Data;
		bool m_Quoted;

		public JSONData(string aData) { m_Data = aData; m_Quoted = true; }
		internal JSONData(string aData, bool quoted) { m_Data = aData; m_Quoted = quoted; }
		public JSONData(int aData) { AsInt = aData; }

		public override string Value { get { return m_Data; } set { m_Data = value; m_Quoted = true; } }
		protected override void SetScalar(string v) { m_Data = v; m_Quoted = false; }
		internal override void Write(StringBuilder sb)
		{
			if (m_Quoted || m_Data == null) Quote(sb, m_Data ?? "");
			else sb.Append(m_Data);
		}
	}

	internal class JSONLazyCreator : JSONNode
	{
		JSONNode m_Node, m_Made;
		string m_Key;

		public JSONLazyCreator(JSONNode aNode) { m_Node = aNode; }
		public JSONLazyCreator(JSONNode aNode, string aKey) { m_Node = aNode; m_Key = aKey; }

		void Set(JSONNode aVal)
		{
			if (m_Key == null) m_Node.Add(aVal);
			else m_Node.Add(m_Key, aVal);
			m_Made = aVal;
		}
		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this); }
			set { JSONArray tmp = new JSONArray(); tmp.Add(value); Set(tmp); }
		}
		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set { JSONClass tmp = new JSONClass(); tmp.Add(aKey, value); Set(tmp); }
		}
		// Adding with no key makes an array, with a key an object; later adds go to what was made.
		public override void Add(string aKey, JSONNode aItem)
		{
			if ((object)m_Made == null) Set(string.IsNullOrEmpty(aKey) ? (JSONNode)new JSONArray() : new JSONClass());
			m_Made.Add(aKey, aItem);
		}
		public override string Value { get { return ""; } set { Set(new JSONData(value)); } }
		protected override void SetScalar(string v) { Set(new JSONData(v, false)); }
		internal override void Write(StringBuilder sb) { sb.Append("\"\""); }
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
	}
}
