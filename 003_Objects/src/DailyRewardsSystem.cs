using System.Threading.Tasks;
using Managers;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>Claims a daily reward with its code (from a link) from the backend.</summary>
public class DailyRewardsSystem : Singleton<DailyRewardsSystem>
{
    public string LastClaimed { get; private set; }

    public async void ClaimReward(string code)
    {
        RestResponse<JToken> answer = await GarraDorRestClient.Send<JToken>("daily-rewards/claim", new { code });
        if (answer.Success) LastClaimed = code;
        else Debug.LogWarning($"[DailyRewards] {code} not claimed: {answer.Text}");
        DailyRewards.IsPressed = false;
    }
}
