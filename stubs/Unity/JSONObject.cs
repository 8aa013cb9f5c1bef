// Stand-in for the JSONObject JSON class: parses and prints JSON, handing the work to Newtonsoft.Json.
// Text that is not JSON gives a NULL object, as the lenient original does.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;
    public bool b;

    public JSONObject() { }
    /// <summary>
    /// The maxDepth, storeExcessLevels and strict arguments are ignored here, so every level is
    /// parsed. In the JSONObject class, maxDepth stops the parse below that depth.
    /// </summary>
    public JSONObject(string json, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        JToken token;
        try
        {
            var reader = new JsonTextReader(new StringReader(json ?? "")) { DateParseHandling = DateParseHandling.None };
            token = JToken.Load(reader);
        }
        catch (JsonException) { return; }
        Fill(token);
    }
    JSONObject(JToken token) { Fill(token); }

    void Fill(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                type = Type.OBJECT;
                foreach (var p in ((JObject)token).Properties()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
                break;
            case JTokenType.Array:
                type = Type.ARRAY;
                foreach (var item in (JArray)token) list.Add(new JSONObject(item));
                break;
            case JTokenType.Integer:
            case JTokenType.Float:
                type = Type.NUMBER;
                n = token.Value<float>();
                break;
            case JTokenType.Boolean:
                type = Type.BOOL;
                b = token.Value<bool>();
                break;
            case JTokenType.Null:
            case JTokenType.Undefined:
                break;
            default:
                type = Type.STRING;
                str = token.Value<string>();
                break;
        }
    }

    public float f { get { return n; } }
    public bool IsArray { get { return type == Type.ARRAY; } }
    public bool IsObject { get { return type == Type.OBJECT; } }
    public int Count { get { return list.Count; } }
    public JSONObject this[int index] { get { return list[index]; } }

    public JSONObject GetField(string name)
    {
        int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
        return i < 0 ? null : list[i];
    }

    public void Add(string value) { Add(new JSONObject { type = Type.STRING, str = value }); }
    public void Add(JSONObject obj)
    {
        if (type == Type.NULL) type = Type.ARRAY;
        list.Add(obj);
    }

    JToken ToToken()
    {
        switch (type)
        {
            case Type.OBJECT:
                var o = new JObject();
                for (int i = 0; i < list.Count; i++) o[keys[i]] = list[i].ToToken();
                return o;
            case Type.ARRAY:
                var a = new JArray();
                foreach (var item in list) a.Add(item.ToToken());
                return a;
            case Type.STRING: return new JValue(str);
            case Type.NUMBER: return n == System.Math.Floor(n) ? new JValue((long)n) : new JValue(n);
            case Type.BOOL: return new JValue(b);
            default: return JValue.CreateNull();
        }
    }

    public override string ToString() { return ToToken().ToString(Formatting.None); }
}
