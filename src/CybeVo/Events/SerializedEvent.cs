using System.Collections.Generic;
using UnityEngine;

namespace CybeVo
{
    /// <summary>
    /// A shared asset that keeps a list of listeners, so objects in any scene can reach them.
    /// </summary>
    public abstract class SerializedEvent<T> : ScriptableObject
    {
        protected List<T> eventListeners = new List<T>();

        public void AddListener(T listener)
        {
            eventListeners.Add(listener);
        }

        public void RemoveListener(T listener)
        {
            eventListeners.Remove(listener);
        }
    }
}
