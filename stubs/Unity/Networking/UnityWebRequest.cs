/*
 * Stands in for UnityWebRequest: real HTTP GETs, sent to UNITY_WEB_BASE (path and query kept),
 * taken up at the start of the next frame; offline or with no UNITY_WEB_BASE, a request fails at
 * once (never to the host the game names). Dispose drops a request that is still waiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private static readonly TimeSpan ResponseWait = TimeSpan.FromSeconds(10);
        internal static readonly List<UnityWebRequest> pending = new List<UnityWebRequest>();

        private readonly string url;
        private Task<HttpResponseMessage> task;
        private AsyncOperation operation;
        private Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private UnityWebRequest(string url)
        {
            this.url = url;
            downloadHandler = new DownloadHandler();
        }

        public DownloadHandler downloadHandler { get; private set; }

        public long responseCode { get; private set; }

        // A system error (no connection, no answer); HTTP error statuses are not.
        public bool isError { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public AsyncOperation Send()
        {
            operation = new AsyncOperation();
            var webBase = Environment.GetEnvironmentVariable("UNITY_WEB_BASE");
            if (Application.internetReachability == NetworkReachability.NotReachable || string.IsNullOrEmpty(webBase))
            {
                Fail();
                return operation;
            }
            task = client.SendAsync(new HttpRequestMessage(HttpMethod.Get, webBase.TrimEnd('/') + new Uri(url).PathAndQuery));
            pending.Add(this);
            return operation;
        }

        public void Dispose()
        {
            // Only takes the request off the poll list. An HTTP send that has already started goes
            // on, and the operation it returned stays not done.
            pending.Remove(this);
        }

        public string GetResponseHeader(string name)
        {
            string value;
            return headers.TryGetValue(name, out value) ? value : null;
        }

        internal static void PollAll()
        {
            foreach (var request in pending.ToArray())
            {
                request.Poll();
            }
        }

        private void Poll()
        {
            try
            {
                // Blocks the caller for up to ten seconds while it waits for the response, unlike
                // Unity, whose requests run without blocking. A response that is still missing
                // after that leaves the request in pending, and the next PollAll waits on it
                // again.
                if (!task.Wait(ResponseWait))
                {
                    return;
                }
                var response = task.Result;
                responseCode = (long)response.StatusCode;
                foreach (var header in response.Headers.Concat(response.Content.Headers))
                {
                    headers[header.Key] = string.Join(", ", header.Value);
                }
                downloadHandler.text = response.Content.ReadAsStringAsync().Result;
                Complete();
            }
            catch (AggregateException)
            {
                Fail();
            }
        }

        private void Fail()
        {
            isError = true;
            responseCode = 0;
            Complete();
        }

        private void Complete()
        {
            pending.Remove(this);
            operation.isDone = true;
        }
    }
}
