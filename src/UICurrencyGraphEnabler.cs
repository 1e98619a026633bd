/*
 * Shows only the graphs whose crypto ID matches the shared active-ID variable and hides the rest.
 * Changes of that variable are acted on only while SetEnablerActive has turned the enabler on.
 * Unless isManualSubscription is set, OnEnable subscribes to the variable and OnDisable and
 * OnDestroy unsubscribe; with it set, callers pair SubscribeToEvents and UnsubscribeFromEvents
 * themselves.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CryptoKing
{
    public class UICurrencyGraphEnabler : MonoBehaviour
    {
        [SerializeField]
        private bool isEnabled = false;

        [SerializeField]
        private List<CurrencyGraph> currencyGraph;

        [Header ("Variable References")]
        [SerializeField]
        private CybeVo.StringVariable activeCryptoID;
        [SerializeField]
        private string graphType = "Today";

        [Space]
        [SerializeField]
        private bool updateOnStart = true;
        [SerializeField]
        private bool isManualSubscription = true;



        private void OnEnable ()
        {
            if (this.isManualSubscription)
                return;

            this.SubscribeToEvents ();
        }

        private void OnDisable ()
        {
            if (this.isManualSubscription)
                return;

            this.UnsubscribeFromEvents ();
        }

        private void OnDestroy ()
        {
            if (this.isManualSubscription)
                return;

            this.UnsubscribeFromEvents ();
        }

        public void SubscribeToEvents ()
        {
            this.activeCryptoID.OnValueChanged += this.ActiveCryptoUpdated;
        }

        public void UnsubscribeFromEvents ()
        {
            this.activeCryptoID.OnValueChanged -= this.ActiveCryptoUpdated;
        }



        /// <summary>
        /// Enable graph display when switching currency
        /// </summary>
        public void SetEnablerActive (bool isEnabled)
        {
            this.isEnabled = isEnabled;
        }

        public void ActiveCryptoUpdated (string cryptoID)
        {
            if (!this.isEnabled)
                return;

            // The passed ID is not used; UpdateEnabledGraph reads the variable's current Value
            // instead.
            this.UpdateEnabledGraph ();
        }

        public void UpdateEnabledGraph ()
        {
            for (int i = 0; i < this.currencyGraph.Count; i++)
            {
                // Every graph is activated or deactivated on each call, so all graphs sharing the
                // active ID are shown.
                if (this.currencyGraph[i].GetCryptoID () == this.activeCryptoID.Value)
                    this.currencyGraph[i].ActivateCurrencyGraph ();
                else
                    this.currencyGraph[i].DeactivateCurrencyGraph ();
            }
        }

        /// <summary>
        /// Hides every graph regardless of isEnabled.
        /// </summary>
        public void DeactivateAllGraphs ()
        {
            for (int i = 0; i < this.currencyGraph.Count; i++)
                this.currencyGraph[i].DeactivateCurrencyGraph ();
        }
    }
}
