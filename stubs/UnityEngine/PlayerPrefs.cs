// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in one JSON file (FilePath), written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each key holds an int, a float or a string, as in Unity.
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string filePath = "playerprefs.save.json";
        private static bool loaded;

        // Stand-in only: where the prefs live. Setting it loads that file (a missing file means no prefs).
        public static string FilePath
        {
            set
            {
                filePath = value;
                Reload();
            }
        }

        public static int GetInt(string key, int defaultValue) => Get(key, out object v) && v is int i ? i : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static bool HasKey(string key)
        {
            EnsureLoaded();
            return values.ContainsKey(key);
        }

        // Writes a temporary file, then moves it over the real one.
        public static void Save()
        {
            EnsureLoaded();
            Dictionary<string, int> ints = new Dictionary<string, int>();
            Dictionary<string, float> floats = new Dictionary<string, float>();
            Dictionary<string, string> strings = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                switch (pair.Value)
                {
                    case int i: ints[pair.Key] = i; break;
                    case float f: floats[pair.Key] = f; break;
                    case string s: strings[pair.Key] = s; break;
                }
            }
            string json = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["ints"] = ints,
                ["floats"] = floats,
                ["strings"] = strings,
            }, new JsonSerializerOptions
            {
                WriteIndented = true,
                NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            });

            string full = Path.GetFullPath(filePath);
            string folder = Path.GetDirectoryName(full);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            string temp = full + ".tmp";
            File.WriteAllText(temp, json);
            File.Move(temp, full, true);
        }

        // Forgets what is in memory and reads the file again.
        internal static void Reload()
        {
            values.Clear();
            loaded = true;
            if (!File.Exists(filePath)) return;
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(filePath));
            JsonElement root = doc.RootElement;
            if (root.TryGetProperty("ints", out JsonElement ints))
                foreach (JsonProperty p in ints.EnumerateObject()) values[p.Name] = p.Value.GetInt32();
            if (root.TryGetProperty("floats", out JsonElement floats))
                foreach (JsonProperty p in floats.EnumerateObject()) values[p.Name] = ReadFloat(p.Value);
            if (root.TryGetProperty("strings", out JsonElement strings))
                foreach (JsonProperty p in strings.EnumerateObject()) values[p.Name] = p.Value.GetString() ?? "";
        }

        // NaN and infinities are written as strings by the serializer.
        private static float ReadFloat(JsonElement e) =>
            e.ValueKind == JsonValueKind.String ? float.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetSingle();

        private static void EnsureLoaded()
        {
            if (!loaded) Reload();
        }

        private static bool Get(string key, out object value)
        {
            EnsureLoaded();
            return values.TryGetValue(key, out value);
        }

        private static void Set(string key, object value)
        {
            EnsureLoaded();
            values[key] = value;
            Save();
        }
    }
}
