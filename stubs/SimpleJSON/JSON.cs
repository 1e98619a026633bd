// Stand-in for SimpleJSON (a one-file JSON library no registry serves), built on System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        // Throws JsonException for text that is not JSON.
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return new JSONNode(document.RootElement.Clone());
            }
        }
    }

    // A parsed value; a missing one (default element) reads 0 and has no children.
    public class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>>
    {
        private readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        // An object's member by name. Missing: a node that reads 0.
        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement child;
                if (aKey != null && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out child))
                {
                    return new JSONNode(child);
                }
                return new JSONNode(default(JsonElement));
            }
        }

        // Numbers, and strings holding a number; 0 for anything else.
        public float AsFloat
        {
            get
            {
                float value;
                switch (element.ValueKind)
                {
                    case JsonValueKind.Number:
                        return (float)element.GetDouble();
                    case JsonValueKind.String:
                        return float.TryParse(element.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
                    default:
                        return 0f;
                }
            }
        }

        // An object's members by name.
        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            if (element.ValueKind == JsonValueKind.Object)
            {
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    yield return new KeyValuePair<string, JSONNode>(property.Name, new JSONNode(property.Value));
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
