/*
 * Sets one reward step of a flight pass that has 9500 miles and has claimed step 1, then checks
 * the step's state. A reached, unclaimed step can be claimed, and a claimed one cannot. A step
 * beyond the miles is locked and shows the miles still needed. A premium step is greyed and shows
 * the pass requirement.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class BattlePassRewardHandlerTests
    {
        [Fact]
        public void AStepShowsClaimableWhenReachedLockedWithTheMilesLeftBeforeAndGreyedWhenItNeedsTheBoughtPass()
        {
            GameObject go = Frames.Inactive("reward");
            var reward = Parts.Fill(go.AddComponent<BattlePassRewardHandler>());
            foreach (string name in new[] { "claimModularButton", "getFlightButtonModular" })
                Set(reward, name, BattlePassPanelHandlerTests.Button(reward, name));
            ((GameObject)Get(reward, "rewardObj")).AddComponent<DotweenInterfaceController>();
            ((GameObject)Get(reward, "claimedCheckmark")).AddComponent<DotweenInterfaceController>();
            go.SetActive(true);
            var claim = (Button)Get(reward, "claimButton");
            var locked = (GameObject)Get(reward, "lockedIcon");
            var grey = (GameObject)Get(reward, "greyImage");
            var pass = new FlightPass { id = "spring", miles = 9500, claimedRewardKeys = new[] { "1" } };
            try
            {
                // The 8000 miles required are under the 9500 earned, and key 2 is not claimed, so
                // the claim button is enabled.
                reward.SetReward(new KeyValuePair<string, FlightPassReward>("2", new FlightPassReward { unlockableId = "hat", requiredMiles = 8000 }), pass, 2);
                Assert.True(claim.interactable);
                Assert.False(locked.activeSelf);
                Assert.True(((GameObject)Get(reward, "requiredMilesCheckmark")).activeSelf);

                // Key 1 is in the claimed keys, so the button is off even though the miles are
                // met.
                reward.SetReward(new KeyValuePair<string, FlightPassReward>("1", new FlightPassReward { unlockableId = "cap", requiredMiles = 4000 }), pass, 1);
                Assert.False(claim.interactable);

                reward.SetReward(new KeyValuePair<string, FlightPassReward>("4", new FlightPassReward { unlockableId = "coat", requiredMiles = 12000 }), pass, 4);
                Assert.False(claim.interactable);
                Assert.True(locked.activeSelf);
                // The 12000 miles required minus the 9500 earned leave 2500, shown in bold.
                Assert.Equal("(Miles Req: <b>2500</b>)", ((TMP_Text)Get(reward, "requiredMilesRequirement")).text);
                Assert.False(reward.IsShowing());

                // The premium step is greyed, shows the pass requirement and is not showing as a
                // reward.
                reward.SetReward(new KeyValuePair<string, FlightPassReward>("3", new FlightPassReward { unlockableId = "cape", isPremium = true }), pass, 2);
                Assert.True(grey.activeSelf);
                Assert.False(reward.IsShowing());
                Assert.True(((TMP_Text)Get(reward, "requiredPassRequirement")).gameObject.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }
    }
}
