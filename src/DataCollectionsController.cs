/*
 * Builds a per-snapshot history for one code from a GraphDataCollections and hands it to
 * OnGraphDataUpdated. Each update clears historicalData and refills it with one point per
 * snapshot, in array order, each point taking the matching rate and the snapshot's date.
 * Subscription follows OnEnable and OnDisable unless isManualSubscription is set. The same list
 * instance is passed to listeners every time, so a listener that keeps a reference sees its
 * contents replaced on the next update.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

namespace CryptoKing
{
    [Serializable]
    public class HistoricalGraphData
    {
        public string Code;
        public float Rate;
        public DateTime timeStamp;
    }

    [Serializable]
    public class UnityEventHistGraphData : UnityEvent<List<HistoricalGraphData>> { }

    public class DataCollectionsController : MonoBehaviour
    {
        [SerializeField] private GraphDataCollections dataCollections;
        [SerializeField] private UnityEventHistGraphData OnGraphDataUpdated;

        [SerializeField]
        [Tooltip("Leave this blank to subscribe to events only.")]
        private string code = "BTC";

        [SerializeField] private bool isManualSubscription;

        public List<HistoricalGraphData> historicalData = new List<HistoricalGraphData>();

        private void OnEnable()
        {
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
            dataCollections.OnCollectionsUpdated += OnCollectionsUpdated;
        }

        public void UnsubscribeFromEvents()
        {
            dataCollections.OnCollectionsUpdated -= OnCollectionsUpdated;
        }

        public void UpdateDataManually()
        {
            OnCollectionsUpdated();
        }

        private void OnCollectionsUpdated()
        {
            // A blank code skips the rebuild, as the tooltip says.
            if(!string.IsNullOrEmpty(code))
                GetDataFromConfig();

            // With a blank code, listeners receive historicalData as it was last built, or an
            // empty list if it was never built.
            if (OnGraphDataUpdated != null)
                OnGraphDataUpdated.Invoke(historicalData);
        }

        private void GetDataFromConfig()
        {
            historicalData.Clear();

            // Each snapshot yields exactly one point. A snapshot without this code gives a point
            // with Rate 0 at that snapshot's date; for example, three snapshots where only the
            // first has BTC give rates r, 0, 0.
            for (int i = 0; i < dataCollections.collections.Length; i++)
            {
                HistoricalGraphData currentData = new HistoricalGraphData();
                // If a collection has no entry for this code, Find returns an empty GraphData, with
                // a null Code and a Rate of 0.
                var graphData = dataCollections.collections[i].collection.Find(data => data.Code == code);

                currentData.Code = graphData.Code;
                currentData.Rate = graphData.Rate;
                // The point's time comes from the snapshot, not from the entry.
                currentData.timeStamp = dataCollections.collections[i].date;

                historicalData.Add(currentData);
            }
        }
    }
}
