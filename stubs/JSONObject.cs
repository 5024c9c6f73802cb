// Replacement of the JSONObject library that the scripts parse and build JSON with (outside code,
// written here from its callers). Keys keep their order; `str` keeps escape sequences as written
// (callers unescape themselves); Print(false) writes compact JSON. It never throws on bad text: it
// stops reading where the text goes wrong.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public bool b;
	public float f { get { return n; } }

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.OBJECT || t == Type.ARRAY) list = new List<JSONObject>();
		if (t == Type.OBJECT) keys = new List<string>();
	}

	public JSONObject(string text)
	{
		int at = 0;
		Read(text ?? "", ref at, this);
	}

	JSONObject() { }

	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT) return null;
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	public void AddField(string name, string value) { AddField(name, new JSONObject { type = Type.STRING, str = value }); }

	public void AddField(string name, JSONObject obj)
	{
		if (type != Type.OBJECT) { type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>(); }
		keys.Add(name);
		list.Add(obj);
	}

	/// <summary>
	/// The pretty argument is ignored here, so output is always compact, unlike JSONObject, where
	/// Print(true) adds line breaks and indentation.
	/// </summary>
	public string Print(bool pretty = false)
	{
		switch (type)
		{
			case Type.STRING: return "\"" + str + "\"";
			case Type.NUMBER: return n.ToString(CultureInfo.InvariantCulture);
			case Type.BOOL: return b ? "true" : "false";
			case Type.OBJECT: return "{" + string.Join(",", keys.Select((k, i) => "\"" + k + "\":" + list[i].Print())) + "}";
			case Type.ARRAY: return "[" + string.Join(",", list.Select(j => j.Print())) + "]";
			default: return "null";
		}
	}

	public override string ToString() { return Print(); }

	static void Skip(string s, ref int at) { while (at < s.Length && char.IsWhiteSpace(s[at])) at++; }

	static void Read(string s, ref int at, JSONObject into)
	{
		Skip(s, ref at);
		if (at >= s.Length) return;
		char c = s[at];
		if (c == '{' || c == '[')
		{
			bool isObject = c == '{';
			into.type = isObject ? Type.OBJECT : Type.ARRAY;
			into.list = new List<JSONObject>();
			if (isObject) into.keys = new List<string>();
			at++;
			while (true)
			{
				Skip(s, ref at);
				if (at >= s.Length) return;
				if (s[at] == (isObject ? '}' : ']')) { at++; return; }
				if (s[at] == ',') { at++; continue; }
				if (isObject)
				{
					if (s[at] != '"') return;
					string key = ReadString(s, ref at);
					Skip(s, ref at);
					if (at < s.Length && s[at] == ':') at++;
					into.keys.Add(key);
				}
				var item = new JSONObject();
				int before = at;
				Read(s, ref at, item);
				into.list.Add(item);
				if (at == before) at++;
			}
		}
		if (c == '"') { into.type = Type.STRING; into.str = ReadString(s, ref at); return; }
		int start = at;
		while (at < s.Length && ",}] \t\r\n".IndexOf(s[at]) < 0) at++;
		string word = s.Substring(start, at - start);
		if (word == "true" || word == "false") { into.type = Type.BOOL; into.b = word == "true"; }
		else if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) { into.type = Type.NUMBER; into.n = number; }
	}

	/// <summary>From the opening quote; escapes are kept as written.</summary>
	static string ReadString(string s, ref int at)
	{
		var sb = new StringBuilder();
		at++;
		while (at < s.Length)
		{
			char c = s[at];
			if (c == '\\' && at + 1 < s.Length) { sb.Append(c).Append(s[at + 1]); at += 2; continue; }
			if (c == '"') { at++; return sb.ToString(); }
			sb.Append(c);
			at++;
		}
		return sb.ToString();
	}
}
