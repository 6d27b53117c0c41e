using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Assets.Scripts.Objects;
using Newtonsoft.Json;
using Objects;

/// <summary>
/// The game's backend services: the signed-in player's client and ids. Nobody is signed in until a
/// sign-in sets the client.
/// </summary>
public static class ServicesManager
{
    /// <summary>The signed-in player's client; null while nobody is signed in.</summary>
    public static ServicesClient client;

    /// <summary>The player's PlayFab id, as the sign-in gave it.</summary>
    public static string cachedPlayFabID = string.Empty;

    public static bool isAuthenticated => client != null && client.currentSession != null && client.currentSession.IsValid();
}

/// <summary>
/// A client of the game's backend: each call posts its operation and arguments as JSON to the
/// service's address (setting GGD_SERVICES_URL; none by default, so every call ends in ERROR) and
/// reads the answer's body.
/// </summary>
public class ServicesClient
{
    /// <summary>
    /// A signed-in session: its token and when it expires.
    /// </summary>
    public class Session
    {
        public string token;
        public DateTime expiresAt;

        public bool IsValid() => !string.IsNullOrEmpty(token) && DateTime.UtcNow < expiresAt;
    }

    private static readonly HttpClient http = new HttpClient();

    public string serverUrl;
    public Session currentSession;

    public ServicesClient(Session session, string serverUrl = null)
    {
        currentSession = session;
        this.serverUrl = serverUrl ?? System.Environment.GetEnvironmentVariable("GGD_SERVICES_URL");
    }

    private async Task<RequestResponse<T>> Call<T>(string operation, object args = null)
    {
        try
        {
            if (string.IsNullOrEmpty(serverUrl))
                throw new InvalidOperationException("No services address is set");
            using var request = new HttpRequestMessage(HttpMethod.Post, serverUrl.TrimEnd('/') + "/" + operation)
            {
                Content = new StringContent(JsonConvert.SerializeObject(args ?? new object()), Encoding.UTF8, "application/json")
            };
            if (currentSession != null)
                request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + currentSession.token);
            using var response = await http.SendAsync(request);
            string text = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                return new RequestResponse<T> { message = text, requestState = (int)response.StatusCode == 403 ? RequestState.PERMISSION : RequestState.FAILED };
            return new RequestResponse<T> { body = JsonConvert.DeserializeObject<T>(text), requestState = RequestState.SUCCESS };
        }
        catch (Exception e)
        {
            return new RequestResponse<T> { message = e.Message, requestState = RequestState.ERROR };
        }
    }

    public Task<RequestResponse<GGDDataQuery>> GetGGDData() => Call<GGDDataQuery>("getGGD");

    public Task<RequestResponse<GGDDataQuery>> GetGGDDataById(string id) => Call<GGDDataQuery>("getGGD", new { id });

    public Task<RequestResponse<UserUuidBody>> GetUserUuid() => Call<UserUuidBody>("getUserUuid");

    public Task<RequestResponse<BanStatusResponseBody>> GetBanStatus(string playFabId, string uid, string version, string programName, string platform, bool byoMod) =>
        Call<BanStatusResponseBody>("getBanStatus", new { playFabId, uid, version, programName, platform, byoMod });

    public Task<RequestResponse<AvailableOffersQuery>> FetchAvailableOffers(bool refresh) => Call<AvailableOffersQuery>("getAvailableOffers", new { refresh });

    public Task<RequestResponse<DustShopConfigQuery>> GetDustShopConfig() => Call<DustShopConfigQuery>("getDustShopConfig");

    public Task<RequestResponse<FlightPassesBody>> GetFlightPasses() => Call<FlightPassesBody>("getFlightPasses");

    public Task<RequestResponse<GetBlockedPlayersBody>> GetBlockedPlayers() => Call<GetBlockedPlayersBody>("getBlockedPlayers");

    public Task<RequestResponse<TutorialStatus>> GetTutorialStatus() => Call<TutorialStatus>("getTutorialStatus");

    public Task<RequestResponse<TutorialStatus>> SetTutorialStatus(TutorialStatus status) => Call<TutorialStatus>("setTutorialStatus", status);

    public Task<RequestResponse<Managers.UnlockablesManager.KillFeedThemeData>> GetMenuThemes() => Call<Managers.UnlockablesManager.KillFeedThemeData>("getMenuThemes");

    public Task<RequestResponse<List<FriendGiftUI.GiftData>>> GetUserGifts(string type) => Call<List<FriendGiftUI.GiftData>>("getUserGifts", new { type });

    public Task<RequestResponse<EmptyResponse>> ViewGift(string giftId) => Call<EmptyResponse>("viewGift", new { giftId });

    public Task<RequestResponse<Dictionary<string, string>>> GetUnlockableLoadout() => Call<Dictionary<string, string>>("getUnlockableLoadout");

    /// <summary>Refreshes the unlock token for the payload's friends (the answer holds the new token).</summary>
    public Task<RequestResponse<RefreshUnlocksPayload>> RefreshUnlockToken(RefreshUnlocksPayload payload) => Call<RefreshUnlocksPayload>("refreshUnlockToken", payload);

    /// <summary>The player's session.</summary>
    public Task<RequestResponse<string>> GetSession() => Call<string>("getSession");

    /// <summary>The player's friend state: friends, requests, join requests, invites, and when to poll again.</summary>
    public Task<RequestResponse<FriendsList>> GetFriendsList() => Call<FriendsList>("getFriendsList");

    /// <summary>A friend call (an invite or a join request) about the friend.</summary>
    public Task<RequestResponse<EmptyResponse>> FriendCall(string operation, string friendId) => Call<EmptyResponse>(operation, new { friendId });

    /// <summary>The player's own status (online, or in a game and its room), as friends are to see it.</summary>
    public Task<RequestResponse<EmptyResponse>> SetUserStatus(APIs.AppSync.DataPacketObject status) => Call<EmptyResponse>("setUserStatus", new { status = status?.Status });

    /// <summary>Files a bug report.</summary>
    public Task<RequestResponse<BugReportResponse>> GenerateLog(BugReport report) => Call<BugReportResponse>("generateLog", report);
}

/// <summary>The answer of getGGD: the game data.</summary>
[Serializable]
public class GGDDataQuery
{
    public GGDDataBody getGGD;
}

/// <summary>The answer of getUserUuid: the player's id.</summary>
[Serializable]
public class UserUuidBody
{
    public string uid;
}

/// <summary>The answer of getAvailableOffers.</summary>
[Serializable]
public class AvailableOffersQuery
{
    public AvailableOffersBody getAvailableOffers;
}

/// <summary>The offers on sale, and the offers and gifts bought but not opened yet.</summary>
[Serializable]
public class AvailableOffersBody
{
    public PlayerOffers[] availableOffers = new PlayerOffers[0];
    public List<PlayerOffers> unclaimedOffers = new List<PlayerOffers>();
    public List<GiftOffers> unclaimedGifts = new List<GiftOffers>();
}

/// <summary>The answer of getDustShopConfig.</summary>
[Serializable]
public class DustShopConfigQuery
{
    public DustShopConfig getDustShopConfig;
}

/// <summary>The answer of getFlightPasses: the player's flight passes.</summary>
[Serializable]
public class FlightPassesBody
{
    public FlightPassConfig flights;
}
