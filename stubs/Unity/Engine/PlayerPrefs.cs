/*
 * Stands in for UnityEngine.PlayerPrefs: ints, floats and strings kept in the JSON file named by
 * UNITY_PREFS (default oneline-playerprefs.json in the temp folder), read on first use (again after
 * PlayerLoop.Reset) and written by Save.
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
                                : token.Type == JTokenType.Float ? (object)token.Value<float>()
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

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static void SetFloat(string key, float value)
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

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void Save()
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(directory);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
    }
}
