/*
 * Checks that StartPanelHandler.SignIn slides its RectTransform from x 2000 to x 0 over about a
 * second, keeping y. Halfway through, x lies strictly between the ends, and after 1.1 seconds it
 * is exactly at 0.
 */
using Handlers.LoginSceneHandlers;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class StartPanelHandlerTests
    {
        [Fact]
        public void SigningInSlidesThePanelBackOnScreenOverASecond()
        {
            var panel = new GameObject("start panel", typeof(RectTransform)).AddComponent<StartPanelHandler>();
            var rect = (RectTransform)panel.transform;
            rect.anchoredPosition = new Vector2(2000f, 30f);

            panel.SignIn();
            Frames.Wait(0.5f);
            Assert.InRange(rect.anchoredPosition.x, 1f, 1999f);

            Frames.Wait(0.6f);
            Assert.Equal(new Vector2(0f, 30f), rect.anchoredPosition);
        }
    }
}
