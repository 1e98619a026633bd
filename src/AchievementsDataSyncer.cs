/*
 * Raises onTriggerSync whenever any achievement item changes, either locally or when Play Games
 * answers a report, whether or not the item is complete. Only items in the data asset at enable
 * time are subscribed, and OnDisable removes the same handlers.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CryptoKing
{
    public class AchievementsDataSyncer : MonoBehaviour
    {
        [SerializeField]
        private AchievementsData data = null;

        public UnityEvent onTriggerSync = null;

        private void OnEnable()
        {
            for (int index = 0; index < data.Count; index++)
            {
                AchievementsItem item = data[index];
                item.OnItemUpdated += OnAchievementItemUpdated;
            }
        }

        private void OnDisable()
        {
            for (int index = 0; index < data.Count; index++)
            {
                AchievementsItem item = data[index];
                item.OnItemUpdated -= OnAchievementItemUpdated;
            }
        }

        private void OnAchievementItemUpdated(bool isComplete)
        {
            onTriggerSync.Invoke();
        }
    }
}
