// Stand-in for SimpleJSON (single-file JSON library); not its code: only the members this game calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON {
	/// A JSON value; an object node (JSONClass) holds keys, a data node (JSONData) a string.
	public abstract class JSONNode {
		public virtual JSONNode this[string key] {
			get { throw new InvalidOperationException("JSON: not an object"); }
			set { throw new InvalidOperationException("JSON: not an object"); }
		}

		public virtual string Value {
			get { return ""; }
			set { throw new InvalidOperationException("JSON: an object holds no value"); }
		}

		public int AsInt {
			get { int v; int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v); return v; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public float AsFloat {
			get { float v; float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v); return v; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public static implicit operator JSONNode(string s) {
			return new JSONData(s);
		}

		public override string ToString() {
			return Quote(Value);
		}

		protected static string Quote(string s) {
			StringBuilder b = new StringBuilder("\"");
			foreach (char c in s) {
				switch (c) {
				case '"': b.Append("\\\""); break;
				case '\\': b.Append("\\\\"); break;
				case '\n': b.Append("\\n"); break;
				case '\r': b.Append("\\r"); break;
				case '\t': b.Append("\\t"); break;
				default:
					if (c < ' ')
						b.Append("\\u").Append(((int)c).ToString("x4"));
					else
						b.Append(c);
					break;
				}
			}
			return b.Append('"').ToString();
		}

		/// Reads objects, strings and bare tokens (numbers, true, false, null are kept as their text).
		public static JSONNode Parse(string text) {
			int i = 0;
			try {
				return ParseValue(text, ref i);
			} catch (IndexOutOfRangeException) {
				throw new FormatException("JSON: unexpected end of text");
			}
		}

		static void Skip(string s, ref int i) {
			while (i < s.Length && char.IsWhiteSpace(s[i]))
				i++;
		}

		static JSONNode ParseValue(string s, ref int i) {
			Skip(s, ref i);
			if (s[i] == '"')
				return new JSONData(ParseString(s, ref i));
			// Anything other than a string or an object, an opening '[' included, is read as a
			// bare token up to the next delimiter, so arrays are not parsed here, whereas
			// SimpleJSON builds a JSONArray for them.
			if (s[i] != '{') {
				int start = i;
				while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0)
					i++;
				if (i == start)
					throw new FormatException("JSON: value expected at " + i);
				return new JSONData(s.Substring(start, i - start));
			}
			JSONClass o = new JSONClass();
			i++;
			Skip(s, ref i);
			if (s[i] == '}') {
				i++;
				return o;
			}
			while (true) {
				Skip(s, ref i);
				string key = ParseString(s, ref i);
				Skip(s, ref i);
				if (s[i++] != ':')
					throw new FormatException("JSON: ':' expected at " + (i - 1));
				o[key] = ParseValue(s, ref i);
				Skip(s, ref i);
				char c = s[i++];
				if (c == '}')
					return o;
				if (c != ',')
					throw new FormatException("JSON: ',' or '}' expected at " + (i - 1));
			}
		}

		static string ParseString(string s, ref int i) {
			if (s[i] != '"')
				throw new FormatException("JSON: string expected at " + i);
			StringBuilder b = new StringBuilder();
			for (i++; s[i] != '"'; i++) {
				char c = s[i];
				if (c == '\\') {
					c = s[++i];
					switch (c) {
					case 'n': c = '\n'; break;
					case 'r': c = '\r'; break;
					case 't': c = '\t'; break;
					case 'b': c = '\b'; break;
					case 'f': c = '\f'; break;
					case 'u': c = (char)Convert.ToInt32(s.Substring(i + 1, 4), 16); i += 4; break;
					}
				}
				b.Append(c);
			}
			i++;
			return b.ToString();
		}
	}

	public class JSONClass : JSONNode {
		public Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		/// A missing key gives a node that adds itself under that key once a value is set on it.
		public override JSONNode this[string key] {
			get { JSONNode n; return m_Dict.TryGetValue(key, out n) ? n : new JSONLazyCreator(this, key); }
			set { m_Dict[key] = value; }
		}

		public override string ToString() {
			StringBuilder b = new StringBuilder("{");
			foreach (KeyValuePair<string, JSONNode> p in m_Dict) {
				if (b.Length > 1)
					b.Append(',');
				b.Append(Quote(p.Key)).Append(':').Append(p.Value.ToString());
			}
			return b.Append('}').ToString();
		}
	}

	public class JSONData : JSONNode {
		string data;

		public JSONData(string data) {
			this.data = data;
		}

		public override string Value {
			get { return data; }
			set { data = value; }
		}
	}

	class JSONLazyCreator : JSONNode {
		JSONNode parent;
		string key;

		public JSONLazyCreator(JSONNode parent, string key) {
			this.parent = parent;
			this.key = key;
		}

		/// <summary>
		/// Only Value can be set on this node; indexing it again throws, whereas SimpleJSON's lazy
		/// creator also builds nested objects, as in node["a"]["b"] = x.
		/// </summary>
		public override string Value {
			get { return ""; }
			set { parent[key] = new JSONData(value); }
		}
	}
}
