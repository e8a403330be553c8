// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory for the run (Engine.Reset clears them).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();
        public static void Save() { }

        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        // A missing key, or one stored as another type, gives the default.
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    }
}
