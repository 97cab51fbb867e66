// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/value settings kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> i { get; set; } = new(); public Dictionary<string, float> f { get; set; } = new(); public Dictionary<string, string> s { get; set; } = new(); }
        static Store s_Store;
        static string s_File;

        static Store Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (file != s_File)
                {
                    s_File = file;
                    s_Store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                }
                return s_Store;
            }
        }

        static bool Remove(string key) { return Data.i.Remove(key) | s_Store.f.Remove(key) | s_Store.s.Remove(key); }
        static void Save() { File.WriteAllText(s_File, JsonSerializer.Serialize(s_Store)); }

        static void Set<T>(Dictionary<string, T> d, string key, T value)
        {
            Remove(key);
            d[key] = value;
            // Written to disk on every set, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save or a normal quit.
            Save();
        }

        static T Get<T>(Dictionary<string, T> d, string key, T def) { return d.TryGetValue(key, out T v) ? v : def; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(Data.i, key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(Data.f, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(Data.s, key, defaultValue); }
        public static void SetInt(string key, int value) { Set(Data.i, key, value); }
        public static void SetFloat(string key, float value) { Set(Data.f, key, value); }
        public static void SetString(string key, string value) { Set(Data.s, key, value); }
        public static bool HasKey(string key) { return Data.i.ContainsKey(key) || s_Store.f.ContainsKey(key) || s_Store.s.ContainsKey(key); }

        public static void DeleteKey(string key) { if (Remove(key)) Save(); }
    }
}
