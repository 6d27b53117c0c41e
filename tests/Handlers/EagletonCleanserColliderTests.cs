/*
 * Checks that the cleanser's water trigger reports the local player as diving only while a
 * Player-tagged body overlaps it. The water has a trigger BoxCollider2D and a collider component
 * that points at the handler. The walker has a kinematic body, a collider, a disabled
 * PlayerController and a PhotonView. Two frames run after activation before the walker is moved.
 */
using Handlers.Eagleton;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class EagletonCleanserColliderTests
    {
        [Fact]
        public void TheLocalPlayerDivesWhileInsideTheCleanserAndOnlyAPlayerIsTakenIn()
        {
            var cleanser = Frames.Inactive("cleanser").AddComponent<EagletonCleanserHandler>();
            var water = new GameObject("cleanser water");
            water.AddComponent<BoxCollider2D>().isTrigger = true;
            Fields.Set(water.AddComponent<EagletonCleanserCollider>(), "cleanserHandler", cleanser);

            // The local player's object as the match spawns it: tagged Player, a body, a collider, its view.
            var walker = Frames.Inactive("walker");
            walker.tag = "Player";
            walker.transform.position = new Vector3(5f, 0f, 0f);
            walker.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            walker.AddComponent<BoxCollider2D>();
            var player = walker.AddComponent<PlayerController>();
            player.enabled = false;
            player.photonView = walker.AddComponent<PhotonView>();
            walker.SetActive(true);
            EngineLoop.Run(2);

            // At the origin the walker's box overlaps the water's box, and after 0.1 s of frames
            // IsDiving is true. Moving back to x = 5 turns it off.
            walker.transform.position = Vector3.zero;
            Frames.Wait(0.1f);
            Assert.True(cleanser.IsDiving(player));

            walker.transform.position = new Vector3(5f, 0f, 0f);
            Frames.Wait(0.1f);
            Assert.False(cleanser.IsDiving(player));

            // The same object untagged (a prop, a dead body) is not taken in.
            walker.tag = "Untagged";
            walker.transform.position = Vector3.zero;
            Frames.Wait(0.1f);
            Assert.False(cleanser.IsDiving(player));
        }
    }
}
