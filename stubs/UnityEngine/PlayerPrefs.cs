// Stands in for UnityEngine.PlayerPrefs: kept in PlayerPrefs.json under UnityStandIn.Host.DataFolder,
// written on every change so they last between runs.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file;

        static Dictionary<string, object> Values()
        {
            var path = Path.Combine(UnityStandIn.Host.DataFolder, "PlayerPrefs.json");
            if (values == null || file != path)
            {
                file = path;
                values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
            }
            return values;
        }

        static void Set(string key, object value)
        {
            Values()[key] = value;
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(UnityStandIn.Host.DataFolder);
            File.WriteAllText(file, JsonConvert.SerializeObject(values));
        }

        // A key kept as another kind of value reads as the default, as in Unity.
        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values().TryGetValue(key, out var v) && v is double d ? (float)d : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values().TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void SetFloat(string key, float value) => Set(key, (double)value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }
    }
}
