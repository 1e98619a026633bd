/*
 * Pairs a currency code with its rate; it is serializable so Unity can show and store lists of it.
 */
using UnityEngine;

namespace CryptoKing
{
    [System.Serializable]
    public struct GraphData
    {
        #region Fields

        public string Code;
        public float Rate;

        #endregion

        #region Constructor

        public GraphData(string Code, float Rate)
        {
            this.Code = Code;
            this.Rate = Rate;
        }

        #endregion
    }
}
