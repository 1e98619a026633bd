/*
 * Holds a currency code, "BTC" unless set in the inspector, and turns activate and deactivate
 * calls into inspector-wired UnityEvents. Other objects can switch this graph on or off and read
 * its code without knowing who listens.
 */
using UnityEngine;
using UnityEngine.Events;
using CybeVo;
using CybeVo.Social.PlayFab;

namespace CryptoKing
{
    public class CurrencyGraph : MonoBehaviour
    {
        #region Events

        [Header("Events")]
        [SerializeField]
        private UnityEvent OnActivated;
        [SerializeField]
        private UnityEvent OnDeactivated;

        #endregion

        #region Currency Details

        [Header("Currency Details")]
        [SerializeField]
        private string cryptoID = "BTC";

        #endregion

        #region Public Methods

        public void ActivateCurrencyGraph()
        {
            if (OnActivated != null)
                OnActivated.Invoke();
        }

        public void DeactivateCurrencyGraph()
        {
            if (OnDeactivated != null)
                OnDeactivated.Invoke();
        }

        public string GetCryptoID()
        {
            return cryptoID;
        }

        #endregion
    }
}
