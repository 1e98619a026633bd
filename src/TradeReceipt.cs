using System;
using CybeVo;

namespace CryptoKing
{
    /// <summary>
    /// One buy (positive amount) or sell (negative amount) of a coin at the rate paid.
    /// </summary>
    [Serializable]
    public class TradeReceipt
    {
        public string cryptoID;
        public float amount;
        public float cost;
        public int timestamp;

        /// <summary>
        /// Stamped with the current time.
        /// </summary>
        public TradeReceipt(string cryptoID, float amount, float cost)
        {
            this.cryptoID = cryptoID;
            this.amount = amount;
            this.cost = cost;
            timestamp = DateTime.Now.ToUnixTimestamp();
        }
    }
}
