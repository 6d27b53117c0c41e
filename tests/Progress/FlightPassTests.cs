/*
 * Drives the flight pass panel by screen clicks against the test backend: the account starts with
 * 0 PAX and no claimed tiers, the panel opens from its badge, and its first tab is clicked once
 * the tabs have been built. The first card's claim must show up in three places that the test
 * compares: the backend wallet, the backend's claimed list and the client's flight state. A direct
 * ClaimReward for the second tier is caught through Unity's log. All three places must then be as
 * they were.
 */
using System.Linq;
using Handlers.CommonHandlers.UIHandlers;
using Host;
using UnityEngine;
using Xunit;
using static Tests.HostRun;

namespace Tests.Progress
{
    /// <summary>The flight pass from screen 0: its tiers listed, a reached one claimed on the backend, one not reached refused.</summary>
    public class FlightPassTests
    {
        /// <summary>
        /// A 10 by 10 click area at the strip's y. Its x starts at the strip's left edge (centre x
        /// less half the width) and adds half of FlightPassTab.x; for a strip centred at 960 and
        /// 400 wide, with FlightPassTab.x at 100, that is 760 + 50 = 810.
        /// </summary>
        static Rect FirstTab => new Rect(StartSettings.FlightPassTabs.x - StartSettings.FlightPassTabs.width / 2 + StartSettings.FlightPassTab.x / 2, StartSettings.FlightPassTabs.y, 10, 10);

        static Rect ClaimButton(int card)
        {
            Rect place = StartSettings.FlightPassRewardCards[card];
            // Takes the card's top edge (y less half its height) and adds the button's y offset; a
            // card at y 500 and 300 high, with an offset of 250, gives 350 + 250 = 600.
            return new Rect(place.x, place.y - place.height / 2 + StartSettings.FlightPassClaimButton.y, 10, 10);
        }

        [Fact]
        public void TheBadgeOpensThePassItsTabListsTheTiersAndAReachedTierIsClaimedIntoTheWalletWhileOneNotReachedIsRefused()
        {
            try
            {
                GameBackend.Account account = ProgressStart.Account(0);
                // Earlier tests may have claimed tiers on this shared account; the later checks
                // that the claimed list is exactly "0" need it empty here.
                GameBackend.FlightProgressOf(account).Claimed.Clear();
                HostRun.StartToTheMenuScene();
                // Another account signs in after the player (as another machine's does): the player's claim is still its own.
                new Social.OtherAccount("flight-pass-friend");
                BattlePassPanelHandler panel = GlobalPanelsHandler.Instance.battlePassPanel;
                Click(StartSettings.FlightPassBadge);
                Assert.True(panel.gameObject.activeInHierarchy);
                // The pass's tabs come once its flights are read (the current pass's first).
                Assert.True(RunUntil(() => ((Transform)Fields.Get(panel, "tabContainer")).childCount > 0, 10));
                Click(FirstTab);
                var cards = (BattlePassRewardHandler[])Fields.Get(panel, "passRewards");
                // Only active cards count, so the pass is expected to show exactly three tiers,
                // keyed "0" to "2".
                Assert.Equal(new[] { "0", "1", "2" }, cards.Where(card => card.gameObject.activeSelf).Select(card => card.CachedReward.Value.Key));
                var claims = cards.Select(card => (UnityEngine.UI.Button)Fields.Get(card, "claimButton")).ToArray();
                Assert.Equal(new[] { true, false, false }, claims.Take(3).Select(claim => claim.interactable));

                Click(ClaimButton(0));
                // The wallet started at 0, so it must equal tier 0's reward value exactly.
                Assert.True(RunUntil(() => account.Wallets["PAX"] == GameBackend.FlightRewards["0"].Value, 60));
                Assert.Equal(new[] { "0" }, GameBackend.FlightProgressOf(account).Claimed);
                var flight = CommunicationClient.instance.Player.PlayerObject.PlayerFlight;
                Assert.Contains("0", flight.FlightPassConfigGlobal.CurrentFlight.claimedRewardKeys);
                // Single: the auto-claims must hold exactly one PAX deposit, and it carries tier
                // 0's value.
                Assert.Equal(GameBackend.FlightRewards["0"].Value, flight.FlightPassCurrentAutoClaims.deposits.Single(d => d.currencyType == "PAX").value);

                // The tier the miles don't reach: its claim button waits, and asked anyway the backend refuses it.
                Click(ClaimButton(1));
                string refusal = null;
                // Only a log line that starts with the client's claim error text sets refusal;
                // other log output is ignored.
                Application.LogCallback onLog = (text, stack, type) => { if (text.StartsWith("C_ClaimReward() Error")) refusal = text; };
                Application.logMessageReceived += onLog;
                panel.ClaimReward("1");
                Assert.True(RunUntil(() => refusal != null, 10));
                Application.logMessageReceived -= onLog;
                // The refusal is checked in the wallet, in the client's claimed keys and in the
                // backend's claimed list.
                Assert.Equal(GameBackend.FlightRewards["0"].Value, account.Wallets["PAX"]);
                Assert.DoesNotContain("1", flight.FlightPassConfigGlobal.CurrentFlight.claimedRewardKeys);
                Assert.Equal(new[] { "0" }, GameBackend.FlightProgressOf(account).Claimed);
            }
            finally { HostRun.LeaveTheRoom(); }
        }
    }
}
