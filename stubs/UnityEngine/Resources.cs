// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly List<KeyValuePair<string, GameObject>> _registry = new List<KeyValuePair<string, GameObject>>();

        public static void Register(string path, GameObject prefab) =>
            _registry.Add(new KeyValuePair<string, GameObject>(path, prefab));

        internal static void Clear() => _registry.Clear();

        /// <summary>
        /// Matches registered paths exactly; Unity loads every asset in the folder at that path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            _registry.Where(e => e.Key == path && e.Value != null)
                .Select(e => typeof(T) == typeof(GameObject) ? e.Value as T : e.Value.GetComponent<T>())
                .Where(t => t != null)
                .ToArray();
    }
}
