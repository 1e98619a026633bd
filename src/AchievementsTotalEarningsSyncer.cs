/*
 * Raises onTriggerSync every time the total earnings value changes, and only while the component
 * is enabled.
 */
using UnityEngine;
using UnityEngine.Events;
using CybeVo;

namespace CryptoKing
{
    public class AchievementsTotalEarningsSyncer : MonoBehaviour
    {
        [SerializeField]
        private FloatVariable totalEarnings = null;

        public UnityEvent onTriggerSync = null;

        private void OnEnable()
        {
            totalEarnings.OnValueChanged += OnTotalEarningsValueChanged;
        }

        private void OnDisable()
        {
            totalEarnings.OnValueChanged -= OnTotalEarningsValueChanged;
        }

        private void OnTotalEarningsValueChanged(float value)
        {
            onTriggerSync.Invoke();
        }
    }
}
