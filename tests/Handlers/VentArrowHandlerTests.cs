/*
 * Checks that a vent arrow, built as a trigger box with a VentArrowHandler, opens a closed door
 * just ahead of it only once the local player's controller reports being in a vent. The controller
 * is put on the shared LocalPlayer singleton, so the finally block clears it again to keep later
 * tests from seeing this player.
 */
using Assets.Scripts;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VentHandlers;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class VentArrowHandlerTests
    {
        [Fact]
        public void AnArrowOpensTheClosedDoorInFrontOfItOnlyWhileTheLocalPlayerIsInAVent()
        {
            // The arrow as VentHandler.InitializeVentArrows makes it: a trigger box pointing up (to its vent).
            var arrow = new GameObject("VentArrow 1");
            var box = arrow.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(1f, 0.5f);
            arrow.AddComponent<VentArrowHandler>();
            // A closed door just in front of it.
            var door = new GameObject("door");
            // The door's box covers y 0.5 to 0.7, clear of the arrow's own box, which spans y
            // −0.25 to 0.25.
            door.transform.position = new Vector3(0f, 0.6f, 0f);
            door.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.2f);
            var doorHandler = door.AddComponent<OpenDoorHandler>();
            var player = Frames.Inactive("player").AddComponent<PlayerController>();
            LocalPlayer.Instance.controller = player;
            try
            {
                // Two frames with the player outside a vent must leave the door shut, so the
                // arrow's overlap alone opens nothing.
                EngineLoop.RunFrame();
                EngineLoop.RunFrame();
                Assert.False(doorHandler.IsOpen);

                // InVent is the only thing changed before the next frame, so the door opening can
                // come only from it.
                player.InVent = true;
                EngineLoop.RunFrame();
                Assert.True(doorHandler.IsOpen);
            }
            finally
            {
                LocalPlayer.Instance.controller = null;
            }
        }
    }
}
