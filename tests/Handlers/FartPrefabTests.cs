/*
 * Calling StartFarting turns on the emoji child and gives its renderer the sprite and sorting
 * order passed in. Passing true turns the emoji 180 degrees about y. SelfDestruct leaves the
 * object alive until the next frame runs.
 */
using Handlers.PrefabAttachedHandlers;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class FartPrefabTests
    {
        [Fact]
        public void TheEmojiShowsItsSpriteOnTheLayerFacingTheWayGivenAndGoesTheFrameAfterItsSelfDestruct()
        {
            var fart = new GameObject("fart").AddComponent<FartPrefab>();
            fart.emojiGameObject = new GameObject("emoji");
            fart.emojiGameObject.transform.SetParent(fart.transform);
            var renderer = fart.emojiGameObject.AddComponent<SpriteRenderer>();
            fart.emojiGameObject.SetActive(false);
            var sprite = Parts.Picture();

            fart.StartFarting(sprite, 7, true);

            Assert.True(fart.emojiGameObject.activeSelf);
            Assert.Same(sprite, renderer.sprite);
            Assert.Equal(7, renderer.sortingOrder);
            Assert.Equal(180f, fart.emojiGameObject.transform.eulerAngles.y, 3);

            EngineLoop.RunFrame();
            // Unity objects convert to false once destroyed, so this pair of asserts shows
            // destruction waits for the frame after SelfDestruct.
            fart.SelfDestruct();
            Assert.True(fart);
            EngineLoop.RunFrame();
            Assert.False(fart);
        }
    }
}
