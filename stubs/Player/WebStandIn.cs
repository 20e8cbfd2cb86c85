/*
 * Stand-in for the web servers the game calls (server time, recommended apps): a small HTTP server
 * on 127.0.0.1 at a free port. Every path answers 200 with the current time in its Date header;
 * /1line/recommend-app-v2.json serves the recommend-app-v2.json file next to this program.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace OneLinePlayer
{
    public sealed class WebStandIn
    {
        public static readonly string RecommendPath = "/1line/recommend-app-v2.json";

        private readonly HttpListener listener = new HttpListener();

        public string BaseUrl { get; private set; }

        public void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            BaseUrl = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            var thread = new Thread(Serve) { IsBackground = true, Name = "WebStandIn" };
            thread.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            try
            {
                var response = context.Response;
                byte[] body = new byte[0];
                if (context.Request.Url.AbsolutePath == RecommendPath)
                {
                    body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "recommend-app-v2.json"));
                    response.ContentType = "application/json; charset=utf-8";
                }
                response.StatusCode = 200;
                response.Headers[HttpResponseHeader.Date] = DateTime.UtcNow.ToString("r");
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
