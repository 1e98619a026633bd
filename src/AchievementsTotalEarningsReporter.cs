/*
 * Keeps a running total of earnings and reports it as a percentage of the target. Each change of
 * clicker earnings adds the value it passes into the total. Each change of the total calls
 * ReportEarnings. For example, a total of 500 against a target of 2000 reports 25. The
 * subscriptions exist only while the component is enabled.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    public sealed class AchievementsTotalEarningsReporter : AchievementsReporter
    {
        [SerializeField]
        private FloatReference targetEarnings = null;

        [SerializeField]
        private FloatVariable clickerEarnings = null;

        [SerializeField]
        private FloatVariable totalEarnings = null;

        /// <summary>
        /// At or above the target the reporter marks itself complete; any larger percentage is
        /// clamped to 100 by the item.
        /// </summary>
        public void ReportEarnings()
        {
            if (!isComplete && achievements.CanReportAchievements)
            {
                double progress = totalEarnings.Value / targetEarnings.Value * 100f;
                achievements.ReportProgress(achievementId, progress);
                isComplete = progress >= 100;
            }
        }

        private void OnEnable()
        {
            clickerEarnings.OnValueChanged += OnClickerEarningsValueChanged;
            totalEarnings.OnValueChanged += OnTotalEarningsValueChanged;
        }

        private void OnDisable()
        {
            clickerEarnings.OnValueChanged -= OnClickerEarningsValueChanged;
            totalEarnings.OnValueChanged -= OnTotalEarningsValueChanged;
        }

        private void OnClickerEarningsValueChanged(float earnings)
        {
            totalEarnings.AddValueWithNotification(earnings);
        }

        private void OnTotalEarningsValueChanged(float earnings)
        {
            ReportEarnings();
        }
    }
}
