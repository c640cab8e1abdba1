// Stand-in for Unity's PlayerPrefs (the engine is not rebuilt here): the preferences are kept in the file PlayerPrefs.txt
// under Application.persistentDataPath, one "type key value" line each (key and value escaped), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs()
        {
            string file = FilePath;
            // The store follows Application.persistentDataPath: when that path changes, the
            // preferences of the new place are loaded and the ones in memory are dropped, whereas
            // Unity keeps its preferences apart from that path.
            if (file == loadedFrom) return prefs;
            loadedFrom = file;
            prefs.Clear();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] f = line.Split(' ');
                    if (f.Length != 3) continue;
                    string key = Uri.UnescapeDataString(f[1]), value = Uri.UnescapeDataString(f[2]);
                    if (f[0] == "int") prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
                    else if (f[0] == "float") prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
                    else prefs[key] = value;
                }
            return prefs;
        }

        static void Set(string key, object value) { Prefs()[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) { return Prefs().TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs().Remove(key)) Save(); }
        public static void DeleteAll() { Prefs().Clear(); Save(); }

        public static void Save()
        {
            var lines = Prefs().Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + " "
                + Uri.EscapeDataString(p.Key) + " " + Uri.EscapeDataString(p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, lines);
        }
    }
}
