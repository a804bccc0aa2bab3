// Stand-in for SimpleJSON (a JSON reader for Unity): parses with System.Text.Json and offers the
// node members the game reads.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public partial class JSONNode
    {
        internal JsonElement m_Element;
        internal bool m_Exists;

        internal JSONNode(JsonElement element, bool exists) { m_Element = element; m_Exists = exists; }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement child = default(JsonElement);
                bool found = m_Exists && m_Element.ValueKind == JsonValueKind.Object && m_Element.TryGetProperty(key, out child);
                return found ? new JSONNode(child, true) : new JSONNode(default(JsonElement), false);
            }
        }

        public string Value
        {
            get
            {
                if (!m_Exists) return string.Empty;
                switch (m_Element.ValueKind)
                {
                    case JsonValueKind.String: return m_Element.GetString();
                    // A JSON null gives an empty string here, while SimpleJSON's null node gives
                    // "null".
                    case JsonValueKind.Null: return string.Empty;
                    case JsonValueKind.True: return "true";
                    case JsonValueKind.False: return "false";
                    default: return m_Element.GetRawText();
                }
            }
        }

        public int AsInt { get { int v; return int.TryParse(Value, out v) ? v : (int)AsDouble; } }
        double AsDouble { get { double v; return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : 0; } }
        public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : AsDouble != 0; } }
        /// <summary>
        /// A node that is not an array gives an empty JSONArray here, where SimpleJSON gives null.
        /// </summary>
        public JSONArray AsArray { get { return new JSONArray(m_Element, m_Exists && m_Element.ValueKind == JsonValueKind.Array); } }

        public override string ToString() { return m_Exists ? m_Element.GetRawText() : string.Empty; }
    }

    public partial class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element, bool exists) : base(element, exists) { }

        public IEnumerable<JSONNode> Children
        {
            get { return m_Exists ? m_Element.EnumerateArray().Select(e => new JSONNode(e, true)).ToList() : new List<JSONNode>(); }
        }
    }

    public static partial class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonDocument.Parse(aJSON).RootElement.Clone(), true);
        }
    }
}
