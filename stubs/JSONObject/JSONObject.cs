// A plain stand-in for the third-party JSONObject script, written for this project: only what the code calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// A JSON value. An object keeps its members in order (keys and list side by side), an array its
/// elements in list. A new JSONObject() is NULL until something is added: AddField with a name
/// makes it an object, Add or AddField without a name an array.
/// </summary>
public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public double n;
	public bool b;

	public JSONObject()
	{
	}

	public JSONObject(Type type)
	{
		this.type = type;
		if (type == Type.OBJECT || type == Type.ARRAY)
		{
			list = new List<JSONObject>();
			keys = new List<string>();
		}
	}

	/// <summary>
	/// Parses the text; throws FormatException when it is not JSON.
	/// </summary>
	public JSONObject(string text)
	{
		int pos = 0;
		JSONObject parsed = ParseValue(text, ref pos);
		SkipSpace(text, ref pos);
		if (pos != text.Length)
		{
			throw new FormatException("JSONObject: unexpected text at " + pos);
		}
		type = parsed.type;
		list = parsed.list;
		keys = parsed.keys;
		str = parsed.str;
		n = parsed.n;
		b = parsed.b;
	}

	static JSONObject Number(double value)
	{
		JSONObject obj = new JSONObject(Type.NUMBER);
		obj.n = value;
		return obj;
	}

	static JSONObject Bool(bool value)
	{
		JSONObject obj = new JSONObject(Type.BOOL);
		obj.b = value;
		return obj;
	}

	static JSONObject String(string value)
	{
		if (value == null)
		{
			return new JSONObject(Type.NULL);
		}
		JSONObject obj = new JSONObject(Type.STRING);
		obj.str = value;
		return obj;
	}

	/// <summary>
	/// The member of an object by key, or null when there is none (or this is no object).
	/// </summary>
	public JSONObject this[string key]
	{
		get
		{
			if (type != Type.OBJECT)
			{
				return null;
			}
			int index = keys.IndexOf(key);
			return index < 0 ? null : list[index];
		}
	}

	public void Add(JSONObject value)
	{
		if (type == Type.NULL)
		{
			type = Type.ARRAY;
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		// Add on an object or on a string, number or bool throws here, whereas the library's
		// JSONObject turns the value into an array (keeping a list it already has) and appends;
		// the library also skips a null argument, which this stub appends as it is.
		if (type != Type.ARRAY)
		{
			throw new InvalidOperationException("JSONObject: Add on a " + type);
		}
		list.Add(value);
	}

	public void AddField(int value) { Add(Number(value)); }
	public void AddField(float value) { Add(Number(value)); }
	public void AddField(bool value) { Add(Bool(value)); }

	public void AddField(string name, int value) { AddField(name, Number(value)); }
	public void AddField(string name, float value) { AddField(name, Number(value)); }
	public void AddField(string name, bool value) { AddField(name, Bool(value)); }
	public void AddField(string name, string value) { AddField(name, String(value)); }

	/// <summary>
	/// In an array the name is not kept: the value is appended as an element.
	/// </summary>
	public void AddField(string name, JSONObject value)
	{
		if (type == Type.NULL)
		{
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		// The element is appended and the name dropped, unlike the library's JSONObject, which
		// turns an array into an object by keying its existing elements with their indexes as
		// strings, then adds the named member.
		if (type == Type.ARRAY)
		{
			list.Add(value);
			return;
		}
		// A string, number or bool throws here, while the library's JSONObject makes it an object
		// and adds the member; the library also skips a null value, which this stub stores under
		// the name.
		if (type != Type.OBJECT)
		{
			throw new InvalidOperationException("JSONObject: AddField on a " + type);
		}
		keys.Add(name);
		list.Add(value);
	}

	/// <summary>
	/// The value as compact JSON text.
	/// </summary>
	public string print()
	{
		StringBuilder builder = new StringBuilder();
		Print(builder);
		return builder.ToString();
	}

	public override string ToString()
	{
		return print();
	}

	void Print(StringBuilder builder)
	{
		switch (type)
		{
		case Type.STRING:
			PrintString(builder, str);
			break;
		case Type.NUMBER:
			if (double.IsNaN(n) || double.IsInfinity(n))
			{
				builder.Append("null");
			}
			else if (n == Math.Floor(n) && Math.Abs(n) < 1e15)
			{
				builder.Append(((long)n).ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				builder.Append(n.ToString("R", CultureInfo.InvariantCulture));
			}
			break;
		case Type.BOOL:
			builder.Append(b ? "true" : "false");
			break;
		case Type.OBJECT:
			builder.Append('{');
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0) builder.Append(',');
				PrintString(builder, keys[i]);
				builder.Append(':');
				list[i].Print(builder);
			}
			builder.Append('}');
			break;
		case Type.ARRAY:
			builder.Append('[');
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0) builder.Append(',');
				list[i].Print(builder);
			}
			builder.Append(']');
			break;
		default:
			builder.Append("null");
			break;
		}
	}

	static void PrintString(StringBuilder builder, string value)
	{
		builder.Append('"');
		foreach (char c in value)
		{
			switch (c)
			{
			case '"': builder.Append("\\\""); break;
			case '\\': builder.Append("\\\\"); break;
			case '\n': builder.Append("\\n"); break;
			case '\r': builder.Append("\\r"); break;
			case '\t': builder.Append("\\t"); break;
			case '\b': builder.Append("\\b"); break;
			case '\f': builder.Append("\\f"); break;
			default:
				if (c < 0x20)
				{
					builder.Append("\\u").Append(((int)c).ToString("x4"));
				}
				else
				{
					builder.Append(c);
				}
				break;
			}
		}
		builder.Append('"');
	}

	static void SkipSpace(string text, ref int pos)
	{
		while (pos < text.Length && char.IsWhiteSpace(text[pos]))
		{
			pos++;
		}
	}

	static FormatException Error(string text, int pos)
	{
		return new FormatException("JSONObject: bad JSON at " + pos + " in " + text);
	}

	static JSONObject ParseValue(string text, ref int pos)
	{
		SkipSpace(text, ref pos);
		if (pos >= text.Length)
		{
			throw Error(text, pos);
		}
		char c = text[pos];
		if (c == '{')
		{
			JSONObject obj = new JSONObject(Type.OBJECT);
			pos++;
			SkipSpace(text, ref pos);
			if (pos < text.Length && text[pos] == '}')
			{
				pos++;
				return obj;
			}
			while (true)
			{
				SkipSpace(text, ref pos);
				if (pos >= text.Length || text[pos] != '"')
				{
					throw Error(text, pos);
				}
				string key = ParseString(text, ref pos);
				SkipSpace(text, ref pos);
				if (pos >= text.Length || text[pos] != ':')
				{
					throw Error(text, pos);
				}
				pos++;
				obj.keys.Add(key);
				obj.list.Add(ParseValue(text, ref pos));
				SkipSpace(text, ref pos);
				if (pos < text.Length && text[pos] == ',')
				{
					pos++;
					continue;
				}
				if (pos < text.Length && text[pos] == '}')
				{
					pos++;
					return obj;
				}
				throw Error(text, pos);
			}
		}
		if (c == '[')
		{
			JSONObject array = new JSONObject(Type.ARRAY);
			pos++;
			SkipSpace(text, ref pos);
			if (pos < text.Length && text[pos] == ']')
			{
				pos++;
				return array;
			}
			while (true)
			{
				array.list.Add(ParseValue(text, ref pos));
				SkipSpace(text, ref pos);
				if (pos < text.Length && text[pos] == ',')
				{
					pos++;
					continue;
				}
				if (pos < text.Length && text[pos] == ']')
				{
					pos++;
					return array;
				}
				throw Error(text, pos);
			}
		}
		if (c == '"')
		{
			return String(ParseString(text, ref pos));
		}
		if (Word(text, ref pos, "true"))
		{
			return Bool(true);
		}
		if (Word(text, ref pos, "false"))
		{
			return Bool(false);
		}
		if (Word(text, ref pos, "null"))
		{
			return new JSONObject(Type.NULL);
		}
		int start = pos;
		while (pos < text.Length && "+-0123456789.eE".IndexOf(text[pos]) >= 0)
		{
			pos++;
		}
		double value;
		if (pos == start || !double.TryParse(text.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			throw Error(text, start);
		}
		return Number(value);
	}

	static bool Word(string text, ref int pos, string word)
	{
		if (string.CompareOrdinal(text, pos, word, 0, word.Length) == 0)
		{
			pos += word.Length;
			return true;
		}
		return false;
	}

	static string ParseString(string text, ref int pos)
	{
		StringBuilder builder = new StringBuilder();
		pos++;
		while (pos < text.Length)
		{
			char c = text[pos++];
			if (c == '"')
			{
				return builder.ToString();
			}
			if (c != '\\')
			{
				builder.Append(c);
				continue;
			}
			if (pos >= text.Length)
			{
				break;
			}
			char e = text[pos++];
			switch (e)
			{
			case 'n': builder.Append('\n'); break;
			case 'r': builder.Append('\r'); break;
			case 't': builder.Append('\t'); break;
			case 'b': builder.Append('\b'); break;
			case 'f': builder.Append('\f'); break;
			case 'u':
				if (pos + 4 > text.Length)
				{
					throw Error(text, pos);
				}
				builder.Append((char)int.Parse(text.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
				pos += 4;
				break;
			default: builder.Append(e); break;
			}
		}
		throw Error(text, pos);
	}
}
