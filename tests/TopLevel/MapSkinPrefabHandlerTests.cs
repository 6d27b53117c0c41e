/*
 * Checks Initialize on map skins. A skin whose GameObject name is a key in the shared
 * UnlockablePositions and UnlockableScales tables takes that position and uniform scale. A skin
 * that is not listed is reset to the origin at unit scale, replacing the values set on it
 * beforehand. The test keys are removed from both tables in finally.
 */
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class MapSkinPrefabHandlerTests
    {
        [Fact]
        public void ASkinTakesTheSharedPositionAndScaleKeyedByItsNameElseTheOriginAtUnitScale()
        {
            var listed = new GameObject("skin_test_listed").AddComponent<MapSkinPrefabHandler>();
            var unlisted = new GameObject("skin_test_unlisted").AddComponent<MapSkinPrefabHandler>();
            unlisted.transform.localPosition = new Vector3(4f, 4f, 4f);
            unlisted.transform.localScale = new Vector3(3f, 3f, 3f);
            // The listed skin has one null handler entry and the unlisted one an empty array, and
            // Initialize completes with either.
            Set(listed, "lightsAndShadowsHandlers", new LightsAndShadowsHandler[] { null });
            Set(unlisted, "lightsAndShadowsHandlers", new LightsAndShadowsHandler[0]);
            BaseUnlockablePrefabHandler.UnlockablePositions["skin_test_listed"] = new[] { 1f, 2f, 3f };
            BaseUnlockablePrefabHandler.UnlockableScales["skin_test_listed"] = 2f;
            try
            {
                listed.Initialize();
                unlisted.Initialize();
                // The position array {1, 2, 3} becomes (1, 2, 3), and the scale 2 becomes (2, 2,
                // 2).
                Assert.Equal((new Vector3(1f, 2f, 3f), new Vector3(2f, 2f, 2f)), (listed.transform.localPosition, listed.transform.localScale));
                // The earlier position (4, 4, 4) and scale 3 are overwritten.
                Assert.Equal((Vector3.zero, Vector3.one), (unlisted.transform.localPosition, unlisted.transform.localScale));
            }
            finally
            {
                BaseUnlockablePrefabHandler.UnlockablePositions.Remove("skin_test_listed");
                BaseUnlockablePrefabHandler.UnlockableScales.Remove("skin_test_listed");
            }
        }
    }
}
