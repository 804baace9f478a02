// Stand-in for the Unity engine: PlayerPrefs, kept in memory and written to persistentDataPath/PlayerPrefs.json on Save().
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value is stored as its type letter ("i", "s") and its text.
        private static Dictionary<string, string[]> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string[]> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string[]>();
                }
                return values;
            }
        }

        internal static void Unload()
        {
            values = null;
        }

        private static string Get(string key, string type)
        {
            string[] entry;
            return Values.TryGetValue(key, out entry) && entry[0] == type ? entry[1] : null;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        /// <summary>
        /// Only this call writes the file, while Unity also writes PlayerPrefs by itself when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = new[] { "i", value.ToString(CultureInfo.InvariantCulture) };
        }

        public static void SetString(string key, string value)
        {
            Values[key] = new[] { "s", value ?? string.Empty };
        }

        public static int GetInt(string key, int defaultValue)
        {
            string text = Get(key, "i");
            return text == null ? defaultValue : int.Parse(text, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, "s") ?? defaultValue;
        }
    }
}
