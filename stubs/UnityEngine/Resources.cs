// Stand-in for UnityEngine (Unity engine API): Resources, assets (TextAsset, Texture, AudioClip), AudioSource, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        // Host/test registry. A registered GameObject becomes a prefab: taken out of the scene, active for its copies.
        public static void Register(string path, Object asset)
        {
            registry[path] = asset;
            if (asset is GameObject go)
            {
                go.asset = true;
                go._activeSelf = true;
            }
        }

        // Registered asset, else the text file Resources/<path>.* beside the program as a TextAsset, else null.
        public static Object Load(string path)
        {
            if (registry.TryGetValue(path, out Object asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir)) return null;
            string found = Directory.GetFiles(dir, Path.GetFileName(file) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            return found == null ? null : new TextAsset(File.ReadAllText(found)) { name = Path.GetFileName(path) };
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            if (o is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture : Object { }

    public class AudioClip : Object { }

    // Nothing is heard; the state is kept.
    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        /// <summary>
        /// in Unity a non-looping clip stops counting as playing when it ends, and PlayOneShot
        /// plays its clip; here nothing advances, so isPlaying stays true until Stop, and
        /// PlayOneShot ignores its arguments.
        /// </summary>
        public bool isPlaying => playing && !(clip is null);
        public void Play() => playing = !(clip is null);
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    // Kept in <program dir>/PlayerPrefs.txt, lines "type\tkey\tvalue", written on each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, (string type, string value)> prefs;
        static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, (string type, string value)> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, (string, string)>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] f = line.Split('\t');
                        if (f.Length == 3) prefs[Unescape(f[1])] = (f[0], Unescape(f[2]));
                    }
                return prefs;
            }
        }

        static void Set(string key, string type, string value)
        {
            Prefs[key] = (type, value);
            Save();
        }

        static string Get(string key, string type) => Prefs.TryGetValue(key, out var v) && v.type == type ? v.value : null;

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "string", value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, "int") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, "float") is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        public static void Save() =>
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Value.type + "\t" + Escape(p.Key) + "\t" + Escape(p.Value.value)));

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
