// Stand-in for the SimpleJSON source plug-in (Lib.SimpleJSON): a read-only JSON tree whose parsing is handed to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace Lib.SimpleJSON
{
    /// <summary>
    /// Parses JSON text into a <see cref="JSONNode"/> tree.
    /// </summary>
    public static class JSON
    {
        private static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        /// <summary>
        /// Parses <paramref name="json"/>; malformed text throws. Values that are not strings
        /// (numbers, true, false, null) keep their literal text as their string value.
        /// </summary>
        public static JSONNode Parse(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json, s_Options))
            {
                return JSONNode.FromElement(document.RootElement);
            }
        }
    }

    /// <summary>
    /// A node of a parsed JSON tree: an object, an array or a value.
    /// </summary>
    public class JSONNode
    {
        private readonly string m_Value;

        internal JSONNode(string value)
        {
            m_Value = value;
        }

        /// <summary>
        /// The child with this key; null when the node is not an object or has no such key.
        /// </summary>
        public virtual JSONNode this[string key] => null;

        /// <summary>
        /// Number of children; zero for a plain value.
        /// </summary>
        public virtual int Count => 0;

        /// <summary>
        /// This node as an object, or null when it is not one.
        /// </summary>
        public JSONClass AsObject => this as JSONClass;

        /// <summary>
        /// The text of a value node; an empty string for objects and arrays, null for a null node.
        /// </summary>
        public static explicit operator string(JSONNode node)
        {
            return node?.m_Value;
        }

        internal static JSONNode FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass node = new JSONClass();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        node.Set(property.Name, FromElement(property.Value));
                    }
                    return node;
                case JsonValueKind.Array:
                    List<JSONNode> items = new List<JSONNode>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        items.Add(FromElement(item));
                    }
                    return new JSONArray(items);
                case JsonValueKind.String:
                    return new JSONNode(element.GetString());
                default:
                    return new JSONNode(element.GetRawText());
            }
        }
    }

    /// <summary>
    /// A JSON object: children reached by key; a repeated key keeps its last value.
    /// </summary>
    public class JSONClass : JSONNode
    {
        private readonly Dictionary<string, JSONNode> m_Children = new Dictionary<string, JSONNode>();

        internal JSONClass() : base(string.Empty)
        {
        }

        public override JSONNode this[string key] => key != null && m_Children.TryGetValue(key, out JSONNode child) ? child : null;

        public override int Count => m_Children.Count;

        internal void Set(string key, JSONNode child)
        {
            m_Children[key] = child;
        }
    }

    /// <summary>
    /// A JSON array.
    /// </summary>
    internal sealed class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_Items;

        internal JSONArray(List<JSONNode> items) : base(string.Empty)
        {
            m_Items = items;
        }

        public override int Count => m_Items.Count;
    }
}
