using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    public class MiningRig : MonoBehaviour
    {
        #region Configuration Fields
        [Header("Configuration Fields"), SerializeField]
        private int clickCountToEarn = 0;
        #endregion

        #region Required Fields
        [Header("Required Fields"), SerializeField]
        private IntVariable clickCount = default;
        [SerializeField]
        private FloatVariable currency = default;
        [SerializeField]
        private MiningRigData data = null;
        #endregion

        #region Events
        [Header("Events")]
        public UnityEventWithFloatParams onMiningProgressUpdate = default;
        public UnityEventWithFloatParams onMiningSuccess = default;
        public UnityEngine.Events.UnityEvent onUpgradeSuccess = default;
        public UnityEngine.Events.UnityEvent onUpgradeFailed = default;
        #endregion

        #region Public Methods
        /// <summary>
        ///     Upgrades the mining rig.
        /// </summary>
        public void Upgrade()
        {
            // UpgradeData is null at the top level, so this line throws there.
            float price = data.UpgradeData.price;
            if(currency.Value < price)
            {
                onUpgradeFailed.Invoke();
            }
            else
            {
                // Reads the price again from UpgradeData; this deducts only currency, and the
                // level change is left to onUpgradeSuccess listeners.
                currency.AddValueWithNotification(-data.UpgradeData.price);
                onUpgradeSuccess.Invoke();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        ///     Adds a client to click count value change.
        /// </summary>
        private void OnEnable()
        {
            clickCount.OnValueChanged += OnClickCountValueChanged;
        }

        /// <summary>
        ///     Detaches the client from the click count value change.
        /// </summary>
        private void OnDisable()
        {
            clickCount.OnValueChanged -= OnClickCountValueChanged;
        }

        /// <summary>
        ///     Callback from the change in click counter.
        /// </summary>
        /// <param name="count"> The recorded count. </param>
        private void OnClickCountValueChanged(int count)
        {
            // A count of zero or less is ignored, so a reset counter neither pays nor updates
            // progress.
            if(count > 0)
            {
                // Progress is the remainder over the clicks before a payout, for example count 13
                // with 10 clicks to earn gives 3/9, so it reaches 1 on the tap before each payout.
                // A zero clickCountToEarn throws.
                float progress = (count % clickCountToEarn) / (float)Mathf.Max(clickCountToEarn - 1, 1);
                if(progress == 0f)
                {
                    // Fires on every exact multiple of clickCountToEarn, paying the current
                    // level's earnings before progress resets to zero.
                    onMiningSuccess.Invoke(data.CurrentData.earningsPerMine);
                }
                onMiningProgressUpdate.Invoke(progress);
            }
        }
        #endregion
    }
}
