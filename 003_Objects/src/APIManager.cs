/*
 * Queues named event records with their parameters, and sends POST requests whose body is the args
 * array serialized as a JSON array. PostRequest is async void, so a caller gets no task to await:
 * the outcome arrives only through onSuccess or onError. Every exception goes to onError, an HTTP
 * error status included. serverUrl and authToken are read when a request starts, so set them
 * before calling.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// The game's web API: match events wait in a queue, and requests post their arguments as JSON to
/// the configured server (none is set by default, so every request reports an error).
/// </summary>
public partial class APIManager : Singleton<APIManager>
{
    private static readonly HttpClient http = new HttpClient();

    public string serverUrl;
    public string authToken;
    public readonly Queue<KeyValuePair<string, Dictionary<string, object>>> eventQueue = new Queue<KeyValuePair<string, Dictionary<string, object>>>();

    /// <summary>
    /// fillParameters fills a fresh dictionary before it is queued; a null callback queues the
    /// event with no parameters.
    /// </summary>
    public void EventQueuePost(string eventName, Action<Dictionary<string, object>> fillParameters)
    {
        var parameters = new Dictionary<string, object>();
        fillParameters?.Invoke(parameters);
        eventQueue.Enqueue(new KeyValuePair<string, Dictionary<string, object>>(eventName, parameters));
    }

    public async void PostRequest(string endpoint, object[] args, EWebResult resultType, bool authorized,
        Action<EWebResult, string, object[]> onSuccess, Action<Exception> onError)
    {
        try
        {
            if (string.IsNullOrEmpty(serverUrl)) throw new InvalidOperationException("No API server is set");
            // TrimEnd leaves one slash at the join: "base/" or "base" with endpoint "login" both
            // give "base/login".
            using var request = new HttpRequestMessage(HttpMethod.Post, serverUrl.TrimEnd('/') + "/" + endpoint)
            {
                Content = new StringContent(JsonConvert.SerializeObject(args), Encoding.UTF8, "application/json")
            };
            if (authorized) request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + authToken);
            using var response = await http.SendAsync(request);
            // Throws on a non-success status, so onSuccess only sees successful responses.
            response.EnsureSuccessStatusCode();
            // resultType and args come back unchanged with the body, so one handler can tell which
            // request answered.
            onSuccess?.Invoke(resultType, await response.Content.ReadAsStringAsync(), args);
        }
        catch (Exception e)
        {
            onError?.Invoke(e);
        }
    }
}
