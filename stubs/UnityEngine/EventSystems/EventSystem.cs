// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (the UI package is not available here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// current is the earliest enabled EventSystem still enabled (null when none is).
    /// A pointer is over UI when the host has marked it so (Host.SetPointerOverUI).
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        private static readonly HashSet<int> pointersOverUI = new HashSet<int>();

        static EventSystem()
        {
            StandIns.Host.RegisterReset(() =>
            {
                enabledSystems.Clear();
                pointersOverUI.Clear();
            });
        }

        public static EventSystem current
        {
            get { return enabledSystems.Count > 0 ? enabledSystems[0] : null; }
        }

        /// <summary>The mouse pointer (id -1).</summary>
        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return pointersOverUI.Contains(pointerId);
        }

        internal static void SetPointerOver(int pointerId, bool over)
        {
            if (over)
                pointersOverUI.Add(pointerId);
            else
                pointersOverUI.Remove(pointerId);
        }

        private void OnEnable()
        {
            if (!enabledSystems.Contains(this))
                enabledSystems.Add(this);
        }

        private void OnDisable()
        {
            enabledSystems.Remove(this);
        }
    }
}
