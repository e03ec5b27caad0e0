// Stand-in for UnityEngine.Resources: assets under Assets/Resources, null when missing (not Unity's code).
using System.Collections.Generic;
using System.IO;
using Type = System.Type;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string assets;

        // GAME_ASSETS, else the first Assets folder upward from the working directory, then from the program.
        internal static string AssetsPath
        {
            get
            {
                if (assets != null) return assets;
                string env = System.Environment.GetEnvironmentVariable("GAME_ASSETS");
                return assets = !string.IsNullOrEmpty(env) ? env : Up(Directory.GetCurrentDirectory()) ?? Up(System.AppContext.BaseDirectory) ?? "Assets";
            }
        }

        static string Up(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets");
            return null;
        }

        internal static void Clear()
        {
            cache.Clear();
            assets = null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        static Object Load(string path, Type type)
        {
            // Each path is read once as one asset, prefab before text before sound, so
            // Load<TextAsset> on a path that also has a prefab gives null here; Unity returns the
            // asset of the asked type.
            if (!cache.TryGetValue(path, out Object o)) cache[path] = o = Read(path);
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return type.IsInstanceOfType(o) ? o : null;
        }

        static Object Read(string path)
        {
            string file = Path.Combine(AssetsPath, "Resources", path), name = Path.GetFileName(path);
            Object o = null;
            if (File.Exists(file + ".prefab")) o = Layout.Build(file + ".prefab", true)[0];
            else if (File.Exists(file + ".txt")) o = new TextAsset(File.ReadAllText(file + ".txt"));
            else if (File.Exists(file + ".wav")) o = new AudioClip();
            if (o != null) o.name = name;
            return o;
        }
    }
}
