// Stand-in for Unity's UnityEngine.RemoteSettings (remote values are set by the host, which raises Updated).
using System;
using System.Collections.Generic;
using StandIns;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        static RemoteSettings()
        {
            // A reset also drops every Updated subscriber, unlike Unity, where subscribers stay
            // until removed.
            Host.RegisterReset(() =>
            {
                values.Clear();
                Updated = null;
            });
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        internal static void Apply(IEnumerable<KeyValuePair<string, string>> changes)
        {
            foreach (var pair in changes)
            {
                if (pair.Value == null)
                    values.Remove(pair.Key);
                else
                    values[pair.Key] = pair.Value;
            }
            Updated?.Invoke();
        }
    }
}
