/*
 * Checks that PetInfoPanelHandler's OpenPanel sets the animator's "Show" flag and reports the
 * panel open. ClosePanel clears "Show" at once, but the panel still counts as open until the hide
 * animation has had time to play, which is somewhere between 0.1 and 0.3 s. An empty translations
 * array and a modular close button are supplied before the object activates.
 */
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PetInfoPanelHandlerTests
    {
        [Fact]
        public void ThePetInfoOpensWithItsShowAnimationAndClosesOnceTheHideAnimationHasPlayed()
        {
            var go = Frames.Inactive("pet info");
            var handler = go.AddComponent<PetInfoPanelHandler>();
            var container = new GameObject("container").AddComponent<RectTransform>();
            container.SetParent(go.transform);
            // The container starts hidden, so IsPanelOpen starts out false before OpenPanel.
            container.gameObject.SetActive(false);
            var animator = go.AddComponent<Animator>();
            var close = UIParts.ModularButton("close");
            close.transform.SetParent(go.transform);
            Set(handler, "container", container);
            Set(handler, "animator", animator);
            Set(handler, "closeButton", close);
            Set(handler, "translations", new Velnodex.Translation.TranslationHelper[0]);
            go.SetActive(true);
            try
            {
                handler.OpenPanel();
                Assert.True(handler.IsPanelOpen());
                Assert.True(animator.GetBool("Show"));

                handler.ClosePanel();
                Assert.False(animator.GetBool("Show"));
                // At 0.1 s after closing, the hide is still under way and the panel reads open.
                Frames.Wait(0.1f);
                Assert.True(handler.IsPanelOpen());
                // By 0.3 s in total the panel reports closed.
                Frames.Wait(0.2f);
                Assert.False(handler.IsPanelOpen());
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }
    }
}
