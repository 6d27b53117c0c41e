/*
 * Checks a flight pass's claim rules against a pass the player holds and one the player does not.
 * The pass has rewards at 100, 200 (premium) and 300 miles, with 250 miles earned. HeldPass
 * registers the pass in fresh player data under its type id.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class FlightPassTests
    {
        private static FlightPass HeldPass(long endDate)
        {
            var pass = new FlightPass
            {
                typeId = "premium", downloadable = true, endDate = endDate, miles = 250, claimedRewardKeys = new[] { "free100" },
                rewards = new Dictionary<string, FlightPassReward>
                {
                    ["free100"] = new FlightPassReward { requiredMiles = 100 },
                    ["prem200"] = new FlightPassReward { requiredMiles = 200, isPremium = true },
                    ["free300"] = new FlightPassReward { requiredMiles = 300 },
                },
            };
            PlayerDataManager.playerData = new PlayerData();
            PlayerDataManager.playerData.flightPass[pass.typeId] = pass;
            return pass;
        }

        [Fact]
        public void HeldPremiumPassClaimsItsPremiumTierAndSavesClaims()
        {
            var pass = HeldPass(EstimatedServerTime.UTCNow() + 3600);
            Assert.True(pass.IsValid());
            // The premium reward at 200 miles is reached and not yet claimed, so something is left
            // to claim.
            Assert.True(pass.HasItemToClaim());
            Assert.Equal(1, pass.GetCurrentStep());
            Assert.Equal(2, pass.GetStepByMiles(260));

            // The duplicated key is expected once and the unknown key not at all, and the claims
            // are expected in the saved player data.
            pass.SetRewardsAsClaimed(new List<string> { "prem200", "prem200", "unknown" });
            Assert.Equal(new[] { "free100", "prem200" }, pass.claimedRewardKeys);
            Assert.False(pass.HasItemToClaim());
            Assert.Contains("prem200", PlayerPrefs.GetString("playerData"));
        }

        [Fact]
        public void EndedOrUnheldPassesGiveNoClaimsAndNoPremium()
        {
            var ended = HeldPass(EstimatedServerTime.UTCNow() - 10);
            Assert.False(ended.IsValid());
            Assert.True(ended.IsFinishedCollectingPoints());
            Assert.False(ended.HasItemToClaim());
            Assert.Equal(ended.endDate, PlayerDataManager.playerData.GetLastCompletedFlightPassEndDate());

            // Its type id is not among the player's passes, so it is expected to count as not
            // premium and to sit at step 0 despite its 250 miles.
            var unheld = new FlightPass { typeId = "other", endDate = EstimatedServerTime.UTCNow() + 3600, rewards = ended.rewards, claimedRewardKeys = new string[0], miles = 250 };
            Assert.False(unheld.IsPremiumValid());
            Assert.Equal(0, unheld.GetCurrentStep());
        }
    }
}
