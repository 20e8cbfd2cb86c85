/*
 * Stands in for PlayerPrefs: ints and strings in the JSON file UNITY_PREFS, read on first use
 * (again after PlayerLoop.Reset), written by Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PREFS");
                return string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "oneline-playerprefs.json") : path;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var pair in JObject.Parse(File.ReadAllText(FilePath)))
                        {
                            var token = pair.Value;
                            values[pair.Key] = token.Type == JTokenType.Integer ? (object)token.Value<int>()
                                : token.Value<string>();
                        }
                    }
                }
                return values;
            }
        }

        internal static void Unload()
        {
            values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? string.Empty;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        /// <summary>
        /// Only this call writes the file, while Unity also saves PlayerPrefs when the application
        /// quits. Nothing here does that, so unsaved values are lost on process exit or on Reset,
        /// which rereads the file.
        /// </summary>
        public static void Save()
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(directory);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
    }
}
