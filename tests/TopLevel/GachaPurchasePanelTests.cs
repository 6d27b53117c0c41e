/*
 * Checks that closing the purchase panel's prizes hides the reward grid, removes its three prize
 * children and sets the claw machine's ResetClawPosition. The claw machine gets an SfxGroup on its
 * own object before the panel is activated.
 */
using Objects;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class GachaPurchasePanelTests
    {
        [Fact]
        public void ClosingThePrizesClearsAndHidesThemAndSendsTheClawBackWithNothingWon()
        {
            var go = Frames.Inactive("purchase panel");
            var panel = go.AddComponent<GachaPurchasePanel>();
            var grid = Parts.Child(panel, "grid");
            panel.RewardGridContainer = grid.AddComponent<ClawMachineRewardGrid>();
            for (int i = 0; i < 3; i++) Parts.Child(grid.transform, "prize" + i);
            var machineObject = Frames.Inactive("claw machine");
            panel.GachaPanel = machineObject.AddComponent<ClawMachine_IO>();
            panel.GachaPanel.sfx = machineObject.AddComponent<SfxGroup>();
            go.SetActive(true);
            try
            {
                panel.CloseRewardPanel();
                // A frame runs before the checks, so the child count is read after the frame ends,
                // which is when Unity removes objects destroyed during it.
                EngineLoop.RunFrame();
                Assert.False(grid.activeSelf);
                Assert.Equal(0, grid.transform.childCount);
                Assert.True(panel.GachaPanel.ResetClawPosition);
            }
            finally
            {
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(machineObject);
            }
        }
    }
}
