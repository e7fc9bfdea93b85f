// Stand-in for the engine's PlayerPrefs (UnityEngine): key/value preferences kept in persistentDataPath/PlayerPrefs.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Preferences stored between runs. Loaded lazily from <c>persistentDataPath/PlayerPrefs.txt</c>; written by
    /// <see cref="Save"/> and when the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private const string IntKind = "int";
        private const string FloatKind = "float";
        private const string StringKind = "string";

        private static readonly object s_Lock = new object();
        private static Dictionary<string, string[]> s_Values;
        private static string s_LoadedFrom;
        private static bool s_Dirty;

        public static void SetInt(string key, int value)
        {
            Set(key, IntKind, value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = Get(key, IntKind);
            return value != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, FloatKind, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string value = Get(key, FloatKind);
            return value != null && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, StringKind, value ?? string.Empty);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, StringKind) ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return Values().ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (Values().Remove(key))
                {
                    s_Dirty = true;
                }
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values().Clear();
                s_Dirty = true;
            }
        }

        /// <summary>Writes the preferences to disk.</summary>
        public static void Save()
        {
            lock (s_Lock)
            {
                if (s_Values == null || !s_Dirty)
                {
                    return;
                }
                try
                {
                    Directory.CreateDirectory(s_LoadedFrom);
                    // In this stub, preferences are saved as an indented JSON file named
                    // PlayerPrefs.txt in Application.persistentDataPath. Unity instead keeps them
                    // in a platform store, such as the registry on Windows.
                    string json = JsonSerializer.Serialize(s_Values, new JsonSerializerOptions { WriteIndented = true });
                    File.WriteAllText(Path.Combine(s_LoadedFrom, FileName), json);
                    s_Dirty = false;
                }
                catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
                {
                    Debug.LogException(exception);
                }
            }
        }

        /// <summary>Forgets the in-memory preferences without saving (they are read again on next use).</summary>
        internal static void Unload()
        {
            lock (s_Lock)
            {
                s_Values = null;
                s_LoadedFrom = null;
                s_Dirty = false;
            }
        }

        private static void Set(string key, string kind, string value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            lock (s_Lock)
            {
                Values()[key] = new[] { kind, value };
                s_Dirty = true;
            }
        }

        private static string Get(string key, string kind)
        {
            if (key == null)
            {
                return null;
            }
            lock (s_Lock)
            {
                return Values().TryGetValue(key, out string[] entry) && entry.Length == 2 && entry[0] == kind ? entry[1] : null;
            }
        }

        private static Dictionary<string, string[]> Values()
        {
            string folder = Application.persistentDataPath;
            if (s_Values != null && s_LoadedFrom == folder)
            {
                return s_Values;
            }
            if (s_Values != null && s_Dirty)
            {
                Save();
            }
            s_LoadedFrom = folder;
            s_Dirty = false;
            s_Values = new Dictionary<string, string[]>();
            string file = Path.Combine(folder, FileName);
            if (File.Exists(file))
            {
                try
                {
                    s_Values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) ?? new Dictionary<string, string[]>();
                }
                catch (Exception exception) when (exception is IOException || exception is JsonException)
                {
                    Debug.LogException(exception);
                }
            }
            return s_Values;
        }
    }
}
