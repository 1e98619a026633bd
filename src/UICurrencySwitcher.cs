/*
 * Cycles through a configured list of currency codes, keeping activeIndex, the shared current-ID
 * variable and the displayed name in step. ShowNext and ShowPrevious wrap around the list,
 * activate the new code and send a deactivate event for the code just left. ActivateCurrency jumps
 * to a given code, as requested through the PortfolioEvent asset this switcher registers with
 * while enabled. Each switch ends by raising OnCurrencySwitched with the name that SetCurrencyName
 * looked up in the currency collection.
 */
using System.Collections.Generic;
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    public class UICurrencySwitcher : MonoBehaviour
    {
        [Header("Configurations")]
        [SerializeField]
        private CurrencyCollection currencyCollection;

        [Space]
        [SerializeField]
        private StringVariable currentCurrencyNames;
        [SerializeField]
        private StringVariable currentCurrencyID;
        /// <summary>
        /// Index into currencies of the shown code; SetCurrencyName() reads it, so it is updated
        /// before SendActivateEvent runs.
        /// </summary>
        [SerializeField]
        private int activeIndex;
        [SerializeField]
        private PortfolioEvent portfolioEvent;

        [Header ("Events")]
        [SerializeField]
        private UnityEventWithStringParams OnCurrencySwitched;
        [SerializeField]
        private UnityEventWithStringParams OnCurrencyActivated;
        [SerializeField]
        private UnityEventWithStringParams OnCurrencyDeactivated;

        [Header ("Switcher Settings")]
        [SerializeField]
        private List<string> currencies = new List<string>();
        [SerializeField]
        private string activeCurrencyName = "BITCOIN";

        [Space]
        [SerializeField]
        private bool isNameAllCaps = true;

        [Space]
        [SerializeField]
        private bool updateOnStart = true;



        private void Start ()
        {
            if (!this.updateOnStart)
                return;

            // Activates the first listed code without touching activeIndex; its name is still
            // looked up from currencies[activeIndex].
            if (this.currencies.Count > 0)
                this.SendActivateEvent (this.currencies[0]);

            this.OnCurrencySwitched?.Invoke (this.activeCurrencyName);
        }

        private void OnEnable ()
        {
            this.portfolioEvent.AddListener (this);
        }

        private void OnDisable ()
        {
            this.portfolioEvent.RemoveListener (this);
        }



        #region Switch Behaviors
        public void ShowNext ()
        {
            // Example with 3 codes: index 2 wraps to 0, and the deactivated code is then index 2,
            // the one just left. With an empty list the lookup below throws.
            if (this.activeIndex >= this.currencies.Count - 1)
                this.activeIndex = 0;
            else
                this.activeIndex++;

            this.SendActivateEvent (this.currencies[this.activeIndex]);

            int index = this.activeIndex;
            if (index <= 0)
                index = this.currencies.Count - 1;
            else
                index--;

            this.SendDeactivateEvent (this.currencies[index]);
            this.OnCurrencySwitched?.Invoke (this.activeCurrencyName);
        }

        public void ShowPrevious ()
        {
            // Mirror of ShowNext: index 0 wraps to the last code, and the code after the new one,
            // the one just left, is deactivated.
            if (this.activeIndex <= 0)
                this.activeIndex = this.currencies.Count - 1;
            else
                this.activeIndex--;

            this.SendActivateEvent (this.currencies[this.activeIndex]);

            int index = this.activeIndex;
            if (index >= this.currencies.Count - 1)
                index = 0;
            else
                index++;

            this.SendDeactivateEvent (this.currencies[index]);
            this.OnCurrencySwitched?.Invoke (this.activeCurrencyName);
        }

        public void SetCurrencyName ()
        {
            this.SetCurrencyName (this.currencies[this.activeIndex]);
        }

        public void SetCurrencyName (string Code)
        {
            var currencyName = this.currencyCollection[Code].Name;
            // ToUpper uses the current culture's casing rules.
            if (this.isNameAllCaps)
                currencyName = currencyName.ToUpper ();

            this.activeCurrencyName = currencyName;
        }

        public void ActivateCurrency (string Code)
        {
            // Matching is by substring, so Code only needs to appear inside an entry; with several
            // matches the last one wins, and every other entry gets a deactivate event.
            for (int i = 0; i < this.currencies.Count; i++)
            {
                if (this.currencies[i].Contains (Code))
                {
                    this.activeIndex = i;
                }
                else
                {
                    this.SendDeactivateEvent (this.currencies[i]);
                }
            }

            // The given code, not the matched entry, is activated; if nothing matched, activeIndex
            // keeps its old value.
            this.SendActivateEvent (Code);
            this.OnCurrencySwitched?.Invoke (this.activeCurrencyName);
        }



        private void SendActivateEvent (string Code)
        {
            // Sets the name from currencies[activeIndex] before notifying, so the
            // OnCurrencySwitched raised afterwards reports the new name.
            this.SetCurrencyName ();
            this.currentCurrencyID.SetValueWithNotification (Code);
            this.OnCurrencyActivated?.Invoke (Code);
        }

        private void SendDeactivateEvent (string Code)
        {
            this.OnCurrencyDeactivated?.Invoke (Code);
        }
        #endregion
    }
}
