// Stand-in for the WyrmTale JSON library: a JSON object as a dictionary of fields; parsing and printing are handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace WyrmTale
{
    /// <summary>
    /// Holds a JSON object as a field dictionary. Setting serialized parses the text with
    /// JsonDocument, and Read turns each value into a nested JSON, an object array, a string, a
    /// bool, null, or a number: an int when it fits Int32 and a float otherwise. Getting serialized
    /// streams the fields back out through Write. The To accessors look a key up through the
    /// indexer and convert it with the invariant culture, giving 0, false or an empty string for a
    /// missing key.
    /// </summary>
    public class JSON
    {
        // Values: null, string, bool, int, float (numbers read from text), other numbers, JSON, and lists or arrays of these.
        public Dictionary<string, object> fields = new Dictionary<string, object>();

        public object this[string key]
        {
            get => fields.TryGetValue(key, out object value) ? value : null;
            set => fields[key] = value;
        }

        // Reading replaces every field; null or empty text gives an empty object.
        public string serialized
        {
            get
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    using (Utf8JsonWriter writer = new Utf8JsonWriter(stream)) Write(writer, this);
                    return Encoding.UTF8.GetString(stream.ToArray());
                }
            }
            set
            {
                fields = new Dictionary<string, object>();
                if (string.IsNullOrEmpty(value)) return;
                using (JsonDocument document = JsonDocument.Parse(value))
                {
                    foreach (JsonProperty property in document.RootElement.EnumerateObject()) fields[property.Name] = Read(property.Value);
                }
            }
        }

        // A missing or non-list field gives an empty array.
        public T[] ToArray<T>(string key)
        {
            object value = this[key];
            if (!(value is IEnumerable list) || value is string) return new T[0];
            return list.Cast<object>().Select(item => item == null || item is T ? (T)item : (T)Convert.ChangeType(item, typeof(T), CultureInfo.InvariantCulture)).ToArray();
        }

        public int ToInt(string key) => this[key] == null ? 0 : Convert.ToInt32(this[key], CultureInfo.InvariantCulture);
        public float ToFloat(string key) => this[key] == null ? 0f : Convert.ToSingle(this[key], CultureInfo.InvariantCulture);
        public bool ToBoolean(string key) => this[key] != null && Convert.ToBoolean(this[key], CultureInfo.InvariantCulture);
        public string ToString(string key) => this[key] == null ? "" : Convert.ToString(this[key], CultureInfo.InvariantCulture);

        private static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSON json = new JSON();
                    foreach (JsonProperty property in element.EnumerateObject()) json.fields[property.Name] = Read(property.Value);
                    return json;
                case JsonValueKind.Array: return element.EnumerateArray().Select(Read).ToArray();
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.Number: return element.TryGetInt32(out int number) ? number : (object)element.GetSingle();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case null: writer.WriteNullValue(); break;
                case string text: writer.WriteStringValue(text); break;
                case bool flag: writer.WriteBooleanValue(flag); break;
                case float single: writer.WriteNumberValue(single); break;
                case JSON json:
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, object> field in json.fields)
                    {
                        writer.WritePropertyName(field.Key);
                        Write(writer, field.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case IEnumerable list:
                    writer.WriteStartArray();
                    foreach (object item in list) Write(writer, item);
                    writer.WriteEndArray();
                    break;
                default: writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)); break;
            }
        }

        public static class _JSON
        {
            public static JSON Deserialize(string text) => new JSON { serialized = text };
        }
    }
}
