// Stand-in for Boomlagoon JSON (Boomlagoon.JSON.JSONObject): parses with System.Text.Json and reads string fields.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        private readonly JsonElement root;

        private JSONObject(JsonElement root)
        {
            this.root = root;
        }

        // Returns null when the text is not valid JSON or not a JSON object.
        public static JSONObject Parse(string jsonString)
        {
            if (string.IsNullOrEmpty(jsonString)) return null;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(jsonString))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object) return null;
                    return new JSONObject(document.RootElement.Clone());
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        // The string value under key, or null if the key is missing or not a string.
        public string GetString(string key)
        {
            if (root.TryGetProperty(key, out JsonElement value) && value.ValueKind == JsonValueKind.String)
            {
                return value.GetString();
            }
            return null;
        }
    }
}
