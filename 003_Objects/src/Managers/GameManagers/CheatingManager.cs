/*
 * On a cheat report, fetches the user's info in a coroutine. When the request succeeds, it stores
 * the user's white-star count in PlayerData and refreshes the leaderboard data.
 */
using Managers.InfoManagers;
using UnityEngine;

namespace Managers.GameManagers
{
    public class CheatingManager : MonoBehaviour
    {
        private float currentReportingCooldown = 0f;

        public void OnCheat(string cheatType)
        {

            StartCoroutine(OnCheatCoroutine(cheatType));
        }

        private System.Collections.IEnumerator OnCheatCoroutine(string cheatType)
        {
            System.Threading.Tasks.Task<Objects.RequestResponse<Objects.User>> userRequest = FindObjectOfType<Managers.InfoManagers.UserInfoManager>().GetUserInfo();

            // WaitUntil checks the task once per frame, so the async request finishes without
            // blocking the frame.
            yield return new WaitUntil(() => userRequest.IsCompleted == true);

            if(userRequest.Result.Status == Objects.EApiResponse.SUCCESS)
            {
                PlayerData.PreviousWhiteStar = userRequest.Result.Object.WhiteStars;
                LBInfoManager.Instance.UpdateLBData();
            }
        }
    }
}
