using System;
using System.Collections.Generic;
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    /// <summary>
    /// The player's holdings: one TradeWalletItem per coin, in the order the coins were first
    /// traded.
    /// </summary>
    public class TradeWallet : ScriptableObject
    {
        [SerializeField]
        private List<TradeWalletItem> items;

        private bool initialized;

        public event Action OnWalletInitialized;

        public bool Initialized
        {
            get { return initialized; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public TradeWalletItem this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>
        /// Null when the wallet holds no item for that coin.
        /// </summary>
        public TradeWalletItem this[string cryptoID]
        {
            get { return items.FindItemByLoopAscending(item => item.CryptoID == cryptoID); }
        }

        public bool ContainsItem(string cryptoID)
        {
            return this[cryptoID] != null;
        }

        /// <summary>
        /// Adds the receipt to its coin's item, or opens an item for the coin with it.
        /// </summary>
        public void AddTransaction(TradeReceipt receipt)
        {
            var item = this[receipt.cryptoID];
            if (item != null)
                item.AddReceipt(receipt);
            else
                items.Add(new TradeWalletItem(receipt));
        }

        private void OnEnable()
        {
            initialized = true;
            if (OnWalletInitialized != null)
                OnWalletInitialized.Invoke();
        }
    }
}
