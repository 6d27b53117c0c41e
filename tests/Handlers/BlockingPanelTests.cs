/*
 * Checks the static isBlockingPanelOpen flag shared by all BlockingPanel components. Adding panels
 * to active objects raises it. The flag drops only when every panel that opened has been disabled.
 * Disabling the same panel more than once does not count extra. The test creates no finally block,
 * so the two objects outlive it.
 */
using Handlers.CommonHandlers.UIHandlers;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class BlockingPanelTests
    {
        [Fact]
        public void TheBlockingFlagStaysUpUntilEveryOpenPanelHasClosedOnce()
        {
            var first = new GameObject("first");
            first.AddComponent<BlockingPanel>();
            var second = new GameObject("second");
            second.AddComponent<BlockingPanel>();
            // Adding the component to an active object counts it as an open panel.
            Assert.True(BlockingPanel.isBlockingPanelOpen);

            first.SetActive(false);
            Assert.True(BlockingPanel.isBlockingPanelOpen);
            // The first panel is reopened and closed again, and the flag still stays up. The
            // second panel is still open, and the first closing twice does not stand in for it.
            first.SetActive(true);
            first.SetActive(false);
            Assert.True(BlockingPanel.isBlockingPanelOpen);

            // Once the last open panel closes, the flag clears.
            second.SetActive(false);
            Assert.False(BlockingPanel.isBlockingPanelOpen);
        }
    }
}
