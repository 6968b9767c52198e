// Stands in for UnityEngine.PlayerPrefs: typed values kept in a JSON file at Engine.PrefsPath (loaded lazily, written by Save).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value keeps its type: "s" string, "i" int, "f" float.
        static Dictionary<string, KeyValuePair<string, string>> values;

        static Dictionary<string, KeyValuePair<string, string>> V
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, KeyValuePair<string, string>>();
                if (File.Exists(Engine.PrefsPath))
                {
                    var raw = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(Engine.PrefsPath));
                    foreach (var p in raw) values[p.Key] = new KeyValuePair<string, string>(p.Value[0], p.Value[1]);
                }
                return values;
            }
        }

        /// <summary>
        /// Not part of Unity: drops the cached prefs and device id so the next read goes back to
        /// the files.
        /// </summary>
        internal static void Unload() { values = null; SystemInfo.id = null; }

        static string Get(string key, string type)
        {
            return V.TryGetValue(key, out var v) && v.Key == type ? v.Value : null;
        }
        static void Set(string key, string type, string value) { V[key] = new KeyValuePair<string, string>(type, value); }

        public static bool HasKey(string key) { return V.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, "s") ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            string s = Get(key, "i");
            return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture);
        }
        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key, float defaultValue = 0)
        {
            string s = Get(key, "f");
            return s == null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture);
        }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void DeleteKey(string key) { V.Remove(key); }
        public static void DeleteAll() { V.Clear(); }

        /// <summary>
        /// Changes stay in memory until Save; Unity also writes prefs when the application quits,
        /// which this stub never does.
        /// </summary>
        public static void Save()
        {
            var raw = new Dictionary<string, string[]>();
            foreach (var p in V) raw[p.Key] = new[] { p.Value.Key, p.Value.Value };
            string dir = Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsPath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Engine.PrefsPath, JsonSerializer.Serialize(raw, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
