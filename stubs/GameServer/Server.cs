// Stand-in for the game's server: listener, routing, form parsing, JSON answers and the server clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServerStandIn
{
    /// <summary>Marks a handler of POST/GET api/method/&lt;name&gt;. Handlers live in the group files.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ApiMethodAttribute : Attribute
    {
        public readonly string name;
        public ApiMethodAttribute(string name) { this.name = name; }
    }

    /// <summary>
    /// The server stand-in. Bound to http://127.0.0.1:&lt;port&gt;/. Requests are handled one at a
    /// time under <see cref="SyncRoot"/>. Every API answer is HTTP 200 with a JSON object (refusals
    /// too); unknown paths and unknown methods get 404.
    /// </summary>
    public partial class GameServer
    {
        public readonly int port;
        public readonly ServerSettings settings;

        /// <summary>Added to the real UTC clock: now = real epoch ms + clockOffsetMs. Tests advance it.</summary>
        public long clockOffsetMs;

        /// <summary>Lock held while a request is handled; hold it too when touching state from a test.</summary>
        public readonly object SyncRoot = new object();

        /// <summary>Every request's log line ("name -> answer"), kept even when quiet.</summary>
        public readonly List<string> log = new List<string>();

        HttpListener listener;
        Task loop;
        Random random;
        readonly Dictionary<string, Func<Form, JsonObject>> handlers = new Dictionary<string, Func<Form, JsonObject>>();

        static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public GameServer(int port, ServerSettings settings = null)
        {
            this.port = port;
            this.settings = settings ?? new ServerSettings();
            random = this.settings.seed.HasValue ? new Random(this.settings.seed.Value) : new Random();
            foreach (MethodInfo m in typeof(GameServer).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ApiMethodAttribute a = m.GetCustomAttribute<ApiMethodAttribute>();
                if (a != null)
                    handlers[a.name] = (Func<Form, JsonObject>)m.CreateDelegate(typeof(Func<Form, JsonObject>), this);
            }
            LoadCardData();
        }

        /// <summary>"http://127.0.0.1:&lt;port&gt;/": the client's serverURL.</summary>
        public string Url { get { return "http://127.0.0.1:" + port + "/"; } }

        /// <summary>"http://127.0.0.1:&lt;port&gt;/assets/": the client's assetsURL.</summary>
        public string AssetsUrl { get { return Url + "assets/"; } }

        /// <summary>Server clock in epoch milliseconds.</summary>
        public long NowMs { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + Interlocked.Read(ref clockOffsetMs); } }

        /// <summary>Moves the server clock forward (or back, with a negative value).</summary>
        public void AdvanceClock(long ms) { Interlocked.Add(ref clockOffsetMs, ms); }

        /// <summary>A loopback port that is free right now.</summary>
        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        public void Start()
        {
            if (listener != null)
                return;
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            HttpListener l = listener;
            loop = Task.Run(() => Loop(l));
        }

        public void Stop()
        {
            HttpListener l = listener;
            listener = null;
            if (l == null)
                return;
            try { l.Stop(); l.Close(); } catch (Exception) { }
            try { loop?.Wait(2000); } catch (Exception) { }
        }

        void Loop(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); }
                catch (Exception) { break; }
                try { Handle(ctx); }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[server] " + e);
                    try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
                }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            const string api = "/api/method/";
            const string assets = "/assets/";
            lock (SyncRoot)
            {
                if (path.StartsWith(api, StringComparison.Ordinal))
                {
                    string name = path.Substring(api.Length).TrimEnd('/');
                    Form form = Form.Read(ctx.Request);
                    Func<Form, JsonObject> h;
                    if (!handlers.TryGetValue(name, out h))
                    {
                        Log(name + " -> 404 unknown method");
                        Reply(ctx, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("404 Not Found"));
                        return;
                    }
                    JsonObject answer = h(form);
                    string body = answer.ToJsonString(jsonOptions);
                    Log(name + " " + form + " -> " + body);
                    Reply(ctx, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(body));
                }
                else if (path.StartsWith(assets, StringComparison.Ordinal) || path == "/assets")
                {
                    ServeAsset(ctx, path.Length > assets.Length ? path.Substring(assets.Length) : "");
                }
                else
                {
                    Log(ctx.Request.HttpMethod + " " + path + " -> 404");
                    Reply(ctx, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("404 Not Found"));
                }
            }
        }

        static void Reply(HttpListenerContext ctx, int status, string contentType, byte[] body)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        void Log(string line)
        {
            log.Add(line);
            if (!settings.quiet)
                Console.WriteLine("[server] " + line);
        }

        // ---- answer helpers ----

        static JsonObject Status(bool ok) { return new JsonObject { ["status"] = ok }; }

        /// <summary>The refusal of the trophy endpoints: the client stops silently on a body containing "Error".</summary>
        static JsonObject Error(string message) { return new JsonObject { ["Error"] = message }; }

        int RandomRange(int minInclusive, int maxInclusive) { return random.Next(minInclusive, maxInclusive + 1); }

        /// <summary>Form fields of a request: the query string, then an urlencoded or multipart body.</summary>
        public sealed class Form
        {
            readonly Dictionary<string, string> fields = new Dictionary<string, string>();

            public string this[string key] { get { string v; return fields.TryGetValue(key, out v) ? v : null; } }

            public int? Int(string key)
            {
                int v;
                string s = this[key];
                return s != null && int.TryParse(s.Trim(), out v) ? v : (int?)null;
            }

            public override string ToString() { return "{" + string.Join(", ", fields.Select(kv => kv.Key + "=" + kv.Value)) + "}"; }

            public static Form Read(HttpListenerRequest request)
            {
                Form f = new Form();
                string query = request.Url.Query;
                if (query.StartsWith("?"))
                    f.ParseUrlEncoded(query.Substring(1));
                if (!request.HasEntityBody)
                    return f;
                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    request.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                string contentType = request.ContentType ?? "";
                if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
                    f.ParseMultipart(body, contentType);
                else
                    f.ParseUrlEncoded(Encoding.UTF8.GetString(body));
                return f;
            }

            void ParseUrlEncoded(string text)
            {
                foreach (string pair in text.Split('&'))
                {
                    if (pair.Length == 0)
                        continue;
                    int eq = pair.IndexOf('=');
                    string k = eq < 0 ? pair : pair.Substring(0, eq);
                    string v = eq < 0 ? "" : pair.Substring(eq + 1);
                    fields[Decode(k)] = Decode(v);
                }
            }

            static string Decode(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

            void ParseMultipart(byte[] body, string contentType)
            {
                string boundary = contentType.Split(';').Select(p => p.Trim())
                    .Where(p => p.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase))
                    .Select(p => p.Substring(9).Trim('"')).FirstOrDefault();
                if (string.IsNullOrEmpty(boundary))
                    return;
                string text = Encoding.UTF8.GetString(body);
                foreach (string part in text.Split(new[] { "--" + boundary }, StringSplitOptions.None))
                {
                    int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (headerEnd < 0)
                        continue;
                    string headers = part.Substring(0, headerEnd);
                    string value = part.Substring(headerEnd + 4);
                    if (value.EndsWith("\r\n"))
                        value = value.Substring(0, value.Length - 2);
                    int n = headers.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
                    if (n < 0)
                        continue;
                    int start = n + 6;
                    int end = headers.IndexOf('"', start);
                    if (end > start)
                        fields[headers.Substring(start, end - start)] = value;
                }
            }
        }
    }
}
