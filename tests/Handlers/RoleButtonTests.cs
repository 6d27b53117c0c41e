/*
 * Tests ability buttons in three parts. The first drives a cooldown button through its countdown,
 * halved reductions, a held countdown and pausing, checking when it can be pressed. The second
 * checks how SetupTargetPredicate picks a sibling's Image as the button's target graphic. The
 * third checks TargetUpdater.IsTargetValid for players, rooms and doors as seen from the local
 * player: the target comes back when valid and null otherwise.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Managers.GameManagers;
using Objects.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class RoleButtonTests
    {
        [Fact]
        public void AUsedButtonCannotBePressedUntilItsCooldownHasRunOut()
        {
            var properties = new GameObject("properties").AddComponent<GameProperties>();
            properties.PlayerList = new[] { ScriptableObject.CreateInstance<ScriptablePlayer>() };
            var button = Frames.Inactive("ability").AddComponent<UICooldownButton>();
            button.onReady = new UnityEvent();
            try
            {
                button.Cooldown = 10;
                // Asking for interactable while a cooldown of 10 remains leaves the button cooling
                // down and not pressable.
                button.Interactable = true;
                Assert.Equal(UICooldownButton.CooldownState.CoolingDown, button.State);
                Assert.False(button.Interactable);

                // hp1 halves the time taken off; overrideCooldown holds the countdown.
                button.hp1 = true;
                button.ReduceCooldown(8);
                // 10 minus half of 8 leaves 6.
                Assert.Equal(6f, (float)button.Cooldown);
                button.hp1 = false;
                button.overrideCooldown = true;
                button.ReduceCooldown(6);
                // A reduction of 6, enough to empty the remaining 6, still leaves the button
                // locked while overrideCooldown is set.
                Assert.False(button.Interactable);

                button.overrideCooldown = false;
                button.ReduceCooldown(6);
                // Without the override the same 6 brings the cooldown to zero and the button can
                // be pressed; pausing then locks it again.
                Assert.True(button.Interactable);
                button.Paused = true;
                Assert.False(button.Interactable);
            }
            finally
            {
                // Both objects are destroyed even if an assertion fails, so they do not linger
                // into other tests.
                Object.DestroyImmediate(properties.gameObject);
                Object.DestroyImmediate(button.gameObject);
            }
        }

        [Fact]
        public void AButtonAimedAtATypeNoSiblingHoldsOrThePredicateRejectsKeepsItsGraphicAndOneMatchBecomesIt()
        {
            var hud = new GameObject("hud");
            var go = new GameObject("kill");
            go.transform.SetParent(hud.transform);
            // The button's own Image is its first target graphic, and the first two setups must
            // leave it in place.
            var own = go.AddComponent<Image>();
            go.AddComponent<Button>().targetGraphic = own;
            var button = go.AddComponent<UICooldownButton>();
            var ann = Frames.Inactive("ann");
            ann.transform.SetParent(hud.transform);
            var annImage = ann.AddComponent<Image>();
            // ann is an inactive sibling under the same parent, with an Image and a disabled
            // PlayerController; it is the only sibling the PlayableEntity setups below can find.
            ann.AddComponent<PlayerController>().enabled = false;
            try
            {
                // No sibling holds a MapRoom, so the graphic is unchanged.
                button.SetupTargetPredicate<MapRoom>();
                Assert.Same(own, go.GetComponent<Button>().targetGraphic);
                // The predicate rejects the only candidate by its name, so again nothing changes.
                button.SetupTargetPredicate<PlayableEntity>(target => target.name != "ann");
                Assert.Same(own, go.GetComponent<Button>().targetGraphic);

                button.SetupTargetPredicate<PlayableEntity>();
                // With no predicate the one match is accepted, inactive though it is, and its
                // Image becomes the target graphic.
                Assert.Same(annImage, go.GetComponent<Button>().targetGraphic);
            }
            finally
            {
                Object.DestroyImmediate(hud);
            }
        }

        [Fact]
        public void TheLocalPlayerTargetsLivingPlayersOfItsRoomAndRoomsOfItsSelectedColour()
        {
            var game = new GameObject("game").AddComponent<GameManager>();
            var map = new GameObject("map").AddComponent<MapHandler>();
            // Kitchen and Hall are added to the map's current room names before the players are
            // placed in them.
            map.GetMap().currentRoomNames.AddRange(new[] { "Kitchen", "Hall" });
            var kitchen = Frames.Inactive("kitchen").AddComponent<MapRoom>();
            kitchen.roomEnum = "Kitchen";
            kitchen.gameObject.SetActive(true);
            var me = Frames.Inactive("me").AddComponent<PlayerController>();
            me.IsLocal = true;
            var ann = Frames.Inactive("ann").AddComponent<PlayerController>();
            // Both players go into the static controller table, which outlives the test, and are
            // removed again in finally.
            PlayerController.PlayerControllers["me"] = me;
            PlayerController.PlayerControllers["ann"] = ann;
            var tasks = me.gameObject.AddComponent<EntityTaskComponent>();
            // Until CandidateSelection is set to 1 below, red is the colour a room must have to
            // match.
            tasks.ColorOrder = new[] { RoomColours.RED, RoomColours.GREY };
            var door = new GameObject("door").AddComponent<Door>();
            try
            {
                me.SetCurrentRoom("Kitchen");
                ann.SetCurrentRoom("Kitchen");
                Assert.Same(ann, TargetUpdater.IsTargetValid<PlayableEntity>(me, ann));
                // With ann as the seeker the result is null; unlike me, ann is not local.
                Assert.Null(TargetUpdater.IsTargetValid<PlayableEntity>(ann, me));
                ann.IsDead = true;
                Assert.Null(TargetUpdater.IsTargetValid<PlayableEntity>(me, ann));
                ann.IsDead = false;
                ann.SetCurrentRoom("Hall");
                // A living player in another room is not a valid target.
                Assert.Null(TargetUpdater.IsTargetValid<PlayableEntity>(me, ann));

                kitchen.Color = RoomColours.BLUE;
                Assert.Null(TargetUpdater.IsTargetValid<MapRoom>(me, kitchen));
                kitchen.Color = RoomColours.RED;
                Assert.Same(kitchen, TargetUpdater.IsTargetValid<MapRoom>(me, kitchen));
                // An extra condition that returns false rejects an otherwise valid room.
                Assert.Null(TargetUpdater.IsTargetValid<MapRoom>(me, kitchen, _conditions: room => false));
                // Grey selected: every room matches.
                kitchen.Color = RoomColours.BLUE;
                tasks.CandidateSelection = 1;
                Assert.Same(kitchen, TargetUpdater.IsTargetValid<MapRoom>(me, kitchen));

                Assert.Same(door, TargetUpdater.IsTargetValid<Door>(me, door));
                // A door is not accepted when a Prop is asked for.
                Assert.Null(TargetUpdater.IsTargetValid<Prop>(me, door));
                game.isMainMenu = true;
                // With the game flagged as main menu, even the door accepted above is rejected.
                Assert.Null(TargetUpdater.IsTargetValid<Door>(me, door));
            }
            finally
            {
                // Removing both keys and destroying every object restores the shared state for
                // later tests.
                PlayerController.PlayerControllers.Remove("me");
                PlayerController.PlayerControllers.Remove("ann");
                foreach (var obj in new Object[] { game.gameObject, map.gameObject, kitchen.gameObject, me.gameObject, ann.gameObject, door.gameObject })
                    Object.DestroyImmediate(obj);
            }
        }
    }
}
