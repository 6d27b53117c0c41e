using System.Threading.Tasks;
using Managers;
using Newtonsoft.Json.Linq;
using Objects;

/// <summary>
/// The account backend's calls made with the player's name and session token.
/// </summary>
public static class APIMethods
{
    /// <summary>Collects today's login bonus; a refused collect keeps the backend's error body.</summary>
    public static async Task<RequestResponse<LoginBonusResponseBody>> CollectDailyLoginBonus(string username, string token)
    {
        RestResponse<JToken> answer = await GarraDorRestClient.Send<JToken>("login-bonus/collect", new { username, token });
        var response = new RequestResponse<LoginBonusResponseBody>(answer.Status, answer.Success ? answer.Body.ToBody<LoginBonusResponseBody>() : null);
        if (!answer.Success && answer.Text != null && answer.Text.TrimStart().StartsWith("{"))
            response.ErrorObject = JToken.Parse(answer.Text).ToObject<RequestErrorObject>();
        UnityEngine.Debug.Log(response.Data != null
            ? $"[LoginBonus] Day {response.Data.rewardIndex + 1} collected: " + string.Join(", ", System.Array.ConvertAll(response.Data.deposits ?? new LoginBonusDeposit[0], d => $"{d.value} {d.currencyType}"))
            : $"[LoginBonus] Not collected ({response.ErrorObject?.status ?? answer.Status.ToString()}): next in {System.TimeSpan.FromSeconds(response.ErrorObject?.timeRemaining ?? 0):hh\\:mm\\:ss}");
        return response;
    }
}
