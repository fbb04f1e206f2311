// Stand-in for Unity's engine: web requests (UnityEngine.Networking) with their handlers. http(s) goes
// through HttpClient and file:// URLs are read from disk, off the main thread; a request completes on the
// main thread in the frame loop, where a coroutine waiting on its operation then resumes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        static readonly List<UnityWebRequest> pending = new List<UnityWebRequest>();

        internal readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        UnityWebRequestAsyncOperation operation;
        CancellationTokenSource cancel;
        Task<Reply> work;

        sealed class Reply
        {
            public long code;
            public byte[] body;
            public string error;
        }

        public UnityWebRequest(string url) : this(url, "GET") { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        /// <summary>
        /// Unity's UnityWebRequest.Get also attaches a DownloadHandlerBuffer, but this stub
        /// attaches none, so downloadHandler stays null unless the caller sets one. Complete then
        /// keeps no body, and only downloadedBytes reports its size.
        /// </summary>
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        /// <summary>Seconds; 0 waits without limit.</summary>
        public int timeout { get; set; }
        public bool isNetworkError { get; internal set; }
        public bool isHttpError { get; internal set; }
        public string error { get; internal set; }
        public long responseCode { get; internal set; }
        public ulong downloadedBytes { get; internal set; }
        public bool isDone { get; internal set; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; a request cannot be sent twice");
            operation = new UnityWebRequestAsyncOperation();
            cancel = new CancellationTokenSource();
            if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            string u = url, m = method;
            byte[] upload = uploadHandler?.data;
            var hs = new Dictionary<string, string>(headers);
            var token = cancel.Token;
            work = Task.Run(() => Fetch(u, m, upload, hs, token));
            pending.Add(this);
            EngineLoop.onFrame -= Pump;
            EngineLoop.onFrame += Pump;
            return operation;
        }

        static async Task<Reply> Fetch(string url, string method, byte[] upload, Dictionary<string, string> headers, CancellationToken token)
        {
            try
            {
                if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    return new Reply { body = await File.ReadAllBytesAsync(Uri.UnescapeDataString(url.Substring(7)), token) };
                using var message = new HttpRequestMessage(new HttpMethod(method), url);
                if (upload != null) message.Content = new ByteArrayContent(upload);
                foreach (var h in headers)
                    if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value)) message.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var response = await client.SendAsync(message, token);
                var reply = new Reply { code = (long)response.StatusCode, body = await response.Content.ReadAsByteArrayAsync(token) };
                if (reply.code >= 400) reply.error = $"HTTP/1.1 {reply.code} {response.ReasonPhrase}";
                return reply;
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                return new Reply { error = "Request timeout" };
            }
            catch (Exception e)
            {
                return new Reply { error = e.Message };
            }
        }

        /// <summary>Each frame: the requests whose work has ended complete here, on the main thread.</summary>
        static void Pump(float deltaTime)
        {
            for (int i = 0; i < pending.Count; i++)
            {
                var r = pending[i];
                if (!r.work.IsCompleted) continue;
                pending.RemoveAt(i--);
                r.Complete(r.work.Result);
            }
            if (pending.Count == 0) EngineLoop.onFrame -= Pump;
        }

        /// <summary>No reply is a network error; a status of 400 or more an HTTP error. Bytes that the
        /// handler cannot make into its asset are reported as a network error too.</summary>
        void Complete(Reply reply)
        {
            responseCode = reply.code;
            downloadedBytes = (ulong)(reply.body?.Length ?? 0);
            isHttpError = reply.code >= 400;
            isNetworkError = reply.body == null;
            error = reply.error;
            if (reply.body != null && downloadHandler != null)
            {
                downloadHandler.data = reply.body;
                string failed = isHttpError ? null : downloadHandler.Decode(url);
                if (failed != null) { isNetworkError = true; error = failed; }
            }
            isDone = true;
            operation.done = true;
        }

        /// <summary>A request still running is aborted.</summary>
        public void Dispose()
        {
            // Only a fetch still running is cancelled here. Unity's Dispose also disposes the
            // attached download and upload handlers by default.
            if (!isDone) cancel?.Cancel();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
        /// <summary>Makes the downloaded bytes into the handler's asset; an error text when it cannot.</summary>
        internal virtual string Decode(string url) => null;

        internal static string NameFromUrl(string url) => Path.GetFileNameWithoutExtension((url ?? "").Split('?')[0]);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>The image (PNG, JPG, ...) is decoded with StbImageSharp into a texture of its size;
    /// rows go bottom up, as Unity's textures hold them.</summary>
    public class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture() { }
        /// <summary>
        /// The readable argument is ignored and the texture's pixels can always be read. In Unity,
        /// false makes the texture unreadable from script.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }
        public Texture2D texture { get; internal set; }

        internal override string Decode(string url)
        {
            ImageResult image;
            try { image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return "Failed to decode texture: the data is not an image"; }
            int w = image.Width, h = image.Height;
            var pixels = new Color32[w * h];
            byte[] d = image.Data;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int s = ((h - 1 - y) * w + x) * 4;
                    pixels[y * w + x] = new Color32(d[s], d[s + 1], d[s + 2], d[s + 3]);
                }
            var tex = new Texture2D(w, h);
            tex.SetPixels32(pixels);
            tex.Apply();
            texture = tex;
            return null;
        }
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly AudioType audioType;
        public DownloadHandlerAudioClip(string url, AudioType audioType) { this.audioType = audioType; }
        public AudioClip audioClip { get; internal set; }

        internal override string Decode(string url)
        {
            audioClip = AudioClip.FromBytes(NameFromUrl(url), data, audioType);
            return audioClip == null ? "Failed to decode audio clip: the data is not " + audioType + " audio" : null;
        }
    }

    /// <summary>The downloaded bundle (a zip file) is kept in a temporary file and opened from there; a
    /// crc other than 0 must equal the CRC-32 of its bytes.</summary>
    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly uint crc;
        public DownloadHandlerAssetBundle(string url, uint crc) { this.crc = crc; }
        public AssetBundle assetBundle { get; internal set; }

        internal override string Decode(string url)
        {
            if (crc != 0 && System.IO.Hashing.Crc32.HashToUInt32(data) != crc) return "CRC Mismatch. Provided " + crc;
            string path = Path.Combine(Path.GetTempPath(), "bundle-" + Guid.NewGuid().ToString("N"));
            File.WriteAllBytes(path, data);
            assetBundle = AssetBundle.LoadFromFile(path);
            if (assetBundle == null) return "Failed to decode asset bundle";
            assetBundle.name = Path.GetFileName((url ?? "").Split('?')[0]).ToLowerInvariant();
            return null;
        }
    }

    public class UploadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
