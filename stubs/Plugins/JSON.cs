// Stand-in for the Boomlagoon.JSON parser, handed on to System.Text.Json.
using System;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        readonly JsonObject node;

        internal JSONObject(JsonObject node) { this.node = node; }

        // Null when the text is not a JSON object.
        public static JSONObject Parse(string text)
        {
            try { return JsonNode.Parse(text) is JsonObject o ? new JSONObject(o) : null; }
            catch (Exception e) when (e is JsonException || e is ArgumentNullException) { return null; }
        }

        public bool GetBoolean(string key) { return node[key] is JsonValue v && v.TryGetValue(out bool b) && b; }
        public string GetString(string key) { return node[key] is JsonValue v && v.TryGetValue(out string s) ? s : string.Empty; }
        public JSONArray GetArray(string key) { return node[key] is JsonArray a ? new JSONArray(a) : null; }
    }

    public class JSONArray
    {
        readonly JsonArray node;

        internal JSONArray(JsonArray node) { this.node = node; }

        public JSONValue this[int index] { get { return new JSONValue(node[index]); } }
    }

    public class JSONValue
    {
        public JSONObject Obj { get; }

        internal JSONValue(JsonNode node) { Obj = node is JsonObject o ? new JSONObject(o) : null; }
    }
}
