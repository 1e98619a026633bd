/*
 * Fetches crypto data through a WebRequestRunner and keeps it refreshed. RequestHistoricalData
 * asks the runner for IntervalCount URLs, which HistoricalDataUrl builds, loads the collected
 * responses into historicalDataCollections, and then starts a timer for live updates. Each live
 * response updates liveDataCollection and schedules the next RequestLiveData, so polling continues
 * on its own. Both request methods first stop any pending timer, and the runner drops any request
 * in flight, so only one chain is active. A failure is logged and raised through onRequestFailed,
 * and sets no timer, which ends polling.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using CybeVo;

namespace CryptoKing
{
    [Serializable]
    public struct HistoricalDataUrlDetail
    {
        /// <summary>
        /// The Unix timestamp a request URL stands for; the response is later labelled with it.
        /// </summary>
        public int Timestamp;
        public string Url;

        public HistoricalDataUrlDetail(int Timestamp, string Url)
        {
            this.Timestamp = Timestamp;
            this.Url = Url;
        }
    }

    [Serializable]
    public struct RawData
    {
        /// <summary>
        /// Copied from the URL detail that fetched this body, not read from the response.
        /// </summary>
        public int TimeStamp;
        public string JsonData;

        public RawData(int TimeStamp, string JsonData)
        {
            this.TimeStamp = TimeStamp;
            this.JsonData = JsonData;
        }
    }

    [RequireComponent(typeof(WebRequestRunner))]
    public class DataFetchingProcessor : MonoBehaviour
    {
        /// <summary>
        /// Compared against differences of ToUnixTimestamp values, so it shares their unit.
        /// </summary>
        [SerializeField] private float liveUpdateInterval;
        [SerializeField] private IntReference liveDataCount;

        [Header("Required Fields")]
        [SerializeField] private WebRequestRunner requestRunner;

        [Header("Data")]
        [SerializeField] private GraphDataCollections historicalDataCollections;
        [SerializeField] private GraphDataCollection liveDataCollection;

        [Header("Configuration Fields")]
        [SerializeField] private string historicalDataStreamUrl = string.Empty;
        [SerializeField] private string currentDataStreamUrl = string.Empty;

        [Header("Events")]
        public UnityEvent onHistoricalDataInitialized;
        public UnityEvent onLiveDataInitialized;
        public UnityEventWithStringParams onRequestFailed;

        /// <summary>
        /// Kept so HistoricalDataUrl can read IntervalInDays while the runner calls back for each
        /// index.
        /// </summary>
        private GraphDetail currentGraphDetail;
        private Coroutine currentTimer;
        /// <summary>
        /// Starts at 0, so the first live response always counts as long elapsed and waits the full
        /// interval.
        /// </summary>
        private int lastDataUpdateTime;

        public void RequestHistoricalData(GraphDetail detail)
        {
            // Stopping the live timer keeps RequestLiveData from firing during the historical
            // fetch, which would cancel that fetch because the runner stops any running request.
            if (currentTimer != null)
                StopCoroutine(currentTimer);

            currentGraphDetail = detail;

            // The runner calls HistoricalDataUrl with indexes 0 to IntervalCount − 1, in order.
            requestRunner.SubsequentRequestGetText(
                currentGraphDetail.IntervalCount,
                HistoricalDataUrl,
                OnRequestHistoricalDataSuccess,
                OnRequestFailed);
        }

        public void RequestLiveData()
        {
            if (currentTimer != null)
                StopCoroutine(currentTimer);

            requestRunner.RequestGetText(currentDataStreamUrl, OnRequestLiveDataSuccess, OnRequestFailed);
        }

        private void Reset()
        {
            this.InitializeComponentVar(ref requestRunner);
        }

        private HistoricalDataUrlDetail HistoricalDataUrl(int graphIndex)
        {
            // Index 0 is the present and uses the current-data URL. Each later index goes
            // IntervalInDays further back; for example, IntervalInDays 7 and index 3 give a
            // timestamp 21 days before now, appended to historicalDataStreamUrl.
            if (graphIndex > 0)
            {
                var timeStamp = DateTime.Now.AddDays(graphIndex * currentGraphDetail.IntervalInDays * -1).ToUnixTimestamp();
                return new HistoricalDataUrlDetail(timeStamp, historicalDataStreamUrl + timeStamp);
            }

            return new HistoricalDataUrlDetail(DateTime.Now.ToUnixTimestamp(), currentDataStreamUrl);
        }

        private void OnRequestHistoricalDataSuccess(System.Collections.Generic.List<RawData> rawDataList)
        {
            historicalDataCollections.InitializeCollections(rawDataList);
            onHistoricalDataInitialized.Invoke();

            // Live polling starts only after the whole historical set has arrived.
            currentTimer = this.ExecuteOnTimer(liveUpdateInterval, RequestLiveData);
        }

        private void OnRequestLiveDataSuccess(string rawData)
        {
            liveDataCollection.UpdateGraphDataCollection(rawData, liveUpdateInterval);
            int currentTimeStamp = DateTime.Now.ToUnixTimestamp();
            int elapsedTimeSinceLastUpdate = currentTimeStamp - lastDataUpdateTime;

            onLiveDataInitialized.Invoke();

            // Example: with an interval of 10, a response 4 after the previous one schedules the
            // next request in 6, keeping updates about one interval apart; a response 12 after
            // waits the full 10.
            if (elapsedTimeSinceLastUpdate >= liveUpdateInterval)
            {
                currentTimer = this.ExecuteOnTimer(liveUpdateInterval, RequestLiveData);
            }
            else
            {
                currentTimer = this.ExecuteOnTimer(liveUpdateInterval - elapsedTimeSinceLastUpdate, RequestLiveData);
            }

            // Recorded after scheduling, so the next response measures its gap from this one.
            lastDataUpdateTime = currentTimeStamp;
        }

        private void OnRequestFailed(string errorMessage)
        {
            Debug.LogError(errorMessage);
            onRequestFailed.Invoke(errorMessage);
        }
    }
}
