/*
 * Plays each map from its start with simulated keyboard and mouse input through HostRun, checking
 * the objects a player uses. These are Nexus Colony's pads and shuttle, Mother Goose's paired
 * doors, Jungle Temple's passages, the Carnival's machine, wheel panel and ride, Eagleton's
 * pressurized door, the Basement's fog and Goose Chapel's vents. Positions are compared with the
 * points StartSettings gives for each map. Each test ends by requiring that the stage recorded no
 * errors.
 */
using Handlers.GameHandlers.SpecialBehaviour;
using Host;
using Managers.GameManagers;
using UnityEngine;
using Xunit;
using static Tests.HostRun;
using static Tests.Maps.MapStage;

namespace Tests.Maps
{
    /// <summary>The maps' own objects used by a player's input (walking to them, E or the HUD's use button), from the start.</summary>
    public class MapObjectTests
    {
        /// <summary>
        /// Compares in 2D; the z coordinate of the player's position is ignored.
        /// </summary>
        static bool Near(Component player, Vector2 place, float distance) => Vector2.Distance(player.transform.position, place) <= distance;

        [Fact]
        public void OnNexusColonyAPadSendsThePlayerToTheOtherAndBackAndTheShuttleFromItsConsolesCarriesItToTheOtherDockAndBack()
        {
            using var stage = new MapStage(EMap.NexusColony);
            // Walking right reaches the first pad, and E there carries the player to the second
            // pad.
            Hold("<Keyboard>/d", 60);
            Press("<Keyboard>/e");
            Assert.True(Near(stage.Local, StartSettings.Teleporters[1].place, 0.5f));
            // The HUD's use button on the second pad sends the player back to the first pad.
            Click(MatchScene.UseButton);
            Assert.True(Near(stage.Local, StartSettings.Teleporters[0].place, 0.5f));

            // The right console: its panel opens; its exit before a trip lets no one out (the player is at no dock).
            Hold("<Keyboard>/a", 70);
            Hold("<Keyboard>/s", 60);
            Press("<Keyboard>/e");
            // The shuttle is fetched only after the console is used, so it is read from the map's
            // own manager.
            ShuttleMapFeature shuttle = NexusColonyManager.Instance.GetShuttle();
            Click(StartSettings.ShuttleExitButton);
            Assert.False(shuttle.IsLanded);
            Click(StartSettings.ShuttleSendButton);
            // The trip is polled until the shuttle lands, up to the given limit; the player
            // arrives exactly on the left dock.
            Assert.True(RunUntil(() => shuttle.IsLanded, 300));
            Assert.Equal((Vector2)stage.Local.transform.position, StartSettings.ShuttleLeftDock);
            // While the player rides, movement keys leave the position unchanged.
            Hold("<Keyboard>/d", 30);
            Assert.Equal((Vector2)stage.Local.transform.position, StartSettings.ShuttleLeftDock);
            Click(StartSettings.ShuttleExitButton);

            // Back from the dock's own console, and out again, as often as the player rides.
            foreach (Vector2 dock in new[] { StartSettings.ShuttleRightDock, StartSettings.ShuttleLeftDock })
            {
                Press("<Keyboard>/e");
                Click(StartSettings.ShuttleSendButton);
                Assert.True(RunUntil(() => shuttle.IsLanded, 300));
                // Each trip must end exactly on the dock named for that loop pass: first the right
                // dock, then the left dock.
                Assert.Equal((Vector2)stage.Local.transform.position, dock);
                Click(StartSettings.ShuttleExitButton);
            }
            Hold("<Keyboard>/d", 60);
            // Once out of the shuttle, walking moves the player freely again, ending 3 units right
            // of the dock.
            Assert.True(Near(stage.Local, StartSettings.ShuttleLeftDock + new Vector2(3f, 0f), 0.1f));
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void OnMotherGooseTheOuterDoorStaysShutWhileTheInnerIsOpenAndOpensOnceItsConsoleClosedTheInner()
        {
            using var stage = new MapStage(EMap.MotherGoose);
            Animator inner = GameObject.Find("Inner Door").GetComponent<Animator>(), outer = GameObject.Find("Outer Door").GetComponent<Animator>();
            // E at the outer door's console has no effect while the inner door is open.
            Hold("<Keyboard>/d", 120);
            Press("<Keyboard>/e");
            Assert.False(outer.GetBool("IsOpen"));
            // The inner door's console closes the inner door, which frees the outer door to open.
            Hold("<Keyboard>/a", 60);
            Press("<Keyboard>/e");
            Assert.False(inner.GetBool("IsOpen"));
            Hold("<Keyboard>/d", 60);
            Press("<Keyboard>/e");
            Assert.True(outer.GetBool("IsOpen"));
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void TheJungleTemplesPassagesOpenWithItsGameAndAnEndTakesThePlayerToTheOtherWhileEAwayFromAnyObjectDoesNothing()
        {
            using var stage = new MapStage(EMap.JungleTemple);
            // E with no object in reach must leave the player where it spawned, at the origin.
            Press("<Keyboard>/e");
            Assert.Equal(Vector2.zero, (Vector2)stage.Local.transform.position);
            Hold("<Keyboard>/d", 60);
            Press("<Keyboard>/e");
            // Walking right reaches one end of a passage; E there places the player exactly at the
            // other end.
            Assert.Equal(StartSettings.PassageEnds[1], (Vector2)stage.Local.transform.position);
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void AtTheCarnivalAMachinePopsTheWheelsPanelOpensThePlatformSeatsThePlayerAndEThenLetsItOffAtTheExit()
        {
            using var stage = new MapStage(EMap.Carnival);
            // The first object reached is the popcorn machine, which E starts.
            Hold("<Keyboard>/d", 60);
            Press("<Keyboard>/e");
            Assert.True(Object.FindObjectOfType<Assets.Scripts.Managers.GameManagers.Maps.Carnival.PopcornMachine>().IsOngoing);
            // Further left, E opens the wheel of effects panel.
            Hold("<Keyboard>/a", 120);
            Press("<Keyboard>/e");
            Assert.True(Object.FindObjectOfType<global::Prefabs.UI.Task_Panels.Carnival.WheelOfEffects_IO>().gameObject.activeSelf);
            Hold("<Keyboard>/d", 60);
            Hold("<Keyboard>/s", 60);
            // At the platform, E seats the player on the ride's first seat, which becomes its
            // parent, and moves the ride's usable side from north to south.
            Press("<Keyboard>/e");
            Assert.Equal("Seat 0", stage.Local.transform.parent.name);
            Assert.False(GameObject.Find("northPlatformInteractable").GetComponent<APIs.DragAndDrop.Interactable>().interactable);
            Assert.True(GameObject.Find("southPlatformInteractable").GetComponent<APIs.DragAndDrop.Interactable>().interactable);
            // Seated, its keys move it no more; E lets it off at the north platform's east exit (the ride's side is now
            // the south), and it walks on.
            Hold("<Keyboard>/s", 30);
            Assert.Equal(StartSettings.RollercoasterSeats[0], (Vector2)stage.Local.transform.position);
            Press("<Keyboard>/e");
            Assert.Equal(StartSettings.RollercoasterNorthExits[1], (Vector2)stage.Local.transform.position);
            Hold("<Keyboard>/d", 30);
            // Walking after the exit must carry the player more than 1 unit past it, so movement
            // is back in control.
            Assert.True(stage.Local.transform.position.x > StartSettings.RollercoasterNorthExits[1].x + 1f);
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void EagletonsPressurizedDoorOpensForThePlayerWalkingThroughItAndShutsBehindIt()
        {
            using var stage = new MapStage(EMap.Eagleton);
            GameObject door = GameObject.Find(EEagletonEvent.PRESSURIZED_DOOR_IO.ToString());
            // Walking right passes through the door; once the player is past x = 7 the door must
            // be shut again, with its collider blocking.
            Hold("<Keyboard>/d", 160);
            Assert.True(stage.Local.transform.position.x > 7f);
            Assert.False(door.GetComponent<Animator>().GetBool("Open"));
            Assert.True(door.GetComponent<BoxCollider2D>().enabled);
            // Walking back left must pass through the same door again, to x < 1.
            Hold("<Keyboard>/a", 160);
            Assert.True(stage.Local.transform.position.x < 1f);
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void TheBasementsFogThinnedByTheTaskIsThickAgainInTheNextGame()
        {
            using var stage = new MapStage(EMap.Basement);
            SpriteRenderer fog = Object.FindObjectOfType<FogMapFeature>().GetComponent<SpriteRenderer>();
            Hold("<Keyboard>/w", 60);
            // E opens the fog task and the report completes it; the fog's alpha drops to 0.
            Press("<Keyboard>/e");
            Click(MatchScene.TaskReport);
            Assert.Equal(0f, fog.color.a);
            // After the round ends, a new game is started from the lobby; the fog must be fully
            // opaque again.
            Assert.True(RunUntil(GameManager.Instance.IsInLobby, 600));
            Click(MatchScene.StartButton);
            Assert.True(RunUntil(GameManager.Instance.IsInGame, 300));
            Assert.Equal(1f, fog.color.a);
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void AGooseCantUseAVentAndAProfessionalGoesIntoOneThenOnToTheVentItIsJoinedTo()
        {
            using var stage = new MapStage(EMap.GooseChapel);
            // Each vent's arrow (the map gives no offset) stands on its vent.
            foreach (var vent in Object.FindObjectsOfType<global::Handlers.GameHandlers.VentHandlers.VentHandler>())
                Assert.Equal((Vector2)vent.transform.position, (Vector2)vent.transform.Find("VentArrowContainer").GetChild(0).position);
            Hold("<Keyboard>/a", 60);
            Press("<Keyboard>/e");
            // As a goose, E at the vent must not move the player into it within the polling limit.
            Assert.False(RunUntil(() => Near(stage.Local, StartSettings.Vents[0], 0.01f), 70));
            // The master deals the player a role that can vent.
            stage.Local.PhotonView.RPC(nameof(global::Handlers.GameHandlers.PlayerHandlers.PlayableEntity.RPC_ReceiveRole), Photon.Pun.RpcTarget.All, (int)RoleType.Professional);
            Press("<Keyboard>/e");
            Assert.True(RunUntil(() => Near(stage.Local, StartSettings.Vents[0], 0.01f), 90));
            Press("<Keyboard>/e");
            // A second E takes the player on to the vent joined to the first.
            Assert.True(RunUntil(() => Near(stage.Local, StartSettings.Vents[1], 0.01f), 90));
            // The condition is never true, so this only runs frames while the arrows fade; errors
            // from that stage are then caught by the check below.
            RunUntil(() => false, 60); // the vent's arrows fade in
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }
    }
}
