// Stand-in for UnityEngine.Application and PlayerPrefs (not Unity's code).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer }

    public static class Application
    {
        public static bool quitCalled;

        /// <summary>
        /// This is always LinuxPlayer in this stub, whatever machine it runs on; Unity reports the
        /// platform the player is actually running on.
        /// </summary>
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

        /// <summary>
        /// This only sets quitCalled; Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() { quitCalled = true; }
    }

    // Kept in `playerprefs.txt` in persistentDataPath, one `key<TAB>value` line each.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, int> Prefs
        {
            get
            {
                string file = FilePath;
                if (prefs != null && loadedFrom == file) return prefs;
                prefs = new Dictionary<string, int>();
                loadedFrom = file;
                if (!File.Exists(file)) return prefs;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] p = line.Split('\t');
                    // The last two fields, so older `i<TAB>key<TAB>value` lines still read.
                    if (p.Length > 1 && int.TryParse(p[^1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) prefs[p[^2]] = i;
                }
                return prefs;
            }
        }

        public static int GetInt(string key) => Prefs.GetValueOrDefault(key);
        /// <summary>
        /// This stub writes the file on every SetInt, while Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Prefs) sb.Append(kv.Key).Append('\t').Append(kv.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }
    }
}
