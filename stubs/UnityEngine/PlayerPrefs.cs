// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in one JSON file (FilePath), written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // The game keeps only ints (ObscuredPrefs stores its bools as ints too).
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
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

        public static int GetInt(string key, int defaultValue)
        {
            EnsureLoaded();
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            EnsureLoaded();
            values[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            EnsureLoaded();
            return values.ContainsKey(key);
        }

        // Writes a temporary file, then moves it over the real one.
        public static void Save()
        {
            EnsureLoaded();
            string json = JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true });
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
            foreach (KeyValuePair<string, int> pair in JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(filePath)))
            {
                values[pair.Key] = pair.Value;
            }
        }

        private static void EnsureLoaded()
        {
            if (!loaded) Reload();
        }
    }
}
