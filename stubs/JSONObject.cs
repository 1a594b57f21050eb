// Stand-in for the JSONObject parser, reading with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	public enum Type
	{
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL
	}

	public Type type;
	public List<string> keys = new List<string>();
	public List<JSONObject> list = new List<JSONObject>();
	public string str;
	public float n;
	public bool b;

	/// <summary>
	/// Text that is not JSON gives a NULL object.
	/// </summary>
	public JSONObject(string text)
	{
		try
		{
			using(JsonDocument doc = JsonDocument.Parse(text))
			{
				Read(doc.RootElement);
			}
		}
		catch(JsonException)
		{
		}
	}

	JSONObject()
	{
	}

	void Read(JsonElement e)
	{
		switch(e.ValueKind)
		{
		case JsonValueKind.Object:
			type = Type.OBJECT;
			foreach(JsonProperty p in e.EnumerateObject())
			{
				keys.Add(p.Name);
				list.Add(Of(p.Value));
			}
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			foreach(JsonElement item in e.EnumerateArray())
			{
				list.Add(Of(item));
			}
			break;
		case JsonValueKind.String:
			type = Type.STRING;
			str = e.GetString();
			break;
		case JsonValueKind.Number:
			type = Type.NUMBER;
			n = e.GetSingle();
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			type = Type.BOOL;
			b = e.GetBoolean();
			break;
		}
	}

	static JSONObject Of(JsonElement e)
	{
		JSONObject j = new JSONObject();
		j.Read(e);
		return j;
	}

	public bool IsNull
	{
		get { return type == Type.NULL; }
	}

	public bool HasField(string name)
	{
		return keys.Contains(name);
	}

	/// <summary>
	/// The field's value, or null when it is absent.
	/// </summary>
	public JSONObject GetField(string name)
	{
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}
}
