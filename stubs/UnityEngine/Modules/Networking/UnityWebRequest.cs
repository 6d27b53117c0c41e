// Stand-in for the Unity engine: UnityWebRequest does real HTTP (and file://, or a relative path: the working directory's
// file, else the program folder's) through HttpClient; SendWebRequest gives an AsyncOperation that completes on the
// player loop once the response is in.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, OGGVORBIS = 14, WAV = 20, MPEG = 13 }

    // The legacy loader: fetches on a background thread, so isDone turns true without the player loop.
    public class WWW : IDisposable
    {
        readonly Task<byte[]> load;

        public WWW(string url)
        {
            this.url = url;
            load = Task.Run(() => Networking.UnityWebRequest.Fetch(url));
        }

        public string url { get; }

        public bool isDone => load.IsCompleted;

        public string error => load.IsFaulted ? load.Exception.GetBaseException().Message : null;

        public byte[] bytes => load.IsCompletedSuccessfully ? load.Result : Array.Empty<byte>();

        // No audio decoder here: the clip carries the file's name and no samples.
        public AudioClip GetAudioClip(bool threeD) { return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }

        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient();
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        /// <summary>A GET request of the url whose answer is kept in a buffer.</summary>
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public string url { get; set; }

        public string method { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; set; }

        // Seconds; 0 waits as long as it takes.
        public int timeout { get; set; }

        public Result result { get; private set; }

        public string error { get; private set; }

        public bool isDone => result != Result.InProgress;

        internal static byte[] Fetch(string url)
        {
            var uri = new Uri(url, UriKind.RelativeOrAbsolute);
            if (!uri.IsAbsoluteUri || uri.IsFile) return File.ReadAllBytes(LocalFile(uri, url));
            return client.GetByteArrayAsync(uri).GetAwaiter().GetResult();
        }

        // A relative path is a file of the working directory, else of the program's folder (where a player's files ship).
        static string LocalFile(Uri uri, string url) =>
            uri.IsAbsoluteUri ? uri.LocalPath : File.Exists(url) ? url : Path.Combine(AppContext.BaseDirectory, url);

        async Task<(Result, string, long, byte[])> Perform()
        {
            try
            {
                var uri = new Uri(url, UriKind.RelativeOrAbsolute);
                if (!uri.IsAbsoluteUri || uri.IsFile) return (Result.Success, null, 200, File.ReadAllBytes(LocalFile(uri, url)));
                using var message = new HttpRequestMessage(new HttpMethod(method), uri);
                if (uploadHandler != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data ?? Array.Empty<byte>());
                    // With no contentType set, the body goes out with no Content-Type header,
                    // while Unity's upload handlers default to application/octet-stream.
                    if (uploadHandler.contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                }
                using var cancel = new System.Threading.CancellationTokenSource();
                if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                using var response = await client.SendAsync(message, cancel.Token).ConfigureAwait(false);
                byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                long code = (long)response.StatusCode;
                return response.IsSuccessStatusCode ? (Result.Success, null, code, body) : (Result.ProtocolError, "HTTP/1.1 " + code + " " + response.ReasonPhrase, code, body);
            }
            catch (OperationCanceledException)
            {
                return (Result.ConnectionError, "Request timeout", 0, null);
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException || e is UriFormatException || e is UnauthorizedAccessException)
            {
                return (Result.ConnectionError, e.Message, 0, null);
            }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            Task<(Result, string, long, byte[])> work = Perform();
            Action poll = null;
            poll = () =>
            {
                if (!work.IsCompleted) return;
                EngineLoop.FrameStarted -= poll;
                (result, error, _, byte[] body) = work.Result;
                if (body != null) downloadHandler?.Receive(body);
                operation.TryComplete();
            };
            EngineLoop.FrameStarted += poll;
            return operation;
        }

        /// <summary>
        /// Disposing does nothing here: a request already sent still finishes and fills its
        /// download handler, unlike Unity, where Dispose aborts it.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; private set; }

        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        public bool isDone => data != null;

        internal virtual void Receive(byte[] body) { data = body; }

        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }

        internal override void Receive(byte[] body)
        {
            base.Receive(body);
            var t = new Texture2D(2, 2);
            texture = t.LoadImage(body) ? t : null;
        }

        public static Texture2D GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerTexture)?.texture; }
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string url;

        public DownloadHandlerAudioClip(string url, AudioType audioType) { this.url = url; }

        // No audio decoder here: the clip carries the file's name and no samples.
        public static AudioClip GetContent(UnityWebRequest www)
        {
            var handler = www.downloadHandler as DownloadHandlerAudioClip;
            return handler == null || !handler.isDone ? null : new AudioClip { name = Path.GetFileNameWithoutExtension(handler.url) };
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }

        public string contentType { get; set; }

        public void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
        }
    }
}
