/*
 * Sends the local player into a vent and back out, then checks the vent's own state and the static
 * vent flags. Both the vent and the player are built inactive and only partly wired. An engine
 * loop runs between the two steps so that the delayed enter callback can fire. Static state is
 * shared across tests (the controller registry, the enter callback, the remembered vent state and
 * the in-vent flag), so the finally block resets the parts the test set itself.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VentHandlers;
using Managers;
using UnityEngine;
using Xunit;

namespace Tests.Entity
{
    public class VentTests
    {
        [Fact]
        public void TheLocalPlayerHidesInAVentAndComesOutAtIt()
        {
            // The vent and the player stay inactive: only their vent rules run, not a frame of theirs.
            var vent = Frames.Inactive("vent").AddComponent<VentHandler>();
            vent.transform.position = new Vector3(4, 5, 0);
            // The vent starts in Half, so the test can check that entering records that state as
            // the old one.
            vent.VentState = EVentState.Half;
            vent.attachmentAnchorPoint = new GameObject("anchor");
            vent.animator = vent.gameObject.AddComponent<Animator>();
            var lighting = new GameObject("lighting").AddComponent<RoomLightingHandler>();
            var camera = new GameObject("camera").AddComponent<CameraManager>();
            var player = Frames.Inactive("player").AddComponent<PlayerController>();
            player.IsLocal = true;
            // The player is registered under "me" so that vent code looking up controllers can
            // find it.
            PlayerController.PlayerControllers["me"] = player;
            PlayableEntity entered = null;
            // The callback keeps the entity it is given; the second argument is ignored here.
            VentHandler.onPlayerEnterVentCallback = (entity, wasInVent) => entered = entity;
            try
            {
                // Entering sets CurrentVent and the local in-vent flag, hides the anchor, and sets
                // the animator's open-vent bool.
                player.GoToVent(vent, false);
                Assert.Same(vent, player.CurrentVent);
                Assert.True(EntityRoomHandler.isLocalPlayerInVent);
                Assert.Equal(EVentState.Half, VentHandler.oldVentState);
                Assert.False(vent.attachmentAnchorPoint.activeSelf);
                Assert.True(vent.animator.GetBool(vent.openVentHash));
                // Offline, the player is put over the vent; the others hear of it 0.2 s later.
                Assert.Equal(new Vector3(4, 5, 0), player.transform.position);
                Assert.Null(entered);
                // Twenty loop steps must pass before the enter callback has run.
                EngineLoop.Run(20);
                Assert.Same(player, entered);

                // The player is first moved to the origin, so the next assertion proves that
                // ExitVent places them back over the vent at (4, 5).
                player.transform.position = Vector3.zero;
                player.ExitVent(vent);
                Assert.Null(player.CurrentVent);
                Assert.False(EntityRoomHandler.isLocalPlayerInVent);
                // On exit the remembered vent state becomes Off.
                Assert.Equal(EVentState.Off, VentHandler.oldVentState);
                Assert.Equal(new Vector3(4, 5, 0), player.transform.position);
            }
            finally
            {
                PlayerController.PlayerControllers.Remove("me");
                VentHandler.onPlayerEnterVentCallback = null;
                foreach (var obj in new Object[] { vent.gameObject, vent.attachmentAnchorPoint, lighting.gameObject, camera.gameObject, player.gameObject })
                    Object.DestroyImmediate(obj);
            }
        }
    }
}
