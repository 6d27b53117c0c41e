// Stand-in for the Unity engine: PlayerPrefs, small saved settings kept in a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static bool dirty;

        /// <summary>
        /// Unity keeps prefs in platform storage, such as the registry on Windows, not in a file
        /// under persistentDataPath.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    try
                    {
                        var saved = JsonConvert.DeserializeObject<Dictionary<string, Newtonsoft.Json.Linq.JValue>>(File.ReadAllText(FilePath));
                        foreach (var kv in saved)
                            values[kv.Key] = kv.Value.Type == Newtonsoft.Json.Linq.JTokenType.Integer ? (object)kv.Value.ToObject<int>()
                                : kv.Value.Type == Newtonsoft.Json.Linq.JTokenType.Float ? kv.Value.ToObject<float>() : kv.Value.ToObject<string>();
                    }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message); }
                }
                return values;
            }
        }

        static void Set(string key, object value) { Values[key] = value; dirty = true; }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) dirty = true; }
        public static void DeleteAll() { Values.Clear(); dirty = true; }

        /// <summary>Writes the changed values to the file (also done when the player loop stops).</summary>
        public static void Save()
        {
            if (!dirty) return;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            dirty = false;
        }
    }
}
