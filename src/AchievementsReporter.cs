/*
 * Base reporter that marks one achievement fully complete through Achievements. Awake looks up the
 * item and treats a missing or already complete item as done, so Report then never calls the
 * platform. Report sends 100 at most once for each instance.
 */
using UnityEngine;

namespace CryptoKing
{
    public class AchievementsReporter : MonoBehaviour
    {
        [Header("Required Fields")]
        [SerializeField]
        protected Achievements achievements = null;

        [SerializeField]
        private AchievementsData data = null;

        [Header("Configuration Fields")]
        [SerializeField]
        protected string achievementId = string.Empty;

        protected bool isComplete = false;

        private AchievementsItem achievementItem;

        public void Report()
        {
            if (!isComplete && achievements.CanReportAchievements)
            {
                achievements.ReportProgress(achievementId);
                isComplete = true;
            }
        }

        private void Awake()
        {
            achievementItem = data[achievementId];
            isComplete = achievementItem == null || achievementItem.IsComplete;
        }
    }
}
