/*
 * Builds a rate text from the given rate and the active rate ID and passes it to OnDisplayUpdated.
 */
using UnityEngine;

namespace CryptoKing
{
    public class UICurrentRateDisplay : MonoBehaviour
    {
        [SerializeField]
        private string currentRate;

        [SerializeField]
        private CybeVo.StringReference activeRateID;

        [SerializeField]
        private CybeVo.UnityEventWithStringParams OnDisplayUpdated;



        public void UpdateDisplay (string currentRate)
        {
            this.currentRate = currentRate;

            // Example: "0.5" with active ID "BTC" gives "0.5 = 1 BTC".
            var displayText = currentRate + " = 1 " + this.activeRateID.Value;

            this.OnDisplayUpdated?.Invoke (displayText);
        }
    }
}
