// Small working replacement of SecurityPlayerPrefs, written from its callers: string values by key, kept in plain form in <persistentDataPath>/prefs.json (nothing encrypted).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// Loaded lazily (again when Engine.DataPath changes or after Engine.Reset); every change is written to the file at once.
/// </summary>
public static class SecurityPlayerPrefs
{
    static Dictionary<string, string> values;
    static string loadedFrom;
    static int lastFrame;

    static string FilePath { get { return Path.Combine(Engine.DataPath, "prefs.json"); } }

    static Dictionary<string, string> Values
    {
        get
        {
            string path = FilePath;
            bool reset = Time.frameCount < lastFrame; // Engine.Reset sets the frame counter back
            lastFrame = Time.frameCount;
            if (values == null || loadedFrom != path || reset)
            {
                loadedFrom = path;
                values = File.Exists(path)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
            }
            return values;
        }
    }

    public static bool HasKey(string key)
    {
        return Values.ContainsKey(key);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        string v;
        return Values.TryGetValue(key, out v) ? v : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        string old;
        if (Values.TryGetValue(key, out old) && old == value) return;
        Values[key] = value;
        Save();
    }

    /// <summary>The stored string of a key, "" when absent.</summary>
    public static string GetRawValue(string key)
    {
        return GetString(key, "");
    }

    public static void DeleteAll()
    {
        Values.Clear();
        Save();
    }

    public static void Save()
    {
        string path = FilePath;
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path + ".tmp", JsonConvert.SerializeObject(Values, Formatting.Indented));
        File.Move(path + ".tmp", path, true);
    }
}
