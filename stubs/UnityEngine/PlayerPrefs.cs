// Stand-in for Unity's UnityEngine.PlayerPrefs, kept in <persistentDataPath>/playerprefs.json (engine not available here).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null)
                    return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    var stored = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
                    foreach (var pair in stored)
                        values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : (object)pair.Value.GetString();
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        /// <summary>
        /// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        internal static void Reload() { values = null; }
    }
}
