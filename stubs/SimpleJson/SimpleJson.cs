// Stand-in for SimpleJson (JSON library): parsing and writing handed to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
    public static class SimpleJson
    {
        // JsonObject, JsonArray, string, long (integral), double, bool or null.
        public static object DeserializeObject(string json)
        {
            // Invalid JSON throws System.Text.Json's JsonException here, where SimpleJson throws
            // SerializationException.
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Read(doc.RootElement);
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject o = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = Read(p.Value);
                    return o;
                case JsonValueKind.Array:
                    JsonArray a = new JsonArray();
                    foreach (JsonElement x in e.EnumerateArray()) a.Add(Read(x));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        // Compact JSON text of a parsed value.
        internal static string Serialize(object value)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
                    Write(w, value);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object v)
        {
            switch (v)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case long l: w.WriteNumberValue(l); break;
                case int i: w.WriteNumberValue(i); break;
                case double d: w.WriteNumberValue(d); break;
                case float f: w.WriteNumberValue(f); break;
                case IDictionary<string, object> o:
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> kv in o)
                    {
                        w.WritePropertyName(kv.Key);
                        Write(w, kv.Value);
                    }
                    w.WriteEndObject();
                    break;
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (object x in list) Write(w, x);
                    w.WriteEndArray();
                    break;
                // Other values become their ToString text, where SimpleJson serializes an object's
                // public members.
                default: w.WriteStringValue(v.ToString()); break;
            }
        }
    }

    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString() { return SimpleJson.Serialize(this); }
    }

    public class JsonArray : List<object>
    {
        public override string ToString() { return SimpleJson.Serialize(this); }
    }
}
