/*
 * Copies the rate for a crypto ID from a GraphDataCollection into a FloatVariable and notifies
 * that variable's listeners. The parameterless overload uses the ID held in cryptoID.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    public class RateDisplayController : MonoBehaviour
    {
        [Header("Required Fields")]
        [SerializeField] private FloatVariable cryptoRate;
        [SerializeField] private GraphDataCollection dataCollection;

        [Header("Reference Variables")]
        [SerializeField] private StringReference cryptoID;

        public void UpdateRate()
        {
            UpdateRate(cryptoID.Value);
        }

        public void UpdateRate(string id)
        {
            // The same lookup as DataCollectionController.UpdateCurrentRate, except the ID can
            // come from the caller.
            var rate = dataCollection[id].Rate;
            cryptoRate.SetValueWithNotification(rate);
        }
    } // Class RateDisplayController
}
