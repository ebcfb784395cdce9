// Stand-in for the game's version server (what VersionManage asks before play): a tiny HTTP server on 127.0.0.1 that always refuses play, with a correctly signed answer so the game shows the refusal reason.
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace VersionServerStandIn
{
    public class VersionServer
    {
        public const string RefusalReason = "This copy cannot be played: the version server refuses play.";

        private readonly string md5Key;
        private HttpListener listener;
        private Thread thread;
        private string baseUrl;

        // md5Key: the key the game checks the answer's signature with (VersionManage.md5Key).
        public VersionServer(string md5Key)
        {
            this.md5Key = md5Key ?? string.Empty;
        }

        // Starts listening on a free port of 127.0.0.1; returns the URL of the "url file" (VersionManage.serverGetUrl), whose body is the base URL of version.php.
        public string Start()
        {
            if (listener != null)
            {
                return baseUrl + "url.html";
            }
            int port = FreePort();
            baseUrl = "http://127.0.0.1:" + port + "/EsportLegend/";
            listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Name = "VersionServer";
            thread.Start();
            return baseUrl + "url.html";
        }

        public void Stop()
        {
            HttpListener l = listener;
            listener = null;
            if (l != null)
            {
                try
                {
                    l.Stop();
                    l.Close();
                }
                catch (ObjectDisposedException)
                {
                }
            }
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(2000);
            }
            thread = null;
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve()
        {
            HttpListener l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = l.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (InvalidOperationException)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                    // a dropped connection must not stop the server
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string body;
            int status = 200;
            string contentType = "text/plain; charset=utf-8";
            if (path.EndsWith("/url.html", StringComparison.Ordinal))
            {
                body = baseUrl;
                contentType = "text/html; charset=utf-8";
            }
            else if (path.EndsWith("/version.php", StringComparison.Ordinal))
            {
                body = VersionAnswer(context.Request.QueryString["r"] ?? string.Empty);
                contentType = "application/json; charset=utf-8";
            }
            else
            {
                status = 404;
                body = "not found";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }

        // Play is always refused (canPlay 0); keyValue = md5(r + canPlay + key), as the game checks it.
        private string VersionAnswer(string r)
        {
            string canPlay = "0";
            JObject answer = new JObject();
            answer["canPlay"] = 0;
            answer["keyValue"] = Md5(r + canPlay + md5Key);
            answer["canNotPlayReason"] = RefusalReason;
            answer["SteamExperienceTips"] = "This is the trial version; play is not available here.";
            answer["WeGameExperienceTips"] = "This is the trial version; play is not available here.";
            answer["WeGameJumpButton"] = 0;
            answer["WeGameJumpUrl"] = string.Empty;
            answer["SteamJumpUrl"] = string.Empty;
            return answer.ToString(Newtonsoft.Json.Formatting.None);
        }

        private static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
