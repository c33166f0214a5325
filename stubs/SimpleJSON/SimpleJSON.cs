// Stand-in for SimpleJSON, an outside script that can't be had here: JSON.Parse and a node's
// string indexer and string value, handed on to System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;

        internal JSONNode(JsonNode node) { this.node = node; }

        /// <summary>The member of an object, or null when there is none.</summary>
        public JSONNode this[string key] =>
            node is JsonObject obj && obj.TryGetPropertyValue(key, out JsonNode value) && value != null ? new JSONNode(value) : null;

        public string Value => node is JsonValue v && v.TryGetValue(out string s) ? s : node.ToJsonString();

        public static implicit operator string(JSONNode d) => d?.Value;

        public override string ToString() => node.ToJsonString();
    }

    public static class JSON
    {
        /// <summary>Null for text that isn't JSON.</summary>
        public static JSONNode Parse(string aJSON)
        {
            try
            {
                JsonNode node = JsonNode.Parse(aJSON);
                return node == null ? null : new JSONNode(node);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
