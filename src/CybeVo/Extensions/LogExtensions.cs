/*
 * Writes to the Unity console with the caller's runtime type name in front, such as "[MiningRig]
 * message".
 */
using UnityEngine;

namespace CybeVo
{
    public static class LogExtensions
    {
        public static void Log(this object caller, object message)
        {
            Debug.Log("[" + caller.GetType().Name + "] " + message);
        }

        public static void LogError(this object caller, object message)
        {
            Debug.LogError("[" + caller.GetType().Name + "] " + message);
        }
    }
}
