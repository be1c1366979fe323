// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    // Kept in a JSON file: ints and floats as numbers, strings as strings.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;

        public static string FilePath { get; set; } = "PlayerPrefs.json";

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (KeyValuePair<string, JToken> pair in JObject.Parse(File.ReadAllText(FilePath)))
                        {
                            _values[pair.Key] = pair.Value.Type switch
                            {
                                JTokenType.Integer => (object)pair.Value.Value<int>(),
                                JTokenType.Float => pair.Value.Value<float>(),
                                _ => pair.Value.Value<string>(),
                            };
                        }
                    }
                }
                return _values;
            }
        }

        internal static void ClearCache() => _values = null;

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void SetString(string key, string value) => Values[key] = value;

        public static void DeleteAll() => Values.Clear();

        /// <summary>
        /// Only this call writes the file in this stub; Unity also writes PlayerPrefs to disk by
        /// itself when the application quits.
        /// </summary>
        public static void Save()
        {
            var json = new JObject();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                json[pair.Key] = JToken.FromObject(pair.Value);
            }
            File.WriteAllText(FilePath, json.ToString());
        }
    }
}
