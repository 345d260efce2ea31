// Part of the plain stand-in of the Unity engine: UnityEngine.Networking. UnityWebRequest does
// real HTTP through one shared HttpClient, in the background: SendWebRequest returns at once and
// the request is done (isDone) when the response has been read or has failed, so a coroutine
// polls it frame by frame without blocking the frame loop. The scheme://host:port of every http(s)
// URL is replaced by the setting GAME_SERVER_URL (environment variable; default
// http://127.0.0.1:8765), keeping path and query, so no run calls the outside network. A URL
// that is a local path (or file://) is read from disk. A bundle asked for with a version
// (UnityWebRequestAssetBundle.GetAssetBundle) is kept in the bundle cache once downloaded (see
// Caching) and is read from there, without the network, by the next request for that name and version.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        internal enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        private const string DefaultServerUrl = "http://127.0.0.1:8765";
        private static readonly HttpClient Client =
            new HttpClient(new HttpClientHandler {UseProxy = false}) {Timeout = Timeout.InfiniteTimeSpan};

        private volatile bool done;
        private volatile float progress;

        public string url { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        internal string cacheFile;
        internal int cacheGeneration;
        public string error { get; private set; }
        internal Result result { get; private set; }
        public bool isDone => done;
        public float downloadProgress => done ? 1f : progress;
        public bool isNetworkError => result == Result.ConnectionError;

        internal UnityWebRequest(string url, DownloadHandler downloadHandler)
        {
            this.url = url;
            this.downloadHandler = downloadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, new DownloadHandler());
        }

        /// <summary>The address the request really goes to: the game's server URLs point at
        /// GAME_SERVER_URL; null for a local file.</summary>
        internal static Uri ServerUri(string requestUrl)
        {
            if (!Uri.TryCreate(requestUrl, UriKind.Absolute, out var uri) || uri.IsFile)
            {
                return null;
            }

            var server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            var serverUri = new Uri(string.IsNullOrEmpty(server) ? DefaultServerUrl : server);
            return new Uri(serverUri.GetLeftPart(UriPartial.Authority) + uri.PathAndQuery);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Task.Run(Send);
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task Send()
        {
            result = Result.InProgress;
            using (var cancel = new CancellationTokenSource())
            {
                if (timeout > 0)
                {
                    cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                }

                try
                {
                    var serverUri = ServerUri(url);
                    var data = cacheFile != null && File.Exists(cacheFile)
                        ? await File.ReadAllBytesAsync(cacheFile, cancel.Token)
                        : serverUri == null
                        ? await File.ReadAllBytesAsync(url.StartsWith("file:") ? new Uri(url).LocalPath : url, cancel.Token)
                        : await Download(serverUri, cancel.Token);
                    if (cacheFile != null && result == Result.InProgress)
                    {
                        Caching.Keep(cacheFile, data, cacheGeneration);
                    }

                    downloadHandler?.Receive(data);
                    if (result == Result.InProgress)
                    {
                        result = Result.Success;
                    }
                }
                catch (OperationCanceledException)
                {
                    Fail(Result.ConnectionError, "Request timeout");
                }
                catch (Exception)
                {
                    Fail(Result.ConnectionError, "Cannot connect to destination host");
                }
            }

            done = true;
        }

        private async Task<byte[]> Download(Uri serverUri, CancellationToken cancel)
        {
            using (var response = await Client.GetAsync(serverUri, HttpCompletionOption.ResponseHeadersRead, cancel))
            {
                if (!response.IsSuccessStatusCode)
                {
                    Fail(Result.ProtocolError, "HTTP/1.1 " + (int) response.StatusCode + " " + response.ReasonPhrase);
                }

                var length = response.Content.Headers.ContentLength ?? 0;
                var stream = await response.Content.ReadAsStreamAsync(cancel);
                var buffer = new MemoryStream();
                var chunk = new byte[81920];
                int read;
                while ((read = await stream.ReadAsync(chunk, 0, chunk.Length, cancel)) > 0)
                {
                    buffer.Write(chunk, 0, read);
                    if (length > 0)
                    {
                        progress = (float) buffer.Length / length;
                    }
                }

                return buffer.ToArray();
            }
        }

        private void Fail(Result failure, string message)
        {
            result = failure;
            error = message;
        }

        /// <summary>As in Unity, the request lets go of its download handler and what it holds.</summary>
        public void Dispose()
        {
            downloadHandler = null;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }

        internal UnityWebRequestAsyncOperation(UnityWebRequest webRequest)
        {
            this.webRequest = webRequest;
        }

        public override bool isDone => webRequest.isDone;
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; }

        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        internal void Receive(byte[] received)
        {
            data = received;
        }
    }

    /// <summary>GetContent parses the downloaded file as an AssetBundle (the stand-in's plain
    /// format, see AssetBundle.cs), once.</summary>
    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        private AssetBundle assetBundle;

        public static AssetBundle GetContent(UnityWebRequest www)
        {
            var handler = www.downloadHandler as DownloadHandlerAssetBundle;
            if (www.error != null || handler == null)
            {
                return null;
            }

            return handler.assetBundle ?? (handler.assetBundle = AssetBundle.Parse(handler.data));
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        /// <summary>As in Unity, the bundle (named by the URL's last path segment) comes from the
        /// cache once that version of it was downloaded; crc is not checked.</summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc)
        {
            return new UnityWebRequest(uri, new DownloadHandlerAssetBundle())
            {
                cacheFile = Path.Combine(Caching.Folder, Path.GetFileName(uri) + "_" + version),
                cacheGeneration = Caching.Generation
            };
        }
    }
}
