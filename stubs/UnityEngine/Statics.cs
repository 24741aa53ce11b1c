// Stand-in for the Unity engine: logging, saved preferences, random numbers, resources, screen and immediate-mode GUI, with hooks the host sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
    }

    /// <summary>Kept in the file at path, one line a key: key, type letter (i, f, s) and value,
    /// separated by tabs.</summary>
    public static class PlayerPrefs
    {
        internal static string path = "PlayerPrefs.prefs";
        static SortedDictionary<string, string[]> values; // key -> { type letter, value }; null until loaded

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            string s = Get(key, "i");
            return s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float v;
            string s = Get(key, "f");
            return s != null && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, "s") ?? defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }

        public static void Save() { Write(); }

        /// <summary>Forgets the values in memory; the next use reads the file again.</summary>
        internal static void Reset() { values = null; }

        static string Get(string key, string type)
        {
            string[] e;
            return Values.TryGetValue(key, out e) && e[0] == type ? e[1] : null;
        }

        static void Set(string key, string type, string value)
        {
            Values[key] = new[] { type, value };
            Write();
        }

        static SortedDictionary<string, string[]> Values
        {
            get
            {
                if (values != null) return values;
                values = new SortedDictionary<string, string[]>(StringComparer.Ordinal);
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                    {
                        string[] parts = line.Split('\t', 3);
                        if (parts.Length == 3) values[parts[0]] = new[] { parts[1], parts[2] };
                    }
                }
                return values;
            }
        }

        static void Write()
        {
            var lines = new List<string>();
            foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value[0] + "\t" + kv.Value[1]);
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllLines(path, lines);
        }
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();

        internal static void Seed(int seed) { rng = new System.Random(seed); }

        /// <summary>min included, max excluded; min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max)
        {
            float t = rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);
            return min + (max - min) * t;
        }
    }

    public static class Resources
    {
        internal static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Only text assets exist: folder/path.txt read as UTF-8; anything else is null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(TextAsset)) return null;
            string file = Path.Combine(folder, path + ".txt");
            if (!File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = Path.GetFileName(path) } as T;
        }

        public static void UnloadUnusedAssets() { }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    /// <summary>The host answers for the player: clicked names the button pressed this frame,
    /// slider the value the slider is dragged to; labels holds the last OnGUI pass's labels.</summary>
    public static class GUILayout
    {
        internal static string clicked;
        internal static float? slider;
        internal static List<string> labels = new List<string>();

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

        public static bool Button(string text, params GUILayoutOption[] options) { return text == clicked; }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return slider ?? value;
        }

        public static void Label(string text, params GUILayoutOption[] options) { labels.Add(text); }

        internal static void BeginFrame() { labels.Clear(); }

        /// <summary>The click and slider value last one OnGUI pass.</summary>
        internal static void EndFrame()
        {
            clicked = null;
            slider = null;
        }
    }
}
