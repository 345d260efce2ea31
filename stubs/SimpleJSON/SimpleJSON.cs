/*
 * Stand-in of the SimpleJSON parser (outside library): JSON.Parse reads a JSON text into a tree
 * of JSONNode values. As in SimpleJSON, a missing key or index gives an empty node (AsInt 0,
 * Count 0, Value "") rather than null.
 */
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            var options = new JsonDocumentOptions {AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip};
            using (var document = JsonDocument.Parse(aJSON, options))
            {
                return new JSONNode(document.RootElement.Clone());
            }
        }
    }

    public class JSONNode
    {
        private readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public JSONNode this[string aKey] =>
            element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out var value)
                ? new JSONNode(value)
                : new JSONNode(default);

        public JSONNode this[int aIndex] =>
            element.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength()
                ? new JSONNode(element[aIndex])
                : new JSONNode(default);

        public int Count
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.Array:
                        return element.GetArrayLength();
                    case JsonValueKind.Object:
                        var count = 0;
                        foreach (var unused in element.EnumerateObject()) count++;
                        return count;
                    default:
                        return 0;
                }
            }
        }

        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String:
                        return element.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                        // A number keeps its text as written, so 1.50 stays "1.50"; SimpleJSON
                        // stores a double and gives its invariant ToString, "1.5".
                        return element.GetRawText();
                    default:
                        return "";
                }
            }
        }

        public int AsInt =>
            double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? (int) number : 0;
    }
}
