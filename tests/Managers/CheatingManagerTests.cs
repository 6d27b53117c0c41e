using Managers.GameManagers;
using Managers.InfoManagers;
using UnityEngine;
using Xunit;

namespace Tests.Managers
{
    public class CheatingManagerTests
    {
        /// <summary>Runs the player loop until the condition holds (the backend's answers come on other threads), 5 s at most.</summary>
        static void RunUntil(System.Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 5000) EngineLoop.RunFrame();
        }

        [Fact]
        public void ACheatKeepsThePlayersStarsAsTheyWereAndRefreshesTheLeaderboard()
        {
            using var backend = new LocalBackend();
            var users = new GameObject("users").AddComponent<UserInfoManager>();
            var cheating = new GameObject("cheating").AddComponent<CheatingManager>();
            int before = PlayerData.PreviousWhiteStar;
            try
            {
                cheating.OnCheat("speed");
                Assert.Equal("/user/info", backend.Answer("{\"isSuccess\":true,\"body\":{\"User\":{\"WhiteStars\":7}}}").path);
                RunUntil(() => PlayerData.PreviousWhiteStar == 7);
                Assert.Equal(7, PlayerData.PreviousWhiteStar);
                Assert.Equal("/leaderboard", backend.Answer("{\"isSuccess\":true,\"body\":[{\"UserID\":\"u1\",\"WhiteStars\":7,\"Rank\":1}]}").path);
                RunUntil(() => LBInfoManager.Instance.Entries.Length > 0);
                Assert.Equal("u1", LBInfoManager.Instance.Entries[0].UserID);
            }
            finally
            {
                PlayerData.PreviousWhiteStar = before;
                Object.DestroyImmediate(users.gameObject);
                Object.DestroyImmediate(cheating.gameObject);
            }
        }
    }
}
