// Stand-in for the JSONObject plug-in (not here): a JSON tree that parses (System.Text.Json tokenizer) and prints real JSON; objects keep `keys` and `list` side by side, repeated keys in order.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using UnityEngine;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL, BAKED }

    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public double n;
    public bool b;

    public float f { get { return (float)n; } }

    public JSONObject() { }

    /// <summary>
    /// maxDepth, storeExcessLevels and strict are ignored here, so no level is cut off or kept as
    /// BAKED text as in the library; only the reader's limit of 512 nested levels applies, and text
    /// the reader rejects leaves a NULL node and a warning.
    /// </summary>
    public JSONObject(string text, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        if (string.IsNullOrWhiteSpace(text)) return;
        try
        {
            var reader = new Utf8JsonReader(Encoding.UTF8.GetBytes(text.TrimStart('\uFEFF')),
                new JsonReaderOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip, MaxDepth = 512 });
            if (reader.Read()) Read(ref reader, this);
            while (reader.Read()) { }
        }
        catch (JsonException e)
        {
            type = Type.NULL; list.Clear(); keys.Clear(); str = null;
            Debug.LogWarning("JSONObject: not valid JSON (" + e.Message + ")");
        }
    }

    public JSONObject(Dictionary<string, string> dic)
    {
        type = Type.OBJECT;
        foreach (var kv in dic) AddField(kv.Key, kv.Value);
    }

    static void Read(ref Utf8JsonReader r, JSONObject node)
    {
        switch (r.TokenType)
        {
            case JsonTokenType.StartObject:
                node.type = Type.OBJECT;
                while (r.Read() && r.TokenType != JsonTokenType.EndObject)
                {
                    string key = r.GetString();
                    r.Read();
                    var child = new JSONObject();
                    Read(ref r, child);
                    node.keys.Add(key);
                    node.list.Add(child);
                }
                break;
            case JsonTokenType.StartArray:
                node.type = Type.ARRAY;
                while (r.Read() && r.TokenType != JsonTokenType.EndArray)
                {
                    var child = new JSONObject();
                    Read(ref r, child);
                    node.list.Add(child);
                }
                break;
            case JsonTokenType.String: node.type = Type.STRING; node.str = r.GetString(); break;
            case JsonTokenType.Number:
                node.type = Type.NUMBER;
                if (!r.TryGetDouble(out node.n)) node.n = double.Parse(Encoding.UTF8.GetString(r.ValueSpan), CultureInfo.InvariantCulture);
                break;
            case JsonTokenType.True: node.type = Type.BOOL; node.b = true; break;
            case JsonTokenType.False: node.type = Type.BOOL; node.b = false; break;
            default: node.type = Type.NULL; break;
        }
    }

    static JSONObject StringNode(string s)
    {
        return s == null ? new JSONObject() : new JSONObject { type = Type.STRING, str = s };
    }

    static JSONObject NumberNode(double v) { return new JSONObject { type = Type.NUMBER, n = v }; }

    void MakeObject()
    {
        if (type == Type.OBJECT) return;
        if (type != Type.ARRAY) list.Clear();
        keys.Clear();
        for (int k = 0; k < list.Count; k++) keys.Add(k.ToString(CultureInfo.InvariantCulture));
        type = Type.OBJECT;
    }

    public void Add(JSONObject obj)
    {
        if (type == Type.OBJECT) { AddField(list.Count.ToString(CultureInfo.InvariantCulture), obj); return; }
        if (type != Type.ARRAY) list.Clear();
        type = Type.ARRAY;
        list.Add(obj ?? new JSONObject());
    }

    public void Add(string s) { Add(StringNode(s)); }

    public void AddField(string name, JSONObject obj)
    {
        MakeObject();
        keys.Add(name);
        list.Add(obj ?? new JSONObject());
    }

    public void AddField(string name, string val) { AddField(name, StringNode(val)); }
    public void AddField(string name, int val) { AddField(name, NumberNode(val)); }
    // The float's shortest text is kept, so 0.1f prints as 0.1.
    public void AddField(string name, float val) { AddField(name, NumberNode(double.Parse(val.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture))); }

    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT) return null;
        int k = keys.IndexOf(name);
        return k < 0 ? null : list[k];
    }

    public bool HasField(string name) { return type == Type.OBJECT && keys.Contains(name); }

    public JSONObject this[string name] { get { return GetField(name); } }

    public Dictionary<string, string> ToDictionary()
    {
        var d = new Dictionary<string, string>();
        if (type != Type.OBJECT) return d;
        for (int k = 0; k < list.Count; k++)
        {
            JSONObject v = list[k];
            if (v.type == Type.NULL) continue;
            d[keys[k]] = v.type == Type.STRING ? v.str : v.ToString();
        }
        return d;
    }

    public override string ToString() { return Print(false); }
    public string ToString(bool pretty) { return Print(pretty); }

    public string Print(bool pretty = false)
    {
        var sb = new StringBuilder();
        Write(sb, pretty, 0);
        return sb.ToString();
    }

    void Write(StringBuilder sb, bool pretty, int depth)
    {
        switch (type)
        {
            case Type.STRING: Quote(sb, str); break;
            case Type.NUMBER: sb.Append(Number(n)); break;
            case Type.BOOL: sb.Append(b ? "true" : "false"); break;
            case Type.BAKED: sb.Append(str); break;
            case Type.OBJECT:
            case Type.ARRAY:
                bool obj = type == Type.OBJECT;
                sb.Append(obj ? '{' : '[');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    if (pretty) sb.Append('\n').Append('\t', depth + 1);
                    if (obj) { Quote(sb, keys[k]); sb.Append(pretty ? ": " : ":"); }
                    list[k].Write(sb, pretty, depth + 1);
                }
                if (pretty && list.Count > 0) sb.Append('\n').Append('\t', depth);
                sb.Append(obj ? '}' : ']');
                break;
            default: sb.Append("null"); break;
        }
    }

    static string Number(double v)
    {
        if (double.IsNaN(v) || double.IsInfinity(v)) return "null";
        if (v == System.Math.Floor(v) && System.Math.Abs(v) < 1e15) return ((long)v).ToString(CultureInfo.InvariantCulture);
        return v.ToString("R", CultureInfo.InvariantCulture);
    }

    static void Quote(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s ?? string.Empty)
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
                    if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                    else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }
}
