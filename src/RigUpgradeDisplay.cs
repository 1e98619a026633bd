/*
 * Shows the current earnings per tap and the next upgrade's earnings and price as formatted
 * strings, and enables the upgrade button while the money covers that price. Start and each rig
 * level change call UpdateEarningsPerTapDisplay, which shows the current data and then reads the
 * next upgrade. If an upgrade exists, its strings are shown and its price is checked; if not,
 * onRigUpgradeMaxxed is raised. Money changes check the price again against the cached upgrade.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using CybeVo;

namespace CryptoKing
{
    public class RigUpgradeDisplay : MonoBehaviour
    {
        #region Required Fields

        [Header("Required Fields")]
        [SerializeField]
        private IntVariable rigLevel;
        [SerializeField]
        private MiningRigData rigData;
        [SerializeField]
        private FloatVariable money;
        [SerializeField]
        private RigUpgradeButtonController upgradeButton;

        #endregion

        #region Configuration Fields

        [Header("Configuration Fields")]
        [SerializeField]
        private string rigUpgradePriceDisplayFormat = "{0}";
        [SerializeField]
        private string rigEarningsPerTapDisplayFormat = "{0}";

        #endregion

        #region Events

        [Header("Events")]
        public UnityEventWithStringParams onRigUpgradePriceUpdated;
        public UnityEventWithStringParams onRigUpgradeEarningsPerTapUpdated;
        public UnityEventWithStringParams onRigEarningPerTapUpdated;

        public UnityEvent onRigUpgradeMaxxed;

        #endregion

        /// <summary>
        /// The next upgrade, cached by the parameterless UpdateUpgradeDisplay; it stays null until
        /// Start and once the rig is maxed, and then money changes leave the button alone.
        /// </summary>
        private MiningRigUpgrade upgradeData;

        #region Public Methods

        /// <summary>
        /// Only formats the given data; it does not touch upgradeData or the button.
        /// </summary>
        public void UpdateUpgradeDisplay(MiningRigUpgrade rigUpgradeData)
        {
            // The earnings-per-tap format is used for the upgrade's earnings as well: "{0}/tap"
            // with earningsPerMine 5 gives "5/tap".
            onRigUpgradeEarningsPerTapUpdated.Invoke(
                    string.Format(rigEarningsPerTapDisplayFormat, rigUpgradeData.earningsPerMine)
                );
            onRigUpgradePriceUpdated.Invoke(
                    string.Format(rigUpgradePriceDisplayFormat, rigUpgradeData.price)
                );
        }

        public void UpdateEarningsPerTapDisplay(MiningRigUpgrade rigUpgradeData)
        {
            onRigEarningPerTapUpdated.Invoke(
                string.Format(rigEarningsPerTapDisplayFormat, rigUpgradeData.earningsPerMine));

            // Calls the parameterless overload, which reads rigData.UpgradeData again.
            UpdateUpgradeDisplay();
        }

        #endregion

        private void OnEnable()
        {
            rigLevel.OnValueChanged += OnRigLevelUpdated;

            money.OnValueChanged += OnCurrencyValueChanged;
        }

        private void OnDisable()
        {
            rigLevel.OnValueChanged -= OnRigLevelUpdated;

            money.OnValueChanged -= OnCurrencyValueChanged;
        }

        private void Start()
        {
            UpdateEarningsPerTapDisplay(rigData.CurrentData);
        }

        private void OnRigLevelUpdated(int level)
        {
            UpdateEarningsPerTapDisplay(rigData.CurrentData);
        }

        private void OnCurrencyValueChanged(float value)
        {
            if (upgradeData != null)
            {
                // An equal amount is enough: money 100 against a price of 100 enables the button.
                upgradeButton.SetUpgradeButtonStatus(value >= upgradeData.price);
            }
        }

        private void UpdateUpgradeDisplay()
        {
            upgradeData = rigData.UpgradeData;
            if (upgradeData != null)
            {
                UpdateUpgradeDisplay(upgradeData);
                upgradeButton.SetUpgradeButtonStatus(money.Value >= upgradeData.price);
            }
            else
            {
                // The button is not changed here, so it keeps its last state.
                onRigUpgradeMaxxed.Invoke();
            }
        }
    }
}
