/*
 * Passes rates from a GraphDataCollection to listeners. When the collection raises
 * OnCollectionUpdated, the entry whose Code equals code is looked up and its rate is sent through
 * OnRateUpdated. Subscription follows enable and disable unless isManualSubscription is set; in
 * that case callers must pair SubscribeToEvents with UnsubscribeFromEvents themselves.
 * UpdateCurrentRate is a separate path that writes the rate for cryptoID into a FloatVariable.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    public class DataCollectionController :  MonoBehaviour
    {
        [SerializeField] private GraphDataCollection dataCollection;

        [SerializeField] private StringReference cryptoID;
        [SerializeField] private FloatVariable cryptoRate;

        [SerializeField]
        [Tooltip("Leave this blank to subscribe to events only.")]
        private string code = "BTC";

        [Space]
        [SerializeField] private UnityEventWithFloatParams OnRateUpdated;

        [Space]
        [SerializeField] private bool isManualSubscription;

        private void OnEnable()
        {
            // In manual mode a second SubscribeToEvents adds the handler twice, and each
            // collection update then fires OnRateUpdated twice.
            if (isManualSubscription)
                return;

            SubscribeToEvents();
        }

        private void OnDisable()
        {
            if (isManualSubscription)
                return;

            UnsubscribeFromEvents();
        }

        public void SubscribeToEvents()
        {
            dataCollection.OnCollectionUpdated += OnCollectionUpdated;
        }

        public void UnsubscribeFromEvents()
        {
            dataCollection.OnCollectionUpdated -= OnCollectionUpdated;
        }

        public void UpdateCollectionManually()
        {
            OnCollectionUpdated();
        }

        public void UpdateCurrentRate()
        {
            // Looks up by cryptoID rather than by code, so the two can refer to different entries.
            var rate = dataCollection[cryptoID.Value].Rate;
            cryptoRate.SetValueWithNotification(rate);
        }

        private void OnCollectionUpdated()
        {
            // Matches on the serialized code field, not on cryptoID.
            var currentData = dataCollection.collection.FindItemByLoopAscending(graphData => graphData.Code == code);

            if (OnRateUpdated != null)
                OnRateUpdated.Invoke(currentData.Rate);
        }

    } // DataCollectionController
}
