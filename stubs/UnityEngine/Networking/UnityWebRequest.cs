// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (GET only), sending real requests through HttpClient.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using StandIns;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly Task task;

        internal UnityWebRequestAsyncOperation(Task task)
        {
            this.task = task;
        }

        // Done once the HTTP task has ended.
        public override bool isDone
        {
            get { return task.IsCompleted; }
        }
    }

    public class UnityWebRequest
    {
        private static readonly HttpClient client = new HttpClient();
        private UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public string url { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url);
        }

        // Starts a real HTTP GET; the operation is done when it ends (the host waits for it at the next frame).
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent; its URL cannot be altered");
            var task = Task.Run(() => Send());
            Host.TrackRealWork(task);
            operation = new UnityWebRequestAsyncOperation(task);
            return operation;
        }

        private async Task Send()
        {
            try
            {
                using (var response = await client.GetAsync(url).ConfigureAwait(false))
                {
                    downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    responseCode = (long)response.StatusCode;
                    if (responseCode >= 400)
                    {
                        isHttpError = true;
                        error = string.Format("HTTP/{0} {1} {2}", response.Version, responseCode, response.ReasonPhrase);
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                responseCode = 0;
                error = e.Message;
            }
        }
    }
}
