/*
 * A set of objects tied to a rig level. Activate hides the disabled list and then shows the
 * enabled list, so an object in both lists ends up active. GetSetPositions returns the world
 * positions of the enabled objects, or null when that list is empty.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    [System.Serializable]
    public class RigDisplaySet
    {
        [SerializeField]
        private int level;

        [SerializeField]
        private GameObject[] enabledGOList;
        [SerializeField]
        private GameObject[] disabledGOList;

        public int Level
        {
            get { return level; }
        }

        public void Activate()
        {
            if (disabledGOList != null && disabledGOList.Length > 0)
                disabledGOList.ForEach(item => item.SetActive(false));

            if (enabledGOList != null && enabledGOList.Length > 0)
                enabledGOList.ForEach(item => item.SetActive(true));
        }

        public Vector3[] GetSetPositions()
        {
            var count = enabledGOList.Length;
            if (count > 0)
            {
                var positions = new Vector3[count];

                enabledGOList.LoopAscending((index, item) =>
                {
                    // Positions are read at call time.
                    positions[index] = item.transform.position;
                });

                return positions;
            }

            return null;
        }
    }
}
