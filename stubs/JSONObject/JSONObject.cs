// Stands in for the JSONObject asset-store script: a JSON tree of typed nodes (objects keep their keys
// in order, duplicates included). Text is read and written through the Newtonsoft.Json package.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public delegate void FieldNotFound(string name);

    public Type type = Type.NULL;
    /// <summary>The values of an OBJECT or ARRAY; null for any other type.</summary>
    public List<JSONObject> list;
    /// <summary>The keys of an OBJECT, index for index with list.</summary>
    public List<string> keys;
    public string str;
    public float n;
    public bool b;
    /// <summary>An integer NUMBER keeps its exact value here; n holds it as a float.</summary>
    private long whole;
    private bool isInteger;

    public JSONObject()
    {
    }

    /// <summary>Parses str; text that is not JSON leaves a NULL node. The depth and strictness options are not needed here.</summary>
    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        try
        {
            Parse(str);
        }
        catch (JsonException)
        {
            type = Type.NULL;
            list = null;
            keys = null;
        }
    }

    public static JSONObject Create(Type t)
    {
        JSONObject obj = new JSONObject();
        obj.SetType(t);
        return obj;
    }

    /// <summary>Like the constructor, but null when the text is not JSON.</summary>
    public static JSONObject Create(string val, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        JSONObject obj = new JSONObject();
        try
        {
            obj.Parse(val);
        }
        catch (JsonException)
        {
            return null;
        }
        return obj;
    }

    public bool IsNumber { get { return type == Type.NUMBER; } }
    public bool IsString { get { return type == Type.STRING; } }
    public bool IsArray { get { return type == Type.ARRAY; } }

    public float f { get { return n; } }

    public int i { get { return isInteger ? (int)whole : (int)n; } }

    public int Count { get { return list == null ? 0 : list.Count; } }

    public JSONObject this[int index]
    {
        get { return list[index]; }
    }

    /// <summary>The first value under key, or null when this is not an object or has no such key.</summary>
    public JSONObject this[string key]
    {
        get
        {
            if (type != Type.OBJECT)
                return null;
            int index = keys.IndexOf(key);
            return index < 0 ? null : list[index];
        }
    }

    public void AddField(string name, string val) { AddField(name, StringNode(val)); }
    public void AddField(string name, bool val) { AddField(name, new JSONObject { type = Type.BOOL, b = val }); }
    public void AddField(string name, int val) { AddField(name, IntegerNode(val)); }
    public void AddField(string name, long val) { AddField(name, IntegerNode(val)); }
    public void AddField(string name, float val) { AddField(name, new JSONObject { type = Type.NUMBER, n = val }); }

    /// <summary>A NULL node becomes an object on its first field.</summary>
    public void AddField(string name, JSONObject obj)
    {
        if (type == Type.NULL)
            SetType(Type.OBJECT);
        keys.Add(name);
        list.Add(obj ?? new JSONObject());
    }

    /// <summary>Reads a string field; a number or bool is given as its JSON text.</summary>
    public bool GetField(ref string field, string name, FieldNotFound fail = null)
    {
        // The asset copies the found value's str whatever its type, so a number gives null there,
        // and a field present as JSON null still counts as found. This stub returns false for a
        // null field and writes numbers and bools as text.
        JSONObject value = this[name];
        if (value == null || value.type == Type.NULL)
        {
            if (fail != null) fail(name);
            return false;
        }
        field = value.type == Type.STRING ? value.str : value.ToString();
        return true;
    }

    /// <summary>Reads an int field; a string holding a whole number is read too.</summary>
    public bool GetField(ref int field, string name, FieldNotFound fail = null)
    {
        // The asset returns (int)n for any field it finds, so a string there gives 0 and true.
        // This stub parses a whole-number string and fails on any other type.
        JSONObject value = this[name];
        int parsed;
        if (value != null && value.type == Type.NUMBER)
            field = value.i;
        else if (value != null && value.type == Type.STRING && int.TryParse(value.str, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            field = parsed;
        else
        {
            if (fail != null) fail(name);
            return false;
        }
        return true;
    }

    public override string ToString()
    {
        StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
        using (JsonTextWriter writer = new JsonTextWriter(text))
            Write(writer);
        return text.ToString();
    }

    private void Write(JsonWriter writer)
    {
        switch (type)
        {
            case Type.OBJECT:
                writer.WriteStartObject();
                for (int index = 0; index < list.Count; index++)
                {
                    writer.WritePropertyName(keys[index]);
                    list[index].Write(writer);
                }
                writer.WriteEndObject();
                break;
            case Type.ARRAY:
                writer.WriteStartArray();
                foreach (JSONObject value in list)
                    value.Write(writer);
                writer.WriteEndArray();
                break;
            case Type.STRING: writer.WriteValue(str); break;
            case Type.BOOL: writer.WriteValue(b); break;
            case Type.NUMBER:
                if (isInteger)
                    writer.WriteValue(whole);
                else
                    writer.WriteRawValue(n.ToString("R", CultureInfo.InvariantCulture));
                break;
            default: writer.WriteNull(); break;
        }
    }

    private void SetType(Type t)
    {
        type = t;
        list = t == Type.OBJECT || t == Type.ARRAY ? new List<JSONObject>() : null;
        keys = t == Type.OBJECT ? new List<string>() : null;
    }

    private static JSONObject StringNode(string val)
    {
        return val == null ? new JSONObject() : new JSONObject { type = Type.STRING, str = val };
    }

    private static JSONObject IntegerNode(long val)
    {
        return new JSONObject { type = Type.NUMBER, n = val, whole = val, isInteger = true };
    }

    private void Parse(string text)
    {
        using (JsonTextReader reader = new JsonTextReader(new StringReader(text ?? "")))
        {
            reader.DateParseHandling = DateParseHandling.None;
            reader.FloatParseHandling = FloatParseHandling.Double;
            if (!reader.Read())
                throw new JsonReaderException("empty JSON text");
            Read(reader, this);
            if (reader.Read())
                throw new JsonReaderException("text after the JSON value");
        }
    }

    private static void Read(JsonReader reader, JSONObject node)
    {
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
                node.SetType(Type.OBJECT);
                while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
                {
                    node.keys.Add((string)reader.Value);
                    JSONObject child = new JSONObject();
                    reader.Read();
                    Read(reader, child);
                    node.list.Add(child);
                }
                break;
            case JsonToken.StartArray:
                node.SetType(Type.ARRAY);
                while (reader.Read() && reader.TokenType != JsonToken.EndArray)
                {
                    JSONObject child = new JSONObject();
                    Read(reader, child);
                    node.list.Add(child);
                }
                break;
            case JsonToken.String: node.type = Type.STRING; node.str = (string)reader.Value; break;
            case JsonToken.Boolean: node.type = Type.BOOL; node.b = (bool)reader.Value; break;
            case JsonToken.Integer:
                node.type = Type.NUMBER;
                if (reader.Value is long)
                {
                    node.whole = (long)reader.Value;
                    node.isInteger = true;
                    node.n = node.whole;
                }
                else
                    node.n = (float)Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
                break;
            case JsonToken.Float: node.type = Type.NUMBER; node.n = (float)(double)reader.Value; break;
            case JsonToken.Null:
            case JsonToken.Undefined: node.type = Type.NULL; break;
            default: throw new JsonReaderException("unexpected " + reader.TokenType);
        }
    }
}
