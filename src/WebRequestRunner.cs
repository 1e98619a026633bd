/*
 * Runs one web GET at a time as a coroutine and reports the body text or the error through
 * callbacks. SubsequentGetText fetches a series of URLs one after another, asking the caller for
 * each URL by index. It reports all bodies at once, each tagged with its timestamp, or reports the
 * first error and discards what was already fetched. Starting any request stops the previous one,
 * whose callbacks then never run.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using CybeVo;
using System.Collections;
using System.Collections.Generic;
using System;

namespace CryptoKing
{
    public class WebRequestRunner : MonoBehaviour
    {
        private Coroutine requestCoroutine;

        public bool IsRequestRunning
        {
            get { return requestCoroutine != null; }
        }

        public void RequestGetText(string url, Action<string> OnSuccess, Action<string> OnFail)
        {
            StopRequest();
            requestCoroutine = StartCoroutine(GetText(url, OnSuccess, OnFail));
        }

        public void SubsequentRequestGetText(int requestCount, Func<int, HistoricalDataUrlDetail> GetUrlDetail, 
            Action<List<RawData>> OnSuccess, Action<string> OnFail)
        {
            StopRequest();
            requestCoroutine = StartCoroutine(SubsequentGetText(requestCount, GetUrlDetail, OnSuccess, OnFail));
        }

        public void StopRequest()
        {
            // The handle is cleared here and when a request ends, so IsRequestRunning is true only
            // while one runs.
            if (requestCoroutine != null)
                StopCoroutine(requestCoroutine);
            requestCoroutine = null;
        }

        private IEnumerator GetText(string url, Action<string> OnSuccess, Action<string> OnFail)
        {
            var webRequest = UnityWebRequest.Get(url);
            // Network errors and HTTP errors, such as a 404, both go to OnFail with the request's
            // error text.
            yield return webRequest.SendWebRequest();
            // Cleared before the callbacks run. A callback that starts another request here gets a
            // new handle, which this coroutine won't later overwrite with null.
            requestCoroutine = null;

            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                if (OnFail != null)
                    OnFail.Invoke(webRequest.error);

                yield break;
            }

            else
            {
                if (OnSuccess != null)
                    OnSuccess.Invoke(webRequest.downloadHandler.text);
            }
        }

        private IEnumerator SubsequentGetText(int requestCount, Func<int,HistoricalDataUrlDetail> GetUrlDetail, 
            Action<List<RawData>> OnSuccess, Action<string> OnFail)
        {
            var rawDataList = new List<RawData>();

            // Requests run in sequence, not in parallel. With requestCount 0, OnSuccess receives
            // an empty list.
            for (int i = 0; i < requestCount; i++)
            {
                var detail = GetUrlDetail.Invoke(i);
                var webRequest = UnityWebRequest.Get(detail.Url);

                yield return webRequest.SendWebRequest();

                if (webRequest.isNetworkError || webRequest.isHttpError)
                {
                    // Cleared before OnFail for the same reason as in GetText, so a failure
                    // callback can start a new request.
                    requestCoroutine = null;
                    if (OnFail != null)
                        OnFail.Invoke(webRequest.error);

                    yield break;
                }

                else
                {
                    // The timestamp comes from the URL detail, not from the response.
                    var rawData = new RawData(detail.Timestamp, webRequest.downloadHandler.text);
                    rawDataList.Add(rawData);
                }
            }

            // Cleared before OnSuccess, so a success callback, like DataFetchingProcessor's, can
            // start the next request.
            requestCoroutine = null;
            if (OnSuccess != null)
                OnSuccess.Invoke(rawDataList);
        }
    }
}
