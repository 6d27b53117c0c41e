/*
 * Checks that a newer ChangeColorWithDelay call replaces a pending one, and that deactivating the
 * handler drops a change that is still pending. Colour 2 is requested, then colour 5 is requested
 * 30 frames later. Forty frames after that, ColorId is still 0, so colour 2 never landed; 30
 * further frames bring colour 5. A 0.1-second request made just before deactivation is never
 * applied.
 */
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class SpawnedPlayerHandlerTests
    {
        [Fact]
        public void OnlyTheLatestDelayedColourIsAppliedAndHidingThePlayerDropsAPendingOne()
        {
            var entity = new GameObject("entity");
            entity.SetActive(false);
            var player = entity.AddComponent<PlayerController>();
            var handler = new GameObject("spawned").AddComponent<SpawnedPlayerHandler>();
            handler.PlayableEntity = player;
            try
            {
                handler.ChangeColorWithDelay(2);
                EngineLoop.Run(30);
                handler.ChangeColorWithDelay(5);
                EngineLoop.Run(40);
                Assert.Equal(0, player.ColorId);
                EngineLoop.Run(30);
                Assert.Equal(5, player.ColorId);

                handler.ChangeColorWithDelay(7, delay: 0.1f);
                handler.gameObject.SetActive(false);
                EngineLoop.Run(20);
                Assert.Equal(5, player.ColorId);
            }
            finally
            {
                Object.DestroyImmediate(handler.gameObject);
                Object.DestroyImmediate(entity);
            }
        }
    }
}
