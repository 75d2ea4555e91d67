// Stand-in for Unity's PlayerPrefs: kept in memory and, as Unity keeps them on disk, written to the
// file that the host names.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string filePath;

        // For the host: the file to load from and save to.
        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                values.Clear();
                if (File.Exists(value))
                {
                    foreach (KeyValuePair<string, object> pair in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(value)))
                    {
                        values[pair.Key] = pair.Value is long number ? (int)number : pair.Value;
                    }
                }
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        /// <summary>
        /// Writes the whole file on every change; Unity's PlayerPrefs keeps changes in memory until
        /// its public Save is called or the application quits.
        /// </summary>
        static void Save()
        {
            if (filePath != null)
            {
                File.WriteAllText(filePath, JsonConvert.SerializeObject(values));
            }
        }
    }
}
