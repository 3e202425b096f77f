// Stand-in for the JSONObject library: only the members the project calls, parsing with System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY }

	public static readonly JSONObject nullJO = new JSONObject(Type.NULL);

	public float n;
	public string str;
	public List<JSONObject> list { get; private set; }
	Type kind;
	List<string> keys;

	public JSONObject(Type t) => Reset(t);

	public JSONObject(string text)
	{
		Reset(Type.NULL);
		if (string.IsNullOrWhiteSpace(text))
			return;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
				Load(doc.RootElement);
		}
		catch (JsonException)
		{
			Reset(Type.NULL);
		}
	}

	JSONObject(JsonElement e) => Load(e);

	void Reset(Type t)
	{
		kind = t;
		list = t == Type.OBJECT || t == Type.ARRAY ? new List<JSONObject>() : null;
		keys = t == Type.OBJECT ? new List<string>() : null;
	}

	void Load(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Reset(Type.OBJECT);
				foreach (JsonProperty p in e.EnumerateObject())
					AddField(p.Name, new JSONObject(p.Value));
				break;
			case JsonValueKind.Array:
				Reset(Type.ARRAY);
				foreach (JsonElement v in e.EnumerateArray())
					Add(new JSONObject(v));
				break;
			case JsonValueKind.String: Reset(Type.STRING); str = e.GetString(); break;
			case JsonValueKind.Number: Reset(Type.NUMBER); n = float.Parse(e.GetRawText(), NumberStyles.Float, CultureInfo.InvariantCulture); break;
			default: Reset(Type.NULL); break;
		}
	}

	public void AddField(string name, int value) => AddField(name, (float)value);

	public void AddField(string name, float value)
	{
		JSONObject o = new JSONObject(Type.NUMBER);
		o.n = value;
		AddField(name, o);
	}

	public void AddField(string name, string value)
	{
		JSONObject o = new JSONObject(Type.STRING);
		o.str = value;
		AddField(name, o);
	}

	public void AddField(string name, JSONObject value)
	{
		Become(Type.OBJECT);
		keys.Add(name);
		list.Add(value);
	}

	public void Add(JSONObject value)
	{
		Become(Type.ARRAY);
		list.Add(value);
	}

	void Become(Type t)
	{
		if (kind != t)
			Reset(t);
	}

	public bool HasField(string name) => GetField(name) != null;

	public bool HasFields(string[] names) => names.All(HasField);

	public JSONObject GetField(string name)
	{
		int i = keys == null ? -1 : keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	public string Print()
	{
		StringBuilder sb = new StringBuilder();
		Write(sb);
		return sb.ToString();
	}

	public override string ToString() => Print();

	void Write(StringBuilder sb)
	{
		switch (kind)
		{
			case Type.STRING: Quote(sb, str); break;
			// Infinity and NaN have no JSON form; null keeps the text readable.
			case Type.NUMBER: sb.Append(float.IsFinite(n) ? n.ToString("R", CultureInfo.InvariantCulture) : "null"); break;
			case Type.OBJECT:
			case Type.ARRAY:
				sb.Append(kind == Type.OBJECT ? '{' : '[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
						sb.Append(',');
					if (kind == Type.OBJECT)
						Quote(sb, keys[i]).Append(':');
					list[i].Write(sb);
				}
				sb.Append(kind == Type.OBJECT ? '}' : ']');
				break;
			default: sb.Append("null"); break;
		}
	}

	static StringBuilder Quote(StringBuilder sb, string s)
	{
		return sb.Append('"').Append(JavaScriptEncoder.UnsafeRelaxedJsonEscaping.Encode(s ?? "")).Append('"');
	}
}
