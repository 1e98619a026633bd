/*
 * Keeps an icon image in step with the active crypto ID: while subscribed, each change of the
 * cryptoID variable looks the new ID up in the currency collection and assigns that entry's icon.
 * Subscription follows OnEnable and OnDisable unless isManualSubscription is set.
 */
using UnityEngine;
using UnityEngine.UI;
using CybeVo;

namespace CryptoKing
{
    public class UIIconSwitcher : MonoBehaviour
    {
        #region Inspector Variables

        [Header("Variable References")]
        [SerializeField] StringVariable cryptoID;
        [SerializeField] CurrencyCollection currencyCollection;

        [Header("Required Fields")]
        [SerializeField] Image iconImage;

        [Space]
        [SerializeField] bool isManualSubscription;

        #endregion

        #region Unity Callbacks
        
        private void OnEnable()
        {
            if(isManualSubscription) return;
            
            SubscribeToEvents();
        }

        private void OnDisable()
        {
            if(isManualSubscription) return;
            
            UnsubscribeFromEvents();
        }

        #endregion

        #region Public API

        public void SubscribeToEvents()
        {
            cryptoID.OnValueChanged += ActiveCryptoUpdated; 
        }

        public void UnsubscribeFromEvents()
        {
            cryptoID.OnValueChanged -= ActiveCryptoUpdated; 
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only changes after subscribing reach here; the ID current at enable time is applied only
        /// once it changes again.
        /// </summary>
        private void ActiveCryptoUpdated(string id)
        {
            this.iconImage.sprite = currencyCollection[id].icon;
        }

        #endregion
    }
}
