using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Objects;
using UnityEngine;
using UnityEngine.Networking;

namespace Managers
{
    /// <summary>
    /// The game's achievements as the customization panel's achievements tab shows them: the catalogue and the player's
    /// records, loaded from the backend (its achievements endpoints), and a met achievement's rewards redeemed there.
    /// </summary>
    public partial class AchievementsManager
    {
        /// <summary>The catalogue's achievements (empty until loaded).</summary>
        public readonly List<Achievement> achievements = new List<Achievement>();

        public bool Loaded { get; private set; }

        /// <summary>The catalogue (EndpointsPath.ALL_ACHIEVEMENTS) and the player's records (USER_ACHIEVEMENTS), by achievement name.</summary>
        public IEnumerator C_Load()
        {
            Task<RequestResponse<AchievementsBackendResponse>> catalogue = ManagerRestAdapter.ProcessRequest<AchievementsBackendResponse>(new RequestData
            {
                endpoint = EndpointsPath.ALL_ACHIEVEMENTS, method = UnityWebRequest.kHttpVerbGET, requiresAuth = true
            });
            Task<RequestResponse<UserAchievementsResponse>> records = ManagerRestAdapter.ProcessRequest<UserAchievementsResponse>(new RequestData
            {
                endpoint = EndpointsPath.USER_ACHIEVEMENTS, method = UnityWebRequest.kHttpVerbPOST, requiresAuth = true, body = new { }
            });
            yield return new WaitUntil(() => catalogue.IsCompleted && records.IsCompleted);
            if (catalogue.Result.isFaulted || records.Result.isFaulted)
                yield break;
            achievements.Clear();
            achievements.AddRange(catalogue.Result.Data.backendAchievements ?? Enumerable.Empty<Achievement>());
            userAchievements.Clear();
            foreach (Achievement achievement in achievements)
                if (records.Result.Data.backendAchievements?.TryGetValue(achievement.id.ToString(), out UserAchievement record) == true)
                    userAchievements[achievement.name] = record;
            Loaded = true;
        }

        /// <summary>Whether the player's record meets the achievement's threshold.</summary>
        public bool IsMet(Achievement achievement) => GetAchievement(achievement.name) is UserAchievement record && record.value >= achievement.threshold;

        /// <summary>
        /// The met achievement's rewards redeemed on the backend: its deposits go into the wallet (the balance shown follows),
        /// and the record is redeemed; false when the backend refuses (not met, or redeemed already).
        /// </summary>
        public async Task<bool> Redeem(Achievement achievement)
        {
            RequestResponse<JToken> answer = await ManagerRestAdapter.ProcessRequest<JToken>(new RequestData
            {
                endpoint = "achievements/redeem", method = UnityWebRequest.kHttpVerbPOST, requiresAuth = true, body = new { achievement.id }
            });
            if (answer.isFaulted)
            {
                Debug.LogWarning($"[Achievements] {achievement.name} was not redeemed");
                return false;
            }
            GetAchievement(achievement.name).redeemed = true;
            if (MainManager.I.balanceManager != null)
                MainManager.I.balanceManager.UpdateBalance(answer.Data["wallet"].ToObject<Dictionary<string, UserWallet>>());
            Debug.Log($"[Achievements] {achievement.name} redeemed: " + string.Join(", ", answer.Data["deposits"].ToObject<AchievementDeposit[]>().Select(d => $"+{d.value} {d.currencyType}")));
            return true;
        }
    }
}
