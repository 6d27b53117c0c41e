/*
 * Checks that a ZoomShadowDisabler, after its object is disabled and enabled again, removes
 * itself, and only itself, a quarter second later. Twelve frames after re-enabling fall short of
 * that delay, and eighteen pass it.
 */
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class ZoomShadowDisablerTests
    {
        [Fact]
        public void TheDisablerRemovesItselfAQuarterSecondAfterItIsEnabledAgain()
        {
            var go = new GameObject("shadow");
            var disabler = go.AddComponent<ZoomShadowDisabler>();
            try
            {
                // Ten frames run first, so that re-enabling happens on an object that has already
                // been live.
                EngineLoop.Run(10);
                go.SetActive(false);
                go.SetActive(true);
                EngineLoop.Run(12);
                Assert.NotNull(go.GetComponent<ZoomShadowDisabler>());
                EngineLoop.Run(6);
                Assert.Null(go.GetComponent<ZoomShadowDisabler>());
                // Only the component goes; the GameObject itself must still exist.
                Assert.True(go != null);
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }
    }
}
