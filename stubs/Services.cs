// Stand-in for the Unity engine (UnityEngine): the members the game's scripts call, run by the host in example/.
// This file: PlayerPrefs (kept in a text file), Application, Social, Debug and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Saved settings, kept in memory and written to a text file by Save (and Engine.Quit); read lazily on first use.
    /// The file has one key a line: key, tab, type (i, f or s), tab, value; backslash, tab and line breaks are escaped.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>Where the file is: env var PLAYERPREFS_PATH, else playerprefs.prefs in the working folder.</summary>
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is { Length: > 0 } p ? p : "playerprefs.prefs";

        static Dictionary<string, object> data;
        static Dictionary<string, object> Data => data ??= Load();

        public static void SetInt(string key, int value) => Data[key] = value;
        public static void SetFloat(string key, float value) => Data[key] = value;
        public static void SetString(string key, string value) => Data[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void DeleteKey(string key) => Data.Remove(key);
        public static void DeleteAll() => Data.Clear();

        public static void Save()
        {
            var text = new StringBuilder();
            foreach (var pair in Data.OrderBy(kv => kv.Key, StringComparer.Ordinal))
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                             : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(Escape(pair.Key)).Append('\t').Append(type).Append('\t').Append(Escape(value)).Append('\n');
            }
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            File.WriteAllText(path + ".tmp", text.ToString());
            File.Move(path + ".tmp", path, true);
        }

        /// <summary>Forgets what is in memory and reads the file again (for the host and tests).</summary>
        public static void Reload() => data = Load();

        static Dictionary<string, object> Load()
        {
            var loaded = new Dictionary<string, object>();
            if (!File.Exists(path)) return loaded;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[0]), value = Unescape(parts[2]);
                switch (parts[1])
                {
                    case "i" when int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i): loaded[key] = i; break;
                    case "f" when float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var f): loaded[key] = f; break;
                    case "s": loaded[key] = value; break;
                }
            }
            return loaded;
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    public static class Application
    {
        /// <summary>Hands the scene name to the host through Engine.onLoadLevel.</summary>
        public static void LoadLevelAsync(string levelName) => Engine.onLoadLevel?.Invoke(levelName);
    }

    /// <summary>The platform's leaderboards: remembers the last score reported, and every report succeeds.</summary>
    public static class Social
    {
        public static long lastReportedScore;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            lastReportedScore = score;
            callback?.Invoke(true);
        }
    }

    /// <summary>Warnings, errors and exceptions go to stderr.</summary>
    public static class Debug
    {
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}

// OptionsUI.cs imports this namespace and uses nothing from it; a namespace exists in an assembly only
// through a type, hence the placeholder.
namespace UnityEngine.Advertisements
{
    internal static class Placeholder { }
}
