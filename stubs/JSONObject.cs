// Stand-in for the JSONObject JSON helper class: a JSON tree read with System.Text.Json and printed with Utf8JsonWriter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// One JSON value. Objects keep their field names in <see cref="keys"/> and the matching values in
/// <see cref="list"/>, both in file order; arrays keep their items in <see cref="list"/>.
/// </summary>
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

    /// <summary>
    /// The child values in order (the field values of an object, the items of an array); null for
    /// other kinds.
    /// </summary>
    public List<JSONObject> list { get; private set; }

    /// <summary>
    /// The field names of an object in order; empty for an array, null for other kinds.
    /// </summary>
    public List<string> keys { get; private set; }

    /// <summary>
    /// The text of a string value; null for other kinds.
    /// </summary>
    public string str { get; private set; }

    private Type type;
    private string numberText;
    private bool boolValue;

    /// <summary>
    /// A number's value as a float; 0 for other kinds.
    /// </summary>
    public float f
    {
        get { return numberText == null ? 0f : float.Parse(numberText, NumberStyles.Float, CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// A number's value as a double; 0 for other kinds.
    /// </summary>
    public double n
    {
        get { return numberText == null ? 0d : double.Parse(numberText, NumberStyles.Float, CultureInfo.InvariantCulture); }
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
    /// Parses JSON text (comments and trailing commas allowed). Throws JsonException on text that is
    /// not JSON.
    /// </summary>
    public JSONObject(string json) : this(Type.NULL)
    {
        JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        using (JsonDocument document = JsonDocument.Parse(json.TrimStart('\uFEFF'), options))
        {
            CopyFrom(FromElement(document.RootElement));
        }
    }

    public JSONObject this[string name]
    {
        get { return GetField(name); }
    }

    public void AddField(string name, string value)
    {
        AddField(name, value == null ? new JSONObject(Type.NULL) : new JSONObject(Type.STRING) { str = value });
    }

    public void AddField(string name, float value)
    {
        AddField(name, Number(value.ToString("R", CultureInfo.InvariantCulture)));
    }

    public void AddField(string name, int value)
    {
        AddField(name, Number(value.ToString(CultureInfo.InvariantCulture)));
    }

    public void AddField(string name, bool value)
    {
        AddField(name, new JSONObject(Type.BOOL) { boolValue = value });
    }

    /// <summary>
    /// Adding a field makes an empty array an object. A null value is stored as JSON null.
    /// </summary>
    public void AddField(string name, JSONObject value)
    {
        BecomeContainer(Type.OBJECT);
        keys.Add(name);
        list.Add(value ?? new JSONObject(Type.NULL));
    }

    /// <summary>
    /// Adding an item makes an empty object an array. A null value is stored as JSON null.
    /// </summary>
    public void Add(JSONObject value)
    {
        BecomeContainer(Type.ARRAY);
        list.Add(value ?? new JSONObject(Type.NULL));
    }

    /// <summary>
    /// The value of the first field with this name, or null when there is none.
    /// </summary>
    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT)
        {
            return null;
        }

        int index = keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }

    public bool HasField(string name)
    {
        return type == Type.OBJECT && keys.Contains(name);
    }

    public string Print(bool pretty)
    {
        JsonWriterOptions options = new JsonWriterOptions { Indented = pretty, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        using (MemoryStream stream = new MemoryStream())
        {
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
            {
                Write(writer);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    private static JSONObject Number(string text)
    {
        return new JSONObject(Type.NUMBER) { numberText = text };
    }

    /// <summary>
    /// Mixing fields and items in one node is refused, since keys and values would no longer pair.
    /// </summary>
    private void BecomeContainer(Type kind)
    {
        if (type != Type.OBJECT && type != Type.ARRAY)
        {
            throw new InvalidOperationException("Cannot add children to a JSON " + type + ".");
        }
        if (type != kind && list.Count > 0)
        {
            throw new InvalidOperationException("Cannot add " + (kind == Type.OBJECT ? "a field to a non-empty array." : "an item to a non-empty object."));
        }
        type = kind;
    }

    private void CopyFrom(JSONObject other)
    {
        type = other.type;
        list = other.list;
        keys = other.keys;
        str = other.str;
        numberText = other.numberText;
        boolValue = other.boolValue;
    }

    private static JSONObject FromElement(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                JSONObject obj = new JSONObject(Type.OBJECT);
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    obj.keys.Add(property.Name);
                    obj.list.Add(FromElement(property.Value));
                }
                return obj;
            case JsonValueKind.Array:
                JSONObject array = new JSONObject(Type.ARRAY);
                foreach (JsonElement item in element.EnumerateArray())
                {
                    array.list.Add(FromElement(item));
                }
                return array;
            case JsonValueKind.String:
                return new JSONObject(Type.STRING) { str = element.GetString() };
            case JsonValueKind.Number:
                return Number(element.GetRawText());
            case JsonValueKind.True:
            case JsonValueKind.False:
                return new JSONObject(Type.BOOL) { boolValue = element.GetBoolean() };
            default:
                return new JSONObject(Type.NULL);
        }
    }

    private void Write(Utf8JsonWriter writer)
    {
        switch (type)
        {
            case Type.OBJECT:
                writer.WriteStartObject();
                for (int i = 0; i < list.Count; i++)
                {
                    writer.WritePropertyName(keys[i]);
                    list[i].Write(writer);
                }
                writer.WriteEndObject();
                break;
            case Type.ARRAY:
                writer.WriteStartArray();
                foreach (JSONObject item in list)
                {
                    item.Write(writer);
                }
                writer.WriteEndArray();
                break;
            case Type.STRING:
                writer.WriteStringValue(str);
                break;
            case Type.NUMBER:
                writer.WriteRawValue(numberText);
                break;
            case Type.BOOL:
                writer.WriteBooleanValue(boolValue);
                break;
            default:
                writer.WriteNullValue();
                break;
        }
    }
}
