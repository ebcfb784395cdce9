// Stand-in for UnityEngine's WWW and WWWForm (no Unity here): a real HTTP GET/POST through HttpClient; a coroutine that yields it resumes once it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data { get { return Encoding.UTF8.GetBytes(new FormUrlEncodedContent(fields).ReadAsStringAsync().Result); } }
    }

    /// <summary>Yielding a WWW waits until the request has finished (isDone blocks up to the timeout, so runs on the virtual clock are repeatable).</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly Task task;
        byte[] body = new byte[0];
        string failure;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(() => Send(new HttpRequestMessage(HttpMethod.Get, url)));
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new FormUrlEncodedContent(form.fields);
            task = Task.Run(() => Send(request));
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
        }

        public bool isDone
        {
            get
            {
                try { task.Wait(); }
                catch (AggregateException) { }
                return true;
            }
        }

        public override bool keepWaiting { get { return !isDone; } }

        public string error { get { return isDone ? failure : null; } }

        public string text
        {
            get
            {
                if (!isDone) return "";
                int skip = body.Length >= 3 && body[0] == 0xEF && body[1] == 0xBB && body[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(body, skip, body.Length - skip);
            }
        }

        public byte[] bytes { get { return isDone ? body : new byte[0]; } }

        public float progress { get { return task.IsCompleted ? 1f : 0f; } }

        public void Dispose() { }
    }
}
