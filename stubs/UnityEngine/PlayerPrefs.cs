// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory for the run (Engine.Reset clears them), or,
// when the host names a file (Engine.KeepPlayerPrefs), read from it and written back on Save, as the player keeps them.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        internal static string file;

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();

        // The file holds each key as [type, value]: "int", "float" or "string".
        public static void Save()
        {
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(prefs.ToDictionary(p => p.Key,
                p => new[] { p.Value is int ? "int" : p.Value is float ? "float" : "string", System.Convert.ToString(p.Value, CultureInfo.InvariantCulture) })));
        }

        internal static void Load(string path)
        {
            file = path;
            if (!File.Exists(path)) return;
            foreach (var p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)))
                prefs[p.Key] = p.Value[0] == "int" ? int.Parse(p.Value[1], CultureInfo.InvariantCulture)
                    : p.Value[0] == "float" ? float.Parse(p.Value[1], CultureInfo.InvariantCulture) : (object)p.Value[1];
        }

        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        // A missing key, or one stored as another type, gives the default.
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    }
}
