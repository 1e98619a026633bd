/*
 * Shows how much of one crypto the trade wallet holds and what it is worth. ShowTradeWallet stores
 * the ID and, once the wallet is initialized, writes the amount and a currency-formatted value
 * from the graph rate when graph data exists, otherwise from the item's average cost. Wallet
 * initialization replays the stored ID, and each data update recomputes the value from the new
 * rate and the cached amount.
 */
using TMPro;
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    public class TradeWalletDisplay : MonoBehaviour
    {
        #region Inspector Variables

        [Header("Configuration Fields")]
        [SerializeField] string defaultAmount;
        [SerializeField] string defaultCost;

        [Header("Required Fields")]
        [SerializeField] TextMeshProUGUI amountText;
        [SerializeField] TextMeshProUGUI valueText;
        
        [SerializeField] TradeWallet wallet;
        [SerializeField] GraphDataCollection dataCollection;
        [SerializeField] StringVariable cryptoID;

        #endregion
    
        #region Member Variables
        
        private float currentAmount = 0;
        private string currentCryptoID = string.Empty;
        
        #endregion
        
        #region Public Methods
        
        public void ShowTradeWallet()
        {
            ShowTradeWallet(cryptoID.Value);
        }

        public void ShowTradeWallet(string cryptoID)
        {
            // Stored before the Initialized check, so a request made before the wallet is ready is
            // shown later by OnWalletInitialized.
            currentCryptoID = cryptoID;

            if(wallet.Initialized)
            {
                if(wallet.ContainsItem(cryptoID))
                {
                    var walletItem = wallet[cryptoID];
                    currentAmount = walletItem.TotalAmount;
                    amountText.SetText(cryptoID + " " + currentAmount);

                    // Example: 2 units at a rate of 150 show 300 in currency format; with no graph
                    // data, an average cost of 120 gives 240.
                    float currentCost = dataCollection.Count > 0 ? dataCollection[cryptoID].Rate : walletItem.AverageCost;
                    valueText.SetText((currentCost * currentAmount).ToString("C"));
                }
                else
                {
                    // Cryptos not held show the configured placeholder texts and hold 0.
                    currentAmount = 0;
                    amountText.SetText(cryptoID + " " + defaultAmount);
                    valueText.SetText(defaultCost);
                }
            }
        }

        #endregion

        #region Unity Callbacks

        private void OnEnable()
        {
            wallet.OnWalletInitialized += OnWalletInitialized;
            dataCollection.OnCollectionUpdated += OnDataCollectionUpdated;
        }

        private void OnDisable()
        {
            wallet.OnWalletInitialized -= OnWalletInitialized;
            dataCollection.OnCollectionUpdated -= OnDataCollectionUpdated;
        }

        private void OnWalletInitialized()
        {
            if(!currentCryptoID.Equals(string.Empty))
            {
                ShowTradeWallet(currentCryptoID);
            }
        }

        private void OnDataCollectionUpdated()
        {
            // Multiplies by the amount cached by the last ShowTradeWallet, which is 0 for a crypto
            // not held.
            valueText.SetText((dataCollection[currentCryptoID].Rate * currentAmount).ToString("C"));
        }
        
        #endregion
    }
}
