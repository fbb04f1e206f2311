// Stand-in for the JSONObject library the app uses: a JSON value that parses and prints with
// System.Text.Json. Only the members the app calls.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class JSONObject
{
    /// <summary>
    /// The library's Type has a seventh member, BAKED, for raw text printed as is; this stub leaves
    /// it out.
    /// </summary>
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public double n;
    public long i;
    public bool b;

    public bool IsNull { get { return type == Type.NULL; } }

    public JSONObject()
    {
    }

    /// <summary>Parses the text; text that is not JSON gives a NULL object.</summary>
    public JSONObject(string json)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                Read(doc.RootElement);
            }
        }
        catch (JsonException)
        {
            type = Type.NULL;
        }
    }

    JSONObject(JsonElement e)
    {
        Read(e);
    }

    void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    keys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(new JSONObject(item));
                }
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                n = e.GetDouble();
                i = e.TryGetInt64(out long l) ? l : (long)n;
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = e.GetBoolean();
                break;
            default:
                type = Type.NULL;
                break;
        }
    }

    static JSONObject StringValue(string s)
    {
        return s == null ? new JSONObject() : new JSONObject { type = Type.STRING, str = s };
    }

    /// <summary>The field's value, or null when this is no object or has no such field.</summary>
    public JSONObject this[string key]
    {
        get { return GetField(key); }
    }

    public JSONObject GetField(string key)
    {
        int index = keys.IndexOf(key);
        return type == Type.OBJECT && index >= 0 ? list[index] : null;
    }

    public void SetField(string key, string value)
    {
        SetField(key, StringValue(value));
    }

    public void SetField(string key, JSONObject value)
    {
        type = Type.OBJECT;
        int index = keys.IndexOf(key);
        if (index >= 0)
        {
            list[index] = value;
        }
        else
        {
            keys.Add(key);
            list.Add(value);
        }
    }

    public void Add(string value)
    {
        Add(StringValue(value));
    }

    public void Add(JSONObject value)
    {
        type = Type.ARRAY;
        list.Add(value);
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        Print(sb);
        return sb.ToString();
    }

    void Print(StringBuilder sb)
    {
        switch (type)
        {
            case Type.STRING:
                sb.Append(JsonSerializer.Serialize(str));
                break;
            case Type.NUMBER:
                sb.Append(n.ToString("R", CultureInfo.InvariantCulture));
                break;
            case Type.BOOL:
                sb.Append(b ? "true" : "false");
                break;
            case Type.OBJECT:
                sb.Append('{');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    sb.Append(JsonSerializer.Serialize(keys[k])).Append(':');
                    list[k].Print(sb);
                }
                sb.Append('}');
                break;
            case Type.ARRAY:
                sb.Append('[');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    list[k].Print(sb);
                }
                sb.Append(']');
                break;
            default:
                sb.Append("null");
                break;
        }
    }
}
