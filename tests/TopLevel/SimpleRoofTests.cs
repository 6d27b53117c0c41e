/*
 * Builds a roof with a cover sprite, a mask sprite and a trigger collider, plus a GameManager
 * whose input map the roof can read. The test expects the cover to start transparent when the roof
 * wakes, fade close to opaque within half a second while the collider turns solid, and then, with
 * CameraHandler reporting the player under the roof, the collider to turn back into a trigger.
 * Setting _visibleToGhosts makes it solid again, and enabling the Flashlight action map turns it
 * back into a trigger.
 */
using Managers.GameManagers;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class SimpleRoofTests
    {
        [Fact]
        public void SeenFromOutsideTheRoofDarkensAndTurnsSolidAndWithThePlayerUnderItItTurnsWalkableUnlessTheFlashlightMapIsOn()
        {
            var game = new GameObject("managers").AddComponent<GameManager>();
            var go = Frames.Inactive("kitchen roof");
            var roof = go.AddComponent<SimpleRoof>();
            SpriteRenderer Sprite(string name) { var part = new GameObject(name); part.transform.SetParent(go.transform); return part.AddComponent<SpriteRenderer>(); }
            roof._blackImage = Sprite("cover");
            roof._simpleRoofMask = Sprite("mask");
            roof._roofCollider = go.AddComponent<BoxCollider2D>();
            roof._roofCollider.isTrigger = true;
            // The transparent and opaque colors differ only in alpha, so the fade can be read from
            // the cover's alpha alone.
            Fields.Set(roof, "_transparent", new Color(0, 0, 0, 0));
            Fields.Set(roof, "_opaque", new Color(0, 0, 0, 1));
            // Starting the cover white shows that waking, not leftover state, sets it to the
            // transparent color.
            roof._blackImage.color = Color.white;
            go.SetActive(true);
            try
            {
                Assert.Equal(new Color(0, 0, 0, 0), roof._blackImage.color);
                Frames.Wait(0.5f);
                // The range from 0.95 to 1 allows for a fade that is almost done after half a
                // second.
                Assert.InRange(roof._blackImage.color.a, 0.95f, 1f);
                Assert.False(roof._roofCollider.isTrigger);

                // The roof is expected to treat any transform stored here as the player being
                // inside; the mask's transform is used.
                CameraHandler.LocalPlayerTransformInsideSimpleRoof = roof._simpleRoofMask.transform;
                EngineLoop.Run(1);
                Assert.True(roof._roofCollider.isTrigger);
                roof._visibleToGhosts = true;
                EngineLoop.Run(1);
                Assert.False(roof._roofCollider.isTrigger);
                game.UIInputManager.controlMap.FindActionMap("Flashlight").Enable();
                EngineLoop.Run(1);
                Assert.True(roof._roofCollider.isTrigger);
            }
            finally { CameraHandler.LocalPlayerTransformInsideSimpleRoof = null; }
        }
    }
}
