// Stand-in for BestHTTP: requests go out for real through System.Net.Http.HttpClient; the
// response (or the failure) comes back through the callback or the awaited task.
using System;
using System.Collections.Generic;
using System.Net.Http;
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

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public sealed class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public string DataAsText { get; internal set; }
        public bool IsSuccess => StatusCode >= 200 && StatusCode < 300;
    }

    public sealed class HTTPRequest
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public Uri Uri { get; }
        public HTTPMethods MethodType { get; set; }
        public byte[] RawData { get; set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public OnRequestFinishedDelegate Callback { get; set; }
        internal HTTPResponse Response { get; private set; }
        internal Exception Exception { get; private set; }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback = null) : this(uri, HTTPMethods.Get, callback) { }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback = null)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
        }

        public void SetHeader(string name, string value) => headers[name] = value;

        /// <summary>Sends the request; the callback runs on the sender's synchronization context where there is one.</summary>
        public HTTPRequest Send()
        {
            var context = SynchronizationContext.Current;
            SendAsync().ContinueWith(_ =>
            {
                if (Callback == null) return;
                if (context != null) context.Post(__ => Callback(this, Response), null);
                else Callback(this, Response);
            });
            return this;
        }

        internal async Task<HTTPResponse> SendAsync()
        {
            try
            {
                using var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
                if (RawData != null) message.Content = new ByteArrayContent(RawData);
                foreach (var header in headers)
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        (message.Content ??= new ByteArrayContent(Array.Empty<byte>())).Headers.TryAddWithoutValidation(header.Key, header.Value);
                using var cancel = new CancellationTokenSource(Timeout);
                using var answer = await Client.SendAsync(message, cancel.Token).ConfigureAwait(false);
                var data = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                Response = new HTTPResponse
                {
                    StatusCode = (int)answer.StatusCode,
                    DataAsText = System.Text.Encoding.UTF8.GetString(data)
                };
            }
            catch (Exception e)
            {
                Exception = e;
                Response = null;
            }
            return Response;
        }
    }

    public static class HTTPRequestAsyncExtensions
    {
        /// <summary>Completes with the response; a request that got none fails with the reason.</summary>
        public static async Task<HTTPResponse> GetHTTPResponseAsync(this HTTPRequest request)
        {
            var response = await request.SendAsync().ConfigureAwait(false);
            if (response == null) throw request.Exception;
            return response;
        }
    }
}
