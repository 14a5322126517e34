// Stand-in for the SimpleJSON library, only what Parsing calls; it hands on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement);
    }

    // A node of the parsed text; a missing node reads as null.
    public class JSONNode : IEnumerable<JSONNode>
    {
        readonly JsonElement? element;

        internal JSONNode(JsonElement? element) { this.element = element; }

        bool IsArray => element?.ValueKind == JsonValueKind.Array;

        public JSONNode this[int index] =>
            new JSONNode(IsArray && index >= 0 && index < element.Value.GetArrayLength() ? element.Value[index] : null);

        public IEnumerator<JSONNode> GetEnumerator()
        {
            if (IsArray)
                foreach (JsonElement child in element.Value.EnumerateArray())
                    yield return new JSONNode(child);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => element?.GetRawText() ?? "null";
    }
}
