// Plain stand-in of the Unity engine: Resources (text assets read from Engine.ResourcesRoot; other assets are blank placeholders) and PlayerPrefs (a JSON file in Engine.DataPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".json", ".csv", ".txt", ".bytes" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ClearCache() => s_Cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (s_Cache.TryGetValue(key, out var cached)) return cached;
            Object result = null;
            string file = type.IsAssignableFrom(typeof(TextAsset)) ? FindText(path) : null;
            if (file != null) result = new TextAsset(File.ReadAllBytes(file), LastSegment(path));
            else if (type == typeof(Object)) result = path.StartsWith("Sound", StringComparison.OrdinalIgnoreCase) ? Placeholder(typeof(AudioClip), path) : null;
            else result = Placeholder(type, path);
            if (result != null) s_Cache[key] = result;
            return result;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Engine.ResourcesRoot, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/'), type))
                .Where(o => o != null).Distinct().ToArray();
        }

        /// <summary>
        /// Unity returns null when no asset exists at a path, whereas this stub makes a blank
        /// Sprite, AudioClip or 64 by 64 texture for any path.
        /// </summary>
        static Object Placeholder(Type type, string path)
        {
            string name = LastSegment(path);
            if (type == typeof(Sprite)) return Sprite.Blank(name);
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(64, 64) { name = name };
            return null;
        }

        static string LastSegment(string path) => path.Substring(path.LastIndexOf('/') + 1);

        static string FindText(string path)
        {
            string basePath = Path.Combine(Engine.ResourcesRoot, path);
            foreach (var ext in s_TextExtensions) if (File.Exists(basePath + ext)) return basePath + ext;
            // Unity's resource paths are not case sensitive
            string dir = Engine.ResourcesRoot;
            var parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1 && dir != null; i++)
                dir = Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) : null;
            if (dir == null || !Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase)
                && s_TextExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_File;
        static bool s_Dirty;

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_File = Path.Combine(Engine.DataPath, "PlayerPrefs.json");
                s_Values = File.Exists(s_File) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(s_File)) ?? new Dictionary<string, object>() : new Dictionary<string, object>();
                return s_Values;
            }
        }

        public static void SetFloat(string key, float value) { Values[key] = (double)value; s_Dirty = true; }
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is double d ? (float)d : defaultValue;

        internal static void Flush()
        {
            if (!s_Dirty || s_Values == null) return;
            s_Dirty = false;
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            File.WriteAllText(s_File, JsonConvert.SerializeObject(s_Values, Formatting.Indented));
        }

        internal static void Unload() { Flush(); s_Values = null; }
    }
}
