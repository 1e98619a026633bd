/*
 * Sets the upgrade button's interactable state and text color on every call, but fires an animator
 * trigger only when the status changes. currentStatus remembers the last status. The trigger names
 * are hashed once in Awake, so the parameters are looked up by number.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CybeVo;

namespace CryptoKing
{
    [RequireComponent(typeof(Animator))]
    public class RigUpgradeButtonController : MonoBehaviour
    {
        #region Configuration Fields

        [Header("Configuration Fields")]
        [SerializeField]
        private string upgradeUnavailableTrigger = string.Empty;
        [SerializeField]
        private string upgradeAvailableTrigger = string.Empty;

        [SerializeField]
        private Color enabledTextColor;
        [SerializeField]
        private Color disabledTextColor;

        #endregion

        #region Required Fields

        [Header("Required Fields")]
        [SerializeField]
        private Animator myAnimator;
        [SerializeField]
        private Button upgradeButton;
        [SerializeField]
        private TextMeshProUGUI displayText;

        #endregion

        private int upgradeUnavailableHash;
        private int upgradeAvailableHash;

        /// <summary>
        /// Starts false, so a first call with false fires no trigger, while a first call with true
        /// fires the available trigger.
        /// </summary>
        private bool currentStatus;

        public void SetUpgradeButtonStatus(bool status)
        {
            upgradeButton.interactable = status;
            displayText.color = status ? enabledTextColor : disabledTextColor;

            if (currentStatus != status)
            {
                // Going from false to true fires the available trigger; further calls with true
                // fire nothing until the status flips.
                myAnimator.SetTrigger(status ? upgradeAvailableHash : upgradeUnavailableHash);
                currentStatus = status;
            }
        }

        private void Awake()
        {
            // RequireComponent puts an Animator on this object.
            this.InitializeComponentVar(ref myAnimator);
            upgradeUnavailableHash = Animator.StringToHash(upgradeUnavailableTrigger);
            upgradeAvailableHash = Animator.StringToHash(upgradeAvailableTrigger);
        }
    }
}
