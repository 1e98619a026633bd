// Stand-in for Unity's Animator (no animation runs here): the triggers set are remembered for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [System.NonSerialized] internal List<int> triggersSet = new List<int>();

        public void SetTrigger(int id)
        {
            triggersSet.Add(id);
        }

        /// <summary>A stable 32-bit FNV-1a hash of the name's UTF-16 characters.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name)
                    hash = (hash ^ c) * 16777619;
                return (int)hash;
            }
        }
    }
}
