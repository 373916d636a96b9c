// Stand-in for Unity's WWW and WWWForm (Unity engine, not here): http(s) through HttpClient to this machine only (host map UNITY_HOSTS), files read at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = false })
        {
            Timeout = TimeSpan.FromSeconds(60),
        };
        private static string hostMapOverride;
        private static bool hostMapSet;

        private readonly Task task;
        private readonly CancellationTokenSource cts;
        private volatile float loaded;
        private byte[] result;
        private string failure;
        private AudioClip clip;

        public string url { get; }
        /// <summary>
        /// On a later frame, isDone blocks the calling thread for up to client.Timeout, 60 seconds;
        /// Unity's isDone never blocks.
        /// </summary>
        private readonly int madeFrame = Time.frameCount;

        // As in Unity, a request is never done in the frame that made it; on the simulated clock a later frame then waits
        // for it, so a run sees the same frames whatever the machine's speed.
        public bool isDone => Time.frameCount > madeFrame && (task.IsCompleted || task.Wait(client.Timeout));
        public float progress => isDone ? 1f : loaded;
        public string error => isDone ? failure : null;
        public byte[] bytes => isDone && result != null ? result : Array.Empty<byte>();
        public override bool keepWaiting => !isDone;

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public AudioClip audioClip => GetAudioClip();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }

        private WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = Task.CompletedTask;
            if (string.IsNullOrEmpty(url)) { failure = "Empty URL"; return; }
            string lower = url.ToLowerInvariant();
            if (lower.StartsWith("http://") || lower.StartsWith("https://"))
            {
                if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) { failure = "Malformed URL: " + url; return; }
                var target = Route(uri, out failure);
                if (target == null) return;
                cts = new CancellationTokenSource();
                task = Task.Run(() => Fetch(target, postData, headers, cts.Token));
                return;
            }
            string path = lower.StartsWith("file://") ? url.Substring(7) : url;
            if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            if (!File.Exists(path) && File.Exists(Uri.UnescapeDataString(path))) path = Uri.UnescapeDataString(path);
            try { result = File.ReadAllBytes(path); }
            catch (Exception) { failure = "Couldn't open file " + path; }
        }

        /// <summary>
        /// Version and crc are ignored and nothing is cached; Unity keeps the download in its cache
        /// under the version and checks the crc.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0) => new WWW(url);

        // Stand-in only: "host=127.0.0.1:PORT,host2=127.0.0.1:PORT2" replaces UNITY_HOSTS; null goes back to the environment.
        public static void SetHostMap(string map)
        {
            hostMapOverride = map;
            hostMapSet = map != null;
        }

        public AudioClip GetAudioClip(bool threeD = false, bool stream = false)
        {
            if (!isDone) return AudioClip.Blank(ClipName());
            // Only a RIFF/WAVE header is read; Unity also decodes other formats, such as Ogg
            // Vorbis.
            return clip ??= AudioClip.FromWav(ClipName(), bytes);
        }

        public void Dispose()
        {
            if (cts != null && !task.IsCompleted) cts.Cancel();
        }

        private string ClipName() => Path.GetFileNameWithoutExtension((url ?? string.Empty).Split('?')[0]);

        private static Dictionary<string, string> HostMap()
        {
            string s = hostMapSet ? hostMapOverride : Environment.GetEnvironmentVariable("UNITY_HOSTS");
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string entry in (s ?? string.Empty).Split(',', ';'))
            {
                int eq = entry.IndexOf('=');
                if (eq > 0) map[entry.Substring(0, eq).Trim()] = entry.Substring(eq + 1).Trim();
            }
            return map;
        }

        private static bool IsLocal(string host)
        {
            return string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || (IPAddress.TryParse(host.Trim('[', ']'), out var ip) && IPAddress.IsLoopback(ip));
        }

        // The URL to request, after the host map; null (with the error) when the host is neither mapped nor this machine.
        private static Uri Route(Uri uri, out string fail)
        {
            fail = null;
            var map = HostMap();
            if (map.TryGetValue(uri.Host + ":" + uri.Port, out var to) || map.TryGetValue(uri.Host, out to))
            {
                var b = new UriBuilder(uri) { Scheme = "http" };
                int colon = to.LastIndexOf(':');
                if (colon > 0 && int.TryParse(to.Substring(colon + 1), NumberStyles.None, CultureInfo.InvariantCulture, out int port))
                {
                    b.Host = to.Substring(0, colon);
                    b.Port = port;
                }
                else
                {
                    b.Host = to;
                    b.Port = uri.IsDefaultPort ? 80 : uri.Port;
                }
                // A mapped target must itself be loopback; otherwise the request fails like an
                // unmapped host.
                if (IsLocal(b.Host)) return b.Uri;
            }
            else if (IsLocal(uri.Host)) return uri;
            fail = "Could not resolve host: " + uri.Host;
            return null;
        }

        private async Task Fetch(Uri target, byte[] postData, Dictionary<string, string> headers, CancellationToken ct)
        {
            try
            {
                for (int hop = 0; ; hop++)
                {
                    using var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
                    if (postData != null) req.Content = new ByteArrayContent(postData);
                    if (headers != null)
                    {
                        foreach (var h in headers)
                        {
                            if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                            {
                                if (req.Content != null) req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                            }
                            else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    using var resp = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, ct);
                    int code = (int)resp.StatusCode;
                    // Each redirect target goes through Route again, so a redirect that leaves
                    // this machine fails; after 10 hops, the 3xx response body is returned as the
                    // result.
                    if (code >= 300 && code < 400 && resp.Headers.Location != null && hop < 10)
                    {
                        target = Route(new Uri(target, resp.Headers.Location), out failure);
                        if (target == null) return;
                        if (code != 307 && code != 308) { postData = null; headers = null; }
                        continue;
                    }
                    long? len = resp.Content.Headers.ContentLength;
                    using var stream = await resp.Content.ReadAsStreamAsync(ct);
                    var ms = new MemoryStream();
                    var buf = new byte[81920];
                    int n;
                    while ((n = await stream.ReadAsync(buf, 0, buf.Length, ct)) > 0)
                    {
                        ms.Write(buf, 0, n);
                        if (len > 0) loaded = Math.Min(1f, ms.Length / (float)len.Value);
                    }
                    result = ms.ToArray();
                    if (code < 200 || code > 299) failure = code + " " + (resp.ReasonPhrase ?? resp.StatusCode.ToString());
                    return;
                }
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested) { failure = "Request aborted"; }
            catch (OperationCanceledException) { failure = "Request timeout"; }
            catch (Exception e) { failure = e.Message; }
        }
    }

    public sealed class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));

        public Dictionary<string, string> headers =>
            new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&",
            fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
    }
}
