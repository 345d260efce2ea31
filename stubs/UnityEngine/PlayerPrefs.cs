/*
 * Part of the plain stand-in of the Unity engine: PlayerPrefs. The values (int, float or string
 * per key) are read lazily, on first use, from <persistentDataPath>/playerprefs.json and the file
 * is written again on every change, so a later start sees what an earlier one saved.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> prefs;

        internal static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return prefs;
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                {
                    foreach (JsonProperty p in doc.RootElement.GetProperty("ints").EnumerateObject()) prefs[p.Name] = p.Value.GetInt32();
                    foreach (JsonProperty p in doc.RootElement.GetProperty("floats").EnumerateObject()) prefs[p.Name] = p.Value.GetSingle();
                    foreach (JsonProperty p in doc.RootElement.GetProperty("strings").EnumerateObject()) prefs[p.Name] = p.Value.GetString();
                }

                return prefs;
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            return Prefs.TryGetValue(key, out object value) && value is T t ? t : defaultValue;
        }

        private static void Set(string key, object value)
        {
            Prefs[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key)) Save();
        }

        public static void Save()
        {
            var ints = new Dictionary<string, int>();
            var floats = new Dictionary<string, float>();
            var strings = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> p in Prefs)
            {
                if (p.Value is int i) ints[p.Key] = i;
                else if (p.Value is float f) floats[p.Key] = f;
                else strings[p.Key] = (string) p.Value;
            }

            File.WriteAllText(FilePath, JsonSerializer.Serialize(new Dictionary<string, object> {{"ints", ints}, {"floats", floats}, {"strings", strings}}));
        }

        // EngineHost.Reset and Restart: forgets every value (read again from the file on next use); Reset deletes the file.
        internal static void Reset(bool deleteFile)
        {
            prefs = null;
            if (deleteFile && File.Exists(FilePath)) File.Delete(FilePath);
        }
    }
}
