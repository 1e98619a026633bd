/*
 * Turns hand-indicator objects on and off by index in response to global messages.
 * IndicatorEnabled and IndicatorDisabled carry an int index into handIndicators, and
 * AllIndicatorsDisabled deactivates every entry. Listening follows OnEnable and OnDisable unless
 * isManualSubscription is set, in which case other code must call SubscribeToEvents and
 * UnsubscribeFromEvents in pairs.
 */
using System.Collections.Generic;
using UnityEngine;
using CybeVo.Events;

namespace CryptoKing
{
    public class UIHandIndicatorEnabler : MonoBehaviour
    {
        #region Inspector Variables

        [Tooltip("Please list them according to usage")] 
        [SerializeField] List<GameObject> handIndicators;
        
        [Space]
        [SerializeField] bool isManualSubscription;

        #endregion
    
        #region Unity Callbacks
        
        private void OnEnable()
        {
            if(isManualSubscription) { return; }
            
            SubscribeToEvents();
        }

        private void OnDisable()
        {
            if(isManualSubscription) { return; }
            
            UnsubscribeFromEvents();
        }

        #endregion
        
        #region Public Methods
        
        public void SubscribeToEvents()
        {
            XMessaging.AddGlobalEventListener<int>(GameMessages.IndicatorEnabled, EnableMessageReceived);
            XMessaging.AddGlobalEventListener<int>(GameMessages.IndicatorDisabled, DisableMessageReceived);
            XMessaging.AddGlobalEventListener(GameMessages.AllIndicatorsDisabled, AllDisableMessageReceived);
        }

        public void UnsubscribeFromEvents()
        {
            XMessaging.RemoveGlobalEventListener<int>(GameMessages.IndicatorEnabled, EnableMessageReceived);
            XMessaging.RemoveGlobalEventListener<int>(GameMessages.IndicatorDisabled, DisableMessageReceived);
            XMessaging.RemoveGlobalEventListener(GameMessages.AllIndicatorsDisabled, AllDisableMessageReceived);
        }

        public void EnableIndicator(int index, bool isEnabled = true)
        {
            // The index is the list position, so entries must stay in the order the messages use;
            // an index outside 0 to Count-1 throws ArgumentOutOfRangeException.
            handIndicators[index].SetActive(isEnabled);
        }

        public void DisableAllIndicators()
        {
            // Every listed object is set inactive, whatever its current state.
            for (int i =0; i < handIndicators.Count; i++)
            {
                handIndicators[i].SetActive(false);
            }
        }

        #endregion
    
        #region Private Methods

        private void EnableMessageReceived(int index)
        {
            EnableIndicator(index, true);
            
        }

        private void DisableMessageReceived(int index)
        {
            EnableIndicator(index, false);
        }

        private void AllDisableMessageReceived()
        {
            DisableAllIndicators();
        }
        
        #endregion
    }
}
