/*
 * Keeps one snapshot of currency rates as an asset, with the time it was taken and how long it
 * counts as usable. UpdateGraphDataCollection parses JSON, reads the object under "USD", turns
 * each entry into a code and rate pair, replaces the list and raises OnCollectionUpdated. Callers
 * look rates up by code through the indexer. IsValidForTransaction compares the age of the
 * snapshot with the validity window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;
using CybeVo;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Graph Data Collection")]
    public class GraphDataCollection : ScriptableObject
    {
        [ReadOnly]
        public List<GraphData> collection;
        public DateTime date;
        /// <summary>
        /// Not serialized, so it is set only by UpdateGraphDataCollection and starts at 0.
        /// </summary>
        private float dataValidityInSeconds;

        public event Action OnCollectionUpdated;

        #region Indexer

        public GraphData this[string key]
        {
            get
            {
                // Codes are matched with Equals, so "btc" does not find "BTC".
                return collection.FindItemByLoopAscending(data => data.Code.Equals(key));
            }
        }

        public int Count
        {
            get { return collection.Count; }
        }

        #endregion

        #region Public Methods

        public void UpdateGraphDataCollection(string rawStringData, DateTime date, float dataValidityInSeconds = 0f)
        {
            this.date = date;
            this.dataValidityInSeconds = dataValidityInSeconds;

            var networkData = JSON.Parse(rawStringData);
            var USDData = networkData["USD"];

            // The existing list is emptied in place, so anyone holding the same list sees the new
            // entries.
            if (collection != null)
                collection.Clear();
            else
                collection = new List<GraphData>();

            foreach (KeyValuePair<string, JSONNode> data in USDData)
            {
                // Each JSON value is inverted: 0.00002 becomes a rate of 50000. A value of 0 gives
                // float infinity rather than an exception.
                var rate = 1 / data.Value.AsFloat;
                var graphData = new GraphData(data.Key, rate);

                collection.Add(graphData);
            }

            if (OnCollectionUpdated != null)
                OnCollectionUpdated.Invoke();
        }

        public void UpdateGraphDataCollection(string rawStringData, float dataValidityInSeconds = 0f)
        {
            // The snapshot is stamped with the local time of this call.
            UpdateGraphDataCollection(rawStringData, DateTime.Now, dataValidityInSeconds);
        }

        public void Clear()
        {
            collection.Clear();
            date = default(DateTime);
        }

        public void SendUpdatedEvent()
        {
            if (OnCollectionUpdated != null)
                OnCollectionUpdated.Invoke();
        }

        public bool IsValidForTransaction()
        {
            var dataTimeStamp = date.ToUnixTimestamp();
            var currentTimeStamp = DateTime.Now.ToUnixTimestamp();

            var timeDifference = currentTimeStamp - dataTimeStamp;

            // With the default window of 0, the data counts as valid only when the difference in
            // timestamps is zero or less.
            return timeDifference <= dataValidityInSeconds;
        }

        #endregion

        private void OnValidate()
        {
            // OnValidate runs in the editor when the asset loads or an inspector value changes, so
            // both the list and the date reset then.
            Clear();
        }
    }
}
