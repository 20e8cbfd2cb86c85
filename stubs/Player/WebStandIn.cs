/*
 * Stand-in for the web servers the game calls (server time, recommended apps): a small HTTP server
 * on 127.0.0.1 at a free port. Every path answers 200 with the current time in its Date header;
 * /1line/recommend-app-v2.json serves the recommend-app-v2.json file next to this program.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace OneLinePlayer
{
    public sealed class WebStandIn
    {
        private readonly HttpListener listener = new HttpListener();

        public readonly string BaseUrl;

        public WebStandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Answer(context));
                }
            }
            catch (Exception)
            {
                // The listener closes as the process ends.
            }
        }

        /// <summary>
        /// A client that went away must not bring the process down.
        /// </summary>
        private static void Answer(HttpListenerContext context)
        {
            try
            {
                var response = context.Response;
                var body = new byte[0];
                if (context.Request.Url.AbsolutePath == "/1line/recommend-app-v2.json")
                {
                    body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "recommend-app-v2.json"));
                    response.ContentType = "application/json; charset=utf-8";
                }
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
