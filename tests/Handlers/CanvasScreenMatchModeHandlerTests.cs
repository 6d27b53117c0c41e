/*
 * Checks that CanvasScreenMatchModeHandler makes a CanvasScaler match the screen height, and that
 * the canvas scale follows the window when the resolution changes. The canvas is assembled
 * inactive and then activated, and engine frames run between resolution changes. The original
 * resolution is put back in the finally block.
 */
using Handlers.CommonHandlers.UIHandlers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class CanvasScreenMatchModeHandlerTests
    {
        [Fact]
        public void TheCanvasMatchesTheScreensHeightAndFollowsTheWindowWhenItIsResized()
        {
            // The current resolution is kept so that the finally block can restore it for later
            // tests.
            int width = Screen.width, height = Screen.height;
            try
            {
                Screen.SetResolution(1920, 1080, false);
                // Components are added while the object is inactive, so the handler first runs
                // only after the scaler exists.
                var canvas = Frames.Inactive("Canvas");
                canvas.AddComponent<RectTransform>();
                var scaler = canvas.AddComponent<CanvasScaler>();
                canvas.AddComponent<CanvasScreenMatchModeHandler>();
                canvas.SetActive(true);
                EngineLoop.RunFrame();

                // A match value of 1 means the scaler matches on height. At 1920×1080 the canvas
                // scale reads 1080.
                Assert.Equal(1f, scaler.matchWidthOrHeight);
                Assert.Equal(1080f, canvas.transform.localScale.x);

                Screen.SetResolution(1280, 720, false);
                EngineLoop.RunFrame();

                // After resizing to 1280×720 and running one frame, the scale follows the new
                // height of 720.
                Assert.Equal(720f, canvas.transform.localScale.y);
            }
            finally { Screen.SetResolution(width, height, false); }
        }
    }
}
