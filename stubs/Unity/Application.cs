// Stand-in for UnityEngine.Application and PlayerPrefs (not Unity's code).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, Android, IPhonePlayer, WebGLPlayer }

    public static class Application
    {
        public static bool quitCalled;

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        // GAME_DATA_PATH, else `game-data` in the user's local application data folder; created when missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() { quitCalled = true; }
    }

    // Kept in `playerprefs.txt` in persistentDataPath, one `type<TAB>key<TAB>value` line each.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, object> Prefs
        {
            get
            {
                string file = FilePath;
                if (prefs != null && loadedFrom == file) return prefs;
                prefs = new Dictionary<string, object>();
                loadedFrom = file;
                if (!File.Exists(file)) return prefs;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) prefs[key] = i;
                    else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) prefs[key] = f;
                    else if (p[0] == "s") prefs[key] = v;
                }
                return prefs;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        static void Set(string key, object value) { Prefs[key] = value; Save(); }

        static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Prefs)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }
    }
}
