/*
 * Reports clicker earnings as a percentage of a target once they are allowed to be reported. For
 * example, 250 earned against a target of 1000 gives 25; at 1000 or more the reporter marks itself
 * complete and stops reporting.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    public sealed class AchievementsClickerEarningsReporter : AchievementsReporter
    {
        [Header("Variables")]
        [SerializeField]
        private FloatReference targetEarnings = null;

        [SerializeField]
        private FloatVariable clickerEarnings = null;

        public void ReportEarnings()
        {
            if (!isComplete && achievements.CanReportAchievements)
            {
                double progress = clickerEarnings.Value / targetEarnings.Value * 100f;
                achievements.ReportProgress(achievementId, progress);
                isComplete = progress >= 100;
            }
        }
    }
}
