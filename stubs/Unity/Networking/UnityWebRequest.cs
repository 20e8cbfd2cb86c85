/*
 * Stands in for UnityEngine.Networking.UnityWebRequest: real HTTP GETs through HttpClient on a
 * background task. When UNITY_WEB_BASE is set, the URL's scheme and host are replaced by it (path
 * and query kept). Completion is taken up on the player loop at the start of the next frame (which
 * waits for the response, up to a time limit); with the device offline the request fails at once.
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

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private static readonly TimeSpan ResponseWait = TimeSpan.FromSeconds(10);
        internal static readonly List<UnityWebRequest> pending = new List<UnityWebRequest>();

        private Task<HttpResponseMessage> task;
        private UnityWebRequestAsyncOperation operation;
        private Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            downloadHandler = new DownloadHandler();
        }

        public string url { get; set; }

        public string method { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public long responseCode { get; private set; }

        public string error { get; private set; }

        public bool isDone { get; private set; }

        /// <summary>A system error (no connection, no answer); HTTP error statuses are not.</summary>
        public bool isError { get; private set; }

        public bool isNetworkError
        {
            get { return isError; }
        }

        public bool isHttpError
        {
            get { return responseCode >= 400; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET");
        }

        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Fail("Cannot resolve destination host");
                return operation;
            }
            var request = new HttpRequestMessage(new HttpMethod(method), TargetUrl(url));
            task = client.SendAsync(request);
            pending.Add(this);
            return operation;
        }

        private static string TargetUrl(string url)
        {
            var webBase = Environment.GetEnvironmentVariable("UNITY_WEB_BASE");
            if (string.IsNullOrEmpty(webBase))
            {
                return url;
            }
            return webBase.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        public string GetResponseHeader(string name)
        {
            string value;
            return headers.TryGetValue(name, out value) ? value : null;
        }

        public void Dispose()
        {
            pending.Remove(this);
        }

        /// <summary>Takes up finished requests; called at the start of each frame.</summary>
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
                if (responseCode >= 400)
                {
                    error = "HTTP/1.1 " + responseCode;
                }
                Complete();
            }
            catch (AggregateException e)
            {
                Fail(e.InnerException != null ? e.InnerException.Message : e.Message);
            }
        }

        private void Fail(string message)
        {
            isError = true;
            error = message;
            responseCode = 0;
            Complete();
        }

        private void Complete()
        {
            pending.Remove(this);
            isDone = true;
            operation.isDone = true;
        }
    }
}
