using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Objects;

/// <summary>
/// The calls the shop makes on the game's web API: the player's ban status, the store catalog
/// and receipt checks, each answered by the configured server (none by default, so each answers
/// status 0), and the shop's analytics events queued with the match events.
/// </summary>
public partial class APIManager
{
    /// <summary>The failure message when the game's servers are down.</summary>
    public const string SERVER_TEMPORARY_DOWN = "SERVER_TEMPORARY_DOWN";

    /// <summary>The game's analytics: events go on the API's event queue.</summary>
    public ShopAnalytics Analytics { get; } = new ShopAnalytics();

    public Task<RequestResponse<BanStatusResponseBody>> GetUserBanStatus(string userId, ulong steamId) =>
        SendAsync<BanStatusResponseBody>("bans/status", new { userId, steamId });

    /// <summary>Sends the store catalog; the success or failure callback follows the server's answer.</summary>
    public async void PostIapCatalogSubmitRequest(IAPCatalogSubmitRequestBody body, Action onSuccess,
        Action<UnityEngine.Purchasing.InitializationFailureReason, string> onFailed)
    {
        RequestResponse<object> response = await SendAsync<object>("iap/catalog", body);
        if (response.status == 200) onSuccess?.Invoke();
        else onFailed?.Invoke(UnityEngine.Purchasing.InitializationFailureReason.PurchasingUnavailable, response.code);
    }

    public Task<RequestResponse<IAPPurchaseResponse>> ValidateSamsungReceipt(string receiptId, string productId, string email,
        string userId, string offerId, string steamId, string steamOS) =>
        SendAsync<IAPPurchaseResponse>("iap/validate/samsung", new { receiptId, productId, email, userId, offerId, steamId, steamOS });

    // Posts the body as JSON to the endpoint and reads the answer: its HTTP status, a code
    // ("OK", "ERR_HTTP_<status>", or "ERR_NO_SERVER" when no server is set) and its body.
    private async Task<RequestResponse<T>> SendAsync<T>(string endpoint, object body)
    {
        if (string.IsNullOrEmpty(serverUrl))
            return new RequestResponse<T>(0, default) { status = 0, code = "ERR_NO_SERVER" };
        try
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, serverUrl.TrimEnd('/') + "/" + endpoint)
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };
            if (!string.IsNullOrEmpty(authToken)) request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + authToken);
            using HttpResponseMessage response = await http.SendAsync(request);
            string text = await response.Content.ReadAsStringAsync();
            int status = (int)response.StatusCode;
            T data = response.IsSuccessStatusCode && !string.IsNullOrEmpty(text) ? JsonConvert.DeserializeObject<T>(text) : default;
            return new RequestResponse<T>(status, data) { status = status, code = response.IsSuccessStatusCode ? "OK" : "ERR_HTTP_" + status, dataAsText = text };
        }
        catch (Exception e)
        {
            return new RequestResponse<T>(0, default) { status = 0, code = "ERR_CONNECTION: " + e.Message, isFaulted = true };
        }
    }
}

/// <summary>The game's analytics events, queued on the API with the player they are about.</summary>
public class ShopAnalytics
{
    public void LogEvent(string eventName, Firebase.Analytics.Parameter[] parameters, string userId, ulong steamId, Action onLogged)
    {
        APIManager.Instance.EventQueuePost(eventName, fields =>
        {
            foreach (Firebase.Analytics.Parameter parameter in parameters)
                if (parameter != null) fields[parameter.Name] = parameter.Value;
            fields["userId"] = userId;
            fields["steamId"] = steamId;
        });
        onLogged?.Invoke();
    }
}
