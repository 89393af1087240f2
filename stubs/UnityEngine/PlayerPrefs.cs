// Stand-in for the Unity engine: PlayerPrefs, kept in a plain text file (one "type<TAB>key<TAB>value" a line).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine;

public static class PlayerPrefs
{
    public static string FilePath { get; set; } = "playerprefs.txt";

    static Dictionary<string, (char type, string value)> prefs;
    static string loadedFrom;

    // Read lazily, and again whenever FilePath points somewhere else.
    static Dictionary<string, (char type, string value)> Prefs
    {
        get
        {
            if (prefs != null && loadedFrom == FilePath) return prefs;
            prefs = new();
            loadedFrom = FilePath;
            if (File.Exists(FilePath))
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var parts = line.Split('\t');
                    if (parts.Length == 3 && parts[0].Length == 1) prefs[Regex.Unescape(parts[1])] = (parts[0][0], Regex.Unescape(parts[2]));
                }
            return prefs;
        }
    }

    public static bool HasKey(string key) => Prefs.ContainsKey(key);
    public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i', out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f', out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Get(key, 's', out var v) ? v : defaultValue;
    public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
    public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
    public static void SetString(string key, string value) => Set(key, 's', value ?? "");

    public static void Save() => File.WriteAllLines(FilePath, Prefs.Select(p => p.Value.type + "\t" + Escape(p.Key) + "\t" + Escape(p.Value.value)));

    // As Unity: a key stored with another type reads as the default.
    static bool Get(string key, char type, out string value)
    {
        value = key != null && Prefs.TryGetValue(key, out var e) && e.type == type ? e.value : null;
        return value != null;
    }

    /// <summary>
    /// Each set writes the whole file at once here, while Unity keeps changes in memory until Save
    /// is called or the application quits.
    /// </summary>
    static void Set(string key, char type, string value) { Prefs[key] = (type, value); Save(); }

    static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
}
