/*
 * Delegates are stored in one list per event name. A broadcast copies that list and casts each
 * entry to the Action type its own argument count and types imply, skipping any entry that does
 * not cast. Listeners with no parameters, one or two parameters can share a name, and each
 * broadcast reaches only the matching ones. No listener is checked for duplicates, and a list that
 * becomes empty stays in the dictionary.
 */
using System;
using System.Collections.Generic;

namespace CybeVo.Events
{
    /// <summary>
    /// Global event bus by name. A broadcast calls every listener of that name whose
    /// parameters match the broadcast's argument list, in the order they were added.
    /// </summary>
    public static class XMessaging
    {
        /// <summary>
        /// The order in each list is the order of Add calls, and therefore the call order during a
        /// broadcast.
        /// </summary>
        private static readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        #region Listeners

        public static void AddGlobalEventListener(string eventName, Action listener)
        {
            Add(eventName, listener);
        }

        public static void AddGlobalEventListener<T>(string eventName, Action<T> listener)
        {
            Add(eventName, listener);
        }

        public static void AddGlobalEventListener<T1, T2>(string eventName, Action<T1, T2> listener)
        {
            Add(eventName, listener);
        }

        public static void RemoveGlobalEventListener(string eventName, Action listener)
        {
            Remove(eventName, listener);
        }

        public static void RemoveGlobalEventListener<T>(string eventName, Action<T> listener)
        {
            Remove(eventName, listener);
        }

        public static void RemoveGlobalEventListener<T1, T2>(string eventName, Action<T1, T2> listener)
        {
            Remove(eventName, listener);
        }

        #endregion

        #region Broadcasts

        public static void BroadcastGlobalEvent(string eventName)
        {
            // Because the broadcast runs over a copy, a listener added during it is first called
            // on the next broadcast, and one removed during it is still called this time.
            foreach (var listener in Snapshot(eventName))
            {
                var action = listener as Action;
                if (action != null)
                    action();
            }
        }

        public static void BroadcastGlobalEvent<T>(string eventName, T arg)
        {
            // T is fixed by the call's compile-time argument: BroadcastGlobalEvent("score", 5)
            // looks for Action<int>, so an Action<float> listener on "score" is skipped without
            // error.
            foreach (var listener in Snapshot(eventName))
            {
                var action = listener as Action<T>;
                if (action != null)
                    action(arg);
            }
        }

        public static void BroadcastGlobalEvent<T1, T2>(string eventName, T1 arg1, T2 arg2)
        {
            foreach (var listener in Snapshot(eventName))
            {
                var action = listener as Action<T1, T2>;
                if (action != null)
                    action(arg1, arg2);
            }
        }

        #endregion

        private static void Add(string eventName, Delegate listener)
        {
            List<Delegate> list;
            // A null eventName makes the Dictionary throw ArgumentNullException. An unknown name
            // gets a new empty list.
            if (!listeners.TryGetValue(eventName, out list))
                listeners[eventName] = list = new List<Delegate>();
            // There is no duplicate check: adding the same delegate twice calls it twice per
            // broadcast, and one Remove takes out only one copy.
            list.Add(listener);
        }

        private static void Remove(string eventName, Delegate listener)
        {
            List<Delegate> list;
            if (listeners.TryGetValue(eventName, out list))
                list.Remove(listener);
        }

        /// <summary>
        /// A copy, so listeners may add or remove listeners while being called.
        /// </summary>
        private static Delegate[] Snapshot(string eventName)
        {
            List<Delegate> list;
            return listeners.TryGetValue(eventName, out list) ? list.ToArray() : new Delegate[0];
        }
    }
}
