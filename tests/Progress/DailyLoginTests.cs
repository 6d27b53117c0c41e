using System;
using Handlers.MenuSceneHandlers;
using Host;
using UnityEngine;
using Xunit;
using static Tests.HostRun;

namespace Tests.Progress
{
    /// <summary>Screen 0's daily login panel from the start: today's reward collected into the wallet once.</summary>
    public class DailyLoginTests
    {
        [Fact]
        public void TheMenusDailyPanelCollectsTodaysRewardIntoTheWalletOnceAndTheBackendRefusesASecondCollect()
        {
            try
            {
                GameBackend.Account account = ProgressStart.Account(10);
                HostRun.StartToTheMenuScene();
                DailyLoginManager daily = DailyLoginManager.Instance;
                Assert.True(daily.initialLoginRewardClaimButton.gameObject.activeSelf);
                Assert.True(daily.notificationObj.activeSelf);

                Click(StartSettings.DailyLoginClaimButton);
                Assert.True(RunUntil(() => account.Wallets["PAX"] == 10 + GameBackend.LoginBonusRewards[0], 120));
                Assert.True(RunUntil(() => !(bool)Fields.Get(daily, "currentlyCollecting"), 600));
                // The next is a day away: the claim button waits, a click on it does nothing.
                Assert.True(RunUntil(() => !daily.initialLoginRewardClaimButton.interactable, 120));
                Click(StartSettings.DailyLoginClaimButton);
                RunUntil(() => false, 30);
                Assert.Equal(10 + GameBackend.LoginBonusRewards[0], account.Wallets["PAX"]);

                // Opened again as a new start would (claimable by the panel's clock): the backend refuses the day's
                // second collect, and the panel counts down to the backend's next day.
                daily.UpdateRewardPanel(1, -1);
                daily.OpenPanels();
                EngineLoop.RunFrame();
                Click(StartSettings.DailyLoginClaimButton);
                Assert.True(RunUntil(() => !(bool)Fields.Get(daily, "currentlyCollecting"), 600));
                Assert.Equal(10 + GameBackend.LoginBonusRewards[0], account.Wallets["PAX"]);
                double left = ((DateTime)Fields.Get(daily, "timeUntilUnlock") - DateTime.Now).TotalSeconds;
                Assert.InRange(left, (DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds - 60, 86400);
            }
            finally { HostRun.LeaveTheRoom(); }
        }
    }
}
