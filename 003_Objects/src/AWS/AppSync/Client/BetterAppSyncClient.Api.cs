using System;
using System.Threading.Tasks;

namespace AWS.AppSync.Client
{
    /// <summary>
    /// The client as the game's AppSync API uses it: made with an API key, copied for a
    /// subscription of its own, and its publish, query and subscribe calls answered as the game's
    /// request results.
    /// </summary>
    public partial class BetterAppSyncClient
    {
        /// <summary>A client of the URL that signs in with the API key.</summary>
        public BetterAppSyncClient(string URL, string apiKey) : this(URL)
        {
            type = AuthType.APIKey;
            api_key = apiKey;
        }

        /// <summary>A new client of the same address and sign-in as the client (its own connection).</summary>
        public static BetterAppSyncClient Copy(BetterAppSyncClient source)
        {
            var copy = new BetterAppSyncClient(source.url) { queryUrl = source.queryUrl, host = source.host, type = source.type };
            copy.url = source.url;
            copy.api_key = source.api_key;
            copy.authorizationToken = source.authorizationToken;
            return copy;
        }

        /// <summary>Sends the mutation; faulted unless the server answered it without errors.</summary>
        public Task<global::Objects.RequestResponse<T>> PublishAsync<T>(QueryOptions query) => QueryAsync<T>(query);

        /// <summary>Sends the query; the answer's data, faulted unless the server answered it without errors.</summary>
        public async Task<global::Objects.RequestResponse<T>> QueryAsync<T>(QueryOptions query)
        {
            if (string.IsNullOrEmpty(query.ApiKey))
                query.ApiKey = api_key;
            var answer = await SendQueryAsync<T>(query);
            bool ok = answer.httpResponse != null && answer.httpResponse.IsSuccessStatusCode && answer.data != null && answer.data.errors == null;
            return new global::Objects.RequestResponse<T>(ok, answer.data != null ? answer.data.data : default);
        }

        /// <summary>Subscribes with the handler; faulted when the subscription could not start.</summary>
        public async Task<global::Objects.RequestResponse<object>> SubscribeAsync<T>(QueryOptions query, Action<object> handler)
        {
            if (query.SubscriptionId == Guid.Empty)
                query.SubscriptionId = Guid.NewGuid();
            var state = await CreateSubscriptionAsync<T>(query, handler);
            bool ok = state != null && state.error == null && (state.httpResponse == null || state.httpResponse.IsSuccessStatusCode);
            return new global::Objects.RequestResponse<object>(ok, state?.error);
        }
    }
}
