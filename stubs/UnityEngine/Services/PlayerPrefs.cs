// Stand-in for Unity's UnityEngine.PlayerPrefs (kept in memory; Host.Reset empties it).
using System.Collections.Generic;
using StandIns;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are held here, unlike Unity's PlayerPrefs, which also stores floats and
        /// strings.
        /// </summary>
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        static PlayerPrefs()
        {
            Host.RegisterReset(() => values.Clear());
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }
}
