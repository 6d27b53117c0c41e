using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace AWS.AppSync.Client
{
    /// <summary>
    /// The addresses of one AppSync API: the real-time socket, the query endpoint and the API's host.
    /// </summary>
    public class AppSyncURL
    {
        public string WebSocketURL;
        public string QueryURL;
        public string Host;
    }

    public static class AppSyncUtils
    {
        /// <summary>
        /// Takes either address of an API (the real-time one or the query one) and gives both, with the
        /// query endpoint's host, which the authorization names.
        /// </summary>
        public static AppSyncURL ExtractAppSyncURL(string url)
        {
            var uri = new Uri(url);
            var host = uri.Host.Replace("appsync-realtime-api", "appsync-api");
            var secure = uri.Scheme == "wss" || uri.Scheme == "https";
            var port = uri.IsDefaultPort ? "" : ":" + uri.Port;
            return new AppSyncURL
            {
                Host = host,
                WebSocketURL = (secure ? "wss://" : "ws://") + uri.Host.Replace("appsync-api", "appsync-realtime-api") + port + uri.PathAndQuery,
                QueryURL = (secure ? "https://" : "http://") + host + port + uri.AbsolutePath
            };
        }
    }

    /// <summary>
    /// The real-time endpoint reached under the API's host name.
    /// </summary>
    public class SniEndpoint
    {
        public string Url { get; }
        public string Host { get; }

        public SniEndpoint(string url, string host)
        {
            Url = url;
            Host = host;
        }
    }

    public static class QueryAppSync
    {
        public static readonly QueryAppSyncAPI Query = new QueryAppSyncAPI();
    }

    /// <summary>
    /// Sends GraphQL queries to an API's query endpoint over HTTP.
    /// </summary>
    public class QueryAppSyncAPI
    {
        static readonly HttpClient http = new HttpClient();

        public Dictionary<string, string> GetHeaders(string host, string apiKey, string token)
        {
            var headers = new Dictionary<string, string> { ["host"] = host };
            if (apiKey != null)
                headers["x-api-key"] = apiKey;
            if (token != null)
                headers["Authorization"] = token;
            return headers;
        }

        public Task<HttpResponseMessage> post(Dictionary<string, string> headers, string url, string body)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
            foreach (var header in headers)
                if (header.Key != "host")
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            return http.SendAsync(request);
        }
    }
}
