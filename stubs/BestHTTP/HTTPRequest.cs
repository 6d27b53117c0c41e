// Stand-in for BestHTTP: requests go out for real through System.Net.Http.HttpClient; the
// response comes back through the awaited task, and a request that gets none fails with the reason.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post,
        Put
    }

    public sealed class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public string DataAsText { get; internal set; }
        public bool IsSuccess => StatusCode >= 200 && StatusCode < 300;
        public bool IsValid => IsSuccess;
    }

    public sealed class HTTPRequest
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        internal readonly Dictionary<string, string> Headers = new Dictionary<string, string>();

        public Uri Uri { get; }
        public HTTPMethods MethodType { get; set; }
        public byte[] RawData { get; set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);

        public HTTPRequest(Uri uri) => Uri = uri;

        public void SetHeader(string name, string value) => Headers[name] = value;

        internal async Task<HTTPResponse> SendAsync()
        {
            using var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
            if (RawData != null) message.Content = new ByteArrayContent(RawData);
            foreach (var header in Headers)
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    (message.Content ??= new ByteArrayContent(Array.Empty<byte>())).Headers.TryAddWithoutValidation(header.Key, header.Value);
            using var cancel = new CancellationTokenSource(Timeout);
            using var answer = await Client.SendAsync(message, cancel.Token).ConfigureAwait(false);
            var data = await answer.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
            return new HTTPResponse { StatusCode = (int)answer.StatusCode, DataAsText = Encoding.UTF8.GetString(data) };
        }
    }

    public static class HTTPRequestAsyncExtensions
    {
        public static Task<HTTPResponse> GetHTTPResponseAsync(this HTTPRequest request) => request.SendAsync();
    }
}
