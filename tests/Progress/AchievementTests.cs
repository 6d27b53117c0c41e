using Handlers.CommonHandlers.UIHandlers;
using Handlers.LobbyHandlers;
using Handlers.PrefabAttachedHandlers;
using Host;
using Managers;
using Objects;
using UnityEngine;
using Xunit;
using static Tests.HostRun;

namespace Tests.Progress
{
    /// <summary>The customization panel's achievements tab from screen 0: a met achievement's reward redeemed by a click on its tile.</summary>
    public class AchievementTests
    {
        static Rect Tile(int index) => StartSettings.AchievementTiles[index];

        [Fact]
        public void TheAchievementsTabShowsWhatTheGameReportedAndAClickOnAMetOneRedeemsItsRewardOnce()
        {
            try
            {
                // A machine new to the game: the start's sign-in is what the first achievement counts; no geese lost yet.
                ServicesBackend.NewMachine();
                GameBackend.Account account = ProgressStart.Account(10);
                HostRun.StartToTheMenuScene();
                Click(StartSettings.MenuButtons["Customize"]);
                Click(StartSettings.AchievementsTabToggle);
                var panel = GlobalPanelsHandler.Instance.CustomizationPanel;
                Assert.True(ServicesBackend.RunUntil(() => AchievementsManager.Instance.Loaded));
                EngineLoop.RunFrame();
                AchievementPrefabHandler[] tiles = panel.tabs[StartSettings.AchievementsTab].GetSubTab(PlayerCustomizationPanelHandler.ACHIEVEMENTS_SUB_TAB)
                    .GetContentContainer().GetComponentsInChildren<AchievementPrefabHandler>();
                Assert.Equal(new[] { "First Flight", "Goose Down" }, System.Array.ConvertAll(tiles, tile => tile.achievementInfo.name));
                Assert.Equal(new[] { true, false }, System.Array.ConvertAll(tiles, tile => tile.isCompleted));
                Assert.Equal(0f, tiles[1].progress.localScale.x, 3);

                Click(Tile(0));
                Assert.True(tiles[0].achievementToggle.isOn);
                Assert.True(ServicesBackend.RunUntil(() => account.Wallets["PAX"] == 110));
                Assert.True(ServicesBackend.RunUntil(() => !tiles[0].loadingAnim.activeSelf));
                Assert.True(tiles[0].completedAchievementInfo.redeemed);
                Assert.True(GameBackend.AchievementsOf(account)[1].Redeemed);
                Assert.Equal(110, MainManager.I.balanceManager.GetBalance("PAX", WalletType.BALANCE));

                // A click on one not met selects it and redeems nothing; the met one clicked again redeems nothing more.
                Click(Tile(1));
                Assert.True(tiles[1].achievementToggle.isOn);
                Assert.False(tiles[0].achievementToggle.isOn);
                Click(Tile(0));
                RunUntil(() => false, 10);
                Assert.Equal(110, account.Wallets["PAX"]);
                // Asked anyway, the backend refuses a second redeem.
                var again = AchievementsManager.Instance.Redeem(tiles[0].achievementInfo);
                Assert.True(ServicesBackend.RunUntil(() => again.IsCompleted));
                Assert.False(again.Result);
                Assert.Equal(110, account.Wallets["PAX"]);
            }
            finally { HostRun.LeaveTheRoom(); }
        }
    }
}
