/*
 * Tests the Eagleton map's handlers: the cleanser cooldown, sabotages, teleporters, pressurized
 * doors, corruption mode and phones. Each test builds its handler on an inactive object and fills
 * the serialized fields a prefab would hold through Fields.Set or reflection. It then activates
 * the object, so Awake sees those fields. The constructor gives every test an in-game GameManager,
 * which Dispose destroys. The cleanser and door tests run in an offline Photon room and leave it
 * in finally, and each test destroys the objects it made.
 */
using System;
using System.Collections.Generic;
using APIs.DragAndDrop;
using Handlers.Eagleton;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Networking;
using Photon.Pun;
using UnityEngine;
using Utilities;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Handlers
{
    public class EagletonTests : IDisposable
    {
        private readonly GameManager game;

        public EagletonTests()
        {
            game = new GameObject("game").AddComponent<GameManager>();
            game.gameState = GameManager.GameState.InGame;
        }

        public void Dispose() => Object.DestroyImmediate(game.gameObject);

        [Fact]
        public void ACleanserCooldownLocksTheComputerUntilTheLocalCountReachesTheRequiredOne()
        {
            // Offline mode lets CreateRoom make a local room with no server connection.
            PhotonNetwork.OfflineMode = true;
            PhotonNetwork.CreateRoom("eagleton-room");
            var reference = new GameObject("cleanser view").AddComponent<CleansePlayerIOReference>();
            var go = Frames.Inactive("cleanser");
            var cleanser = go.AddComponent<EagletonCleanserHandler>();
            Fields.Set(cleanser, "cleansePlayerIO", Frames.Inactive("cleanse panel").AddComponent<CleansePlayerIO>());
            var computer = Frames.Inactive("computer").AddComponent<Interactable>();
            Fields.Set(cleanser, "cleanserComputer", computer);
            go.SetActive(true);
            try
            {
                // A cooldown of { 0, 0, 5 } locks the computer by moving it to the Unusable layer,
                // and OnEvent reports the event as handled.
                Assert.True(cleanser.OnEvent(EEagletonEvent.Cleanser_Cooldown, new object[] { 0, 0, 5 }));
                Assert.Equal(LayerMask.NameToLayer("Unusable"), computer.gameObject.layer);

                // In { 3, 5, 5 } the second value equals the third, and the computer returns to
                // the Usable layer.
                cleanser.OnEvent(EEagletonEvent.Cleanser_Cooldown, new object[] { 3, 5, 5 });
                Assert.Equal(LayerMask.NameToLayer("Usable"), computer.gameObject.layer);

                // RoomChange is not handled by the cleanser, so OnEvent returns false.
                Assert.False(cleanser.OnEvent(EEagletonEvent.RoomChange, new object[0]));
            }
            finally
            {
                PhotonNetwork.LeaveRoom();
                PhotonNetwork.OfflineMode = false;
                foreach (var obj in new Object[] { reference.gameObject, go, computer.gameObject })
                    Object.DestroyImmediate(obj);
            }
        }

        [Fact]
        public void ASabotageSetsItsRoomsCorruptionAndCompletingItClearsTheAnimation()
        {
            var go = Frames.Inactive("sabotages");
            var sabotages = go.AddComponent<EagletonSabotageHandler>();
            var corruption = go.AddComponent<Animator>();
            Fields.Set(sabotages, "corruptionAnimator", corruption);
            // The start and the completed sabotage map to the same animator bool, so starting sets
            // it true and completing clears it.
            Fields.Set(sabotages, "animatorParameterForEachSabotage", new SerializableDictionary<string, string>
                { ["ES_OvenSabotageStart"] = "Oven_SabotageActive", ["ES_OvenSabotageCompleted"] = "Oven_SabotageActive" });
            // Only the start key has a room, Kitchen, which is what the room checks below look up.
            Fields.Set(sabotages, "roomNameForEachSabotage", new SerializableDictionary<string, string> { ["ES_OvenSabotageStart"] = "Kitchen" });
            var bus = new GameObject("bus");
            var busSprite = new GameObject("bus sprite").AddComponent<SpriteRenderer>();
            busSprite.transform.SetParent(bus.transform);
            Fields.Set(sabotages, "busSpriteRenderer", busSprite);
            Fields.Set(sabotages, "busAnimator", bus.AddComponent<Animator>());
            Fields.Set(sabotages, "busKillColliders", new Collider2D[0]);
            go.SetActive(true);
            try
            {
                Assert.False(sabotages.IsCorruptedRoom("Kitchen"));
                Assert.True(sabotages.OnSabotage("ES_OvenSabotageStart"));
                Assert.True(corruption.GetBool("Oven_SabotageActive"));
                Assert.True(sabotages.IsSabotageActiveInRoom("Kitchen"));
                Assert.True(sabotages.IsCorruptedRoom("Kitchen"));
                // An id missing from the tables is refused.
                Assert.False(sabotages.OnSabotage("ES_Unknown"));

                Assert.True(sabotages.OnCompleteTask("ES_OvenSabotageCompleted"));
                Assert.False(corruption.GetBool("Oven_SabotageActive"));
                Assert.False(sabotages.IsSabotageActive("ES_OvenSabotageStart"));

                EngineLoop.RunFrame();
                // After a frame, a meeting start hides the bus object.
                sabotages.OnMeetingStart();
                Assert.False(bus.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(bus);
            }
        }
    
        [Fact]
        public void ATeleporterOffInTheModeThatASabotageTurnsOnLaterIsOutlinedForTheLocalPlayerInReach()
        {
            var go = Frames.Inactive("teleporters");
            var feature = go.AddComponent<TeleporterMapFeature>();
            var pad = Frames.Inactive("garage up").AddComponent<Interactable>();
            var outline = pad.gameObject.AddComponent<SpriteOutlineController>();
            // The location is held as object so the reflective sets below act on the same instance
            // that goes into the dictionary, which matters if TeleportLocation is a value type.
            object location = new TeleporterMapFeature.TeleportLocation();
            Fields.Set(location, "interactableObject", pad);
            // It is enabled in no game mode by default, so SetFeature(true) leaves the pad
            // inactive until TeleporterSetActive turns it on.
            Fields.Set(location, "enabledInGamemodeByDefault", new EGameMode[0]);
            Fields.Set(feature, "teleporters", new SerializableDictionary<string, TeleporterMapFeature.TeleportLocation>
                { ["ES_GarageUp"] = (TeleporterMapFeature.TeleportLocation)location });
            go.SetActive(true);
            var local = Frames.Inactive("local player").AddComponent<PlayerController>();
            local.IsLocal = true;
            try
            {
                feature.SetFeature(true);
                Assert.False(pad.gameObject.activeSelf);
                feature.TeleporterSetActive("ES_GarageUp", true);
                Assert.True(pad.gameObject.activeSelf);
                // Hovering the pad with the local player outlines it.
                pad.OnHover.Invoke(new List<PlayableEntity> { local });
                Assert.True(outline.IsOutlined);
            }
            finally
            {
                foreach (var obj in new Object[] { go, pad.gameObject, local.gameObject })
                    Object.DestroyImmediate(obj);
            }
        }
    
        [Fact]
        public void ADoorTriggeredOnceItsTimerHasRunShutsThatDoorOnEveryClient()
        {
            PhotonNetwork.OfflineMode = true;
            PhotonNetwork.CreateRoom("eagleton-room");
            var reference = new GameObject("cleanser view").AddComponent<CleansePlayerIOReference>();
            var go = Frames.Inactive("pressurized doors");
            var doors = go.AddComponent<EagletonPressurizedDoors>();
            var timer = go.AddComponent<SmartTimer>();
            // PressurizedDoor is a private nested type, so the door, and the
            // SerializableDictionary<EEagletonEvent, PressurizedDoor> holding it, are built by
            // reflection.
            Type doorType = typeof(EagletonPressurizedDoors).GetNestedType("PressurizedDoor", System.Reflection.BindingFlags.NonPublic);
            object door = Activator.CreateInstance(doorType);
            var animator = go.AddComponent<Animator>();
            var collider = go.AddComponent<BoxCollider2D>();
            doorType.GetField("animator").SetValue(door, animator);
            doorType.GetField("collider").SetValue(door, collider);
            var table = Activator.CreateInstance(typeof(SerializableDictionary<,>).MakeGenericType(typeof(EEagletonEvent), doorType));
            table.GetType().GetMethod("Add", new[] { typeof(EEagletonEvent), doorType }).Invoke(table, new[] { EEagletonEvent.PRESSURIZED_DOOR_IO, door });
            Fields.Set(doors, "doors", table);
            go.SetActive(true);
            try
            {
                // At map start the door is open, with animator Open true and its collider
                // disabled.
                doors.OnMapStart();
                Assert.True(animator.GetBool("Open"));
                Assert.False(collider.enabled);

                timer.StartTimer();
                Frames.Wait(0.5f);
                // Half a second into the timer, the trigger is accepted but the door stays open.
                Assert.True(doors.OnEvent(EEagletonEvent.PRESSURIZED_DOOR_IO, new object[0]));
                Assert.True(animator.GetBool("Open"));

                // After 1.5 s in all, the trigger shuts the door, turning Open false and the
                // collider on, and the timer goes back to 0.
                Frames.Wait(1f);
                doors.OnEvent(EEagletonEvent.PRESSURIZED_DOOR_IO, new object[0]);
                Assert.False(animator.GetBool("Open"));
                Assert.True(collider.enabled);
                Assert.Equal(0, timer.localTimer);
            }
            finally
            {
                PhotonNetwork.LeaveRoom();
                PhotonNetwork.OfflineMode = false;
                Object.DestroyImmediate(reference.gameObject);
                Object.DestroyImmediate(go);
            }
        }
    
        [Fact]
        public void OnceTheGameHasLoadedTurningCorruptionOnSwitchesTheMapsCorruptionMode()
        {
            var root = new GameObject("eagleton").AddComponent<RootEagleton>();
            var corruption = new GameObject("corruption").AddComponent<EagletonCorruptionHandler>();
            try
            {
                EngineLoop.RunFrame();
                // Before the round-start event, turning visual corruption on leaves the map out of
                // corruption mode.
                game.MapController.SetVisualCorruption(true, false);
                Assert.False(root.InCorruptionMode);

                game.OnRoundStartEvent(true);
                game.MapController.SetVisualCorruption(true, false);
                Assert.True(root.InCorruptionMode);
            }
            finally
            {
                Object.DestroyImmediate(corruption.gameObject);
                Object.DestroyImmediate(root.gameObject);
            }
        }
    
        [Fact]
        public void PhonesTakeInputForFiveSecondsEachRoundAndKnowWhoHoldsThem()
        {
            var go = Frames.Inactive("phones");
            var handler = go.AddComponent<global::Handlers.GameHandlers.SpecialBehaviour.EagletonPhoneHandler>();
            var phones = new[] { Frames.Inactive("phone 0").AddComponent<PhoneIO>(), Frames.Inactive("phone 1").AddComponent<PhoneIO>() };
            Fields.Set(handler, "phones", phones);
            go.SetActive(true);
            try
            {
                EngineLoop.RunFrame();
                // At map start phone 1 takes input, and 5.1 s of frames ends it.
                handler.OnMapStart();
                Assert.True(phones[1].InputEnabled);
                Frames.Wait(5.1f);
                Assert.False(phones[1].InputEnabled);

                handler.StartRound();
                // The arguments are phone index 0, user p1, a role string and true for entering;
                // the user is recorded and that phone takes input.
                Assert.True(handler.OnEvent(EEagletonEvent.SET_USERS_IN_PHONE, new object[] { 0, "p1", "Police", true }));
                Assert.Equal("p1", handler.UsersInPhone[0]);
                Assert.True(phones[0].InputEnabled);

                // Leaving clears the user to an empty string and turns phone 0 off, while phone 1
                // stays on from StartRound.
                handler.OnEvent(EEagletonEvent.SET_USERS_IN_PHONE, new object[] { 0, "p1", "Police", false });
                Assert.Equal("", handler.UsersInPhone[0]);
                Assert.False(phones[0].InputEnabled);
                Assert.True(phones[1].InputEnabled);

                // A meeting turns phone 1's input off.
                handler.OnMeetingStart();
                Assert.False(phones[1].InputEnabled);
            }
            finally
            {
                Object.DestroyImmediate(go);
                foreach (var phone in phones) Object.DestroyImmediate(phone.gameObject);
            }
        }
    }
}
