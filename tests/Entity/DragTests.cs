/*
 * Checks the drag state of a PlayerController. A body can't be dragged while it is in a vent, a
 * drag records who is dragging, and only that dragger can end it. Player builds bare, inactive
 * players whose PhotonView has a given owner actor number. It writes the private photonView and
 * rigidBody fields through Fields.Set.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Entity
{
    public class DragTests
    {
        private static PlayerController Player(string name, int actor)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var player = go.AddComponent<PlayerController>();
            var view = go.AddComponent<PhotonView>();
            view.OwnerActorNr = actor;
            // What the prefab's serialized references hold.
            Set(player, "photonView", view);
            Set(player, "rigidBody", go.AddComponent<Rigidbody2D>());
            return player;
        }

        [Fact]
        public void AnEntityOutOfAVentIsDraggedByItsDraggerUntilThatOneLetsGo()
        {
            PlayerController dragger = Player("dragger", 1), other = Player("other", 2), body = Player("body", 3);
            var byDragger = new EntityReference(dragger);

            body.InVent = true;
            body.StartBeingDragged(byDragger);
            // While InVent is set, the drag request is ignored.
            Assert.False(body.IsBeingDragged);

            body.InVent = false;
            body.StartBeingDragged(byDragger);
            Assert.True(body.IsBeingDragged);
            Assert.Same(byDragger, body.EntityDragger);
            // EntityDragger holds the very reference that was passed in, while EntityBeingDragged
            // refers back to the dragged body itself.
            Assert.Same(body, body.EntityBeingDragged.Get());

            // A stop from anyone but the dragger leaves the drag in place.
            body.StopBeingDragged(new EntityReference(other));
            Assert.True(body.IsBeingDragged);

            body.StopBeingDragged(byDragger);
            Assert.False(body.IsBeingDragged);
            Assert.Null(body.EntityDragger);

            foreach (var player in new[] { dragger, other, body })
                Object.DestroyImmediate(player.gameObject);
        }
    }
}
