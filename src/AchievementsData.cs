/*
 * Asset that holds the achievement items, looked up by id or position. Count is 0 when the array
 * is null, but neither indexer guards against that.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Social/Play Games/Achievements Data")]
    public class AchievementsData : ScriptableObject
    {
        [Header("Configuration Fields")]
        [SerializeField]
        private AchievementsItem[] items = null;

        public AchievementsItem this[string id]
        {
            get
            {
                return items.FindItemByLoopAscending(item => item.id.Equals(id));
            }
        }

        public AchievementsItem this[int index]
        {
            get
            {
                return items[index];
            }
        }

        public int Count
        {
            get
            {
                return items == null ? 0 : items.Length;
            }
        }

        /// <summary>
        /// The comparer returns a bool instead of an int; the ordering itself comes from the Sort
        /// extension.
        /// </summary>
        public void Sort()
        {
            items.Sort((item1, item2) => item1.progress < item2.progress);
        }

        /// <summary>
        /// Sets every item to zero progress and marks it synced, so LoadUnsyncedProgress sends
        /// nothing for them afterwards.
        /// </summary>
        public void Reset()
        {
            items.ForEach(item =>
            {
                item.progress = 0;
                item.isSynced = true;
            });
        }

        /// <summary>
        /// Because this calls Reset, loading or editing the asset in the editor wipes all stored
        /// progress.
        /// </summary>
        private void OnValidate()
        {
            Reset();
        }
    }
}
