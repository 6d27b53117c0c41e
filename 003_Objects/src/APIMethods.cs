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
        return response;
    }
}
