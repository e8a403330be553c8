// Stand-in for the Unity engine (UnityEngine): WWW/WWWForm (real HTTP, finished in the constructor) and Ping (checks a set host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        internal static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url) : this(url, null) { }

        // GET, or POST of the form's fields (application/x-www-form-urlencoded). error is null on 2xx, else
        // "<code> <reason>" (e.g. "404 Not Found"), or the transport failure's message.
        public WWW(string url, WWWForm form)
        {
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using HttpResponseMessage response = client.Send(request);
                var body = new MemoryStream();
                response.Content.ReadAsStream().CopyTo(body);
                bytes = body.ToArray();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                error = e.Message;
            }
        }

        public bool isDone => true;
        public string error { get; }
        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => false;
        public void Dispose() { }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    // Never contacts the address it is given: it checks Ping.host (loopback by default, which answers at once).
    public sealed class Ping
    {
        public static string host = "127.0.0.1";
        volatile bool done;
        System.Net.NetworkInformation.Ping ping;

        public Ping(string address)
        {
            if (host == "localhost" || IPAddress.TryParse(host, out IPAddress ip) && IPAddress.IsLoopback(ip)) { done = true; return; }
            try
            {
                ping = new System.Net.NetworkInformation.Ping();
                ping.SendPingAsync(host, 2000).ContinueWith(t =>
                    done = t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && t.Result.Status == System.Net.NetworkInformation.IPStatus.Success);
            }
            catch (Exception) { }
        }

        public bool isDone => done;
        public void DestroyPing() { ping?.Dispose(); ping = null; }
    }
}
