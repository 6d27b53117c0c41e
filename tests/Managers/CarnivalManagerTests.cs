/*
 * Tests of the carnival map manager, built by hand rather than loaded from a scene. Carnival()
 * assembles the manager on an inactive object, fills its private references (popcorn panels,
 * wheel, concussion volume, voice mixer, ticket display, rollercoaster) through reflection, and
 * only then activates it. Each test places the map in a MapScene with one or two players, calls
 * the map's hooks in game order (OnMapLoad, then start, round, wheel or event calls), and checks
 * players, displays and effects. The finally block destroys the map before the using statement
 * disposes the MapScene.
 */
using System.Collections.Generic;
using Assets.Scripts.Managers.GameManagers.Maps.Carnival;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using TMPro;
using Prefabs.UI.Task_Panels.Carnival;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Managers
{
    public class CarnivalManagerTests
    {
        /// <summary>The carnival map as its scene holds it: the manager, its two popcorn panels, the wheel, the concussion volume and voice mixer.</summary>
        static CarnivalManager Carnival()
        {
            // The object is kept inactive while the private fields are filled, and it is activated
            // only at the end of Carnival(), so the components set themselves up with every
            // reference already in place.
            var go = Frames.Inactive("carnival");
            var map = go.AddComponent<CarnivalManager>();
            // Each name is both the object's name and the name of the manager field it fills, so
            // Set(map, name, popcorn) fills the field of the same name.
            foreach (string name in new[] { "makePopcornIO_1", "makePopcornIO_2" })
            {
                var popcorn = Frames.Inactive(name).AddComponent<MakePopcorn_IO>();
                Set(popcorn, "animator", popcorn.gameObject.AddComponent<Animator>());
                var cook = new GameObject("cook"); cook.AddComponent<Image>(); Set(popcorn, "cookButton", cook.AddComponent<Button>());
                Set(map, name, popcorn);
            }
            var wheel = Frames.Inactive("wheel").AddComponent<WheelOfEffects_IO>();
            Set(wheel, "wheel", new GameObject("fill").AddComponent<Image>());
            Set(wheel, "spinFunction", new ExponentialSpinFunction());
            Set(wheel, "spinButton", new GameObject("spin").AddComponent<Button>());
            Set(map, "wheelOfEffectsIO", wheel);
            var volume = new GameObject("concussion").AddComponent<Volume>();
            volume.profile.components.Add(ScriptableObject.CreateInstance<Vignette>());
            Set(map, "concussionVolume", volume);
            // The group gets its own AudioMixer, because the concussion test reads the cutoff
            // parameter from this group's audioMixer.
            Set(map, "concussedVoiceMixer", new AudioMixerGroup { audioMixer = new AudioMixer() });
            map.lobby.background.camMap = new GameObject("map camera").AddComponent<Camera>();
            // The ticket display is read, filled and then written back, so the manager holds the
            // filled display even when Get returns a copy of it.
            object display = Get(map, "ticketDisplay");
            Set(display, "background", new GameObject("ticket background").AddComponent<Image>());
            Set(display, "ticketNumberText", new GameObject("ticket number").AddComponent<TextMeshProUGUI>());
            Set(map, "ticketDisplay", display);
            var ride = new GameObject("rollercoaster").AddComponent<RollercoasterMapFeature>();
            // The ride starts at the north platform, which is the state the map tests expect once
            // a carnival game has started.
            ride.SetIsAtNorthPlatform(true);
            Set(map, "rollercoasterFeature", ride);
            go.SetActive(true);
            return map;
        }

        /// <summary>
        /// Reads the named Component field of the ticket display and returns its GameObject, for
        /// the text and visibility checks.
        /// </summary>
        static GameObject Display(CarnivalManager map, string part) => ((Component)Get(Get(map, "ticketDisplay"), part)).gameObject;

        [Fact]
        public void TicketsGoToTheSpinnerAndShowOnceMoreThanHalfThePlayersHoldSomeAndLaterRoundsAddOne()
        {
            var map = Carnival();
            using var stage = new MapScene(map, 2);
            try
            {
                // Tickets given before the game starts; the test checks that OnMapStart clears
                // them.
                stage.Players[1].character.tickets = 3;
                map.OnMapLoad();
                map.OnMapStart();
                Assert.Equal(0, stage.Players[1].character.tickets);

                // A successful GainTickets spin gives the local player 2 tickets and writes "2" to
                // the display. The background stays hidden, because only 1 of the 2 players holds
                // tickets, and that is not more than half.
                map.WheelOfEffects_OnSpinAttempt(true, EWheelEffects.GainTickets);
                Assert.Equal(2, stage.Local.character.tickets);
                Assert.Equal(2, map.Ticket_GetCurrentNumberOfLocalTickets());
                Assert.Equal("2", Display(map, "ticketNumberText").GetComponent<TextMeshProUGUI>().text);
                Assert.False(Display(map, "background").activeSelf);

                // A failed spin changes nothing. OnRoundStart(true) leaves the count at 2.
                map.WheelOfEffects_OnSpinAttempt(false, EWheelEffects.GainTickets);
                map.OnRoundStart(true);
                Assert.Equal(2, stage.Local.character.tickets);
                // Now both players (2 of 2) hold tickets, so OnRoundStart(false) adds one (2 → 3)
                // and shows the background and the number.
                stage.Players[1].character.tickets = 1;
                map.OnRoundStart(false);
                Assert.Equal(3, stage.Local.character.tickets);
                Assert.True(Display(map, "background").activeSelf);
                Assert.True(Display(map, "ticketNumberText").activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(map.gameObject);
            }
        }

        [Fact]
        public void APartyTakesEachLivingPlayerOnceAndLetsThemLeave()
        {
            var map = Carnival();
            using var stage = new MapScene(map, 2);
            try
            {
                map.OnMapLoad();
                // The list is fetched once by reference, so the later asserts see the manager's
                // own additions and removals.
                var partied = (List<EntityReference>)Get(map, "partiedPlayers");
                map.WheelOfEffects_OnSpinAttempt(true, EWheelEffects.GlobalParty);
                map.WheelOfEffects_OnGlobalParty(stage.Local);
                Assert.Single(partied);
                Assert.Same(stage.Local, partied[0].player);

                // A dead player is not added, so the list keeps only the local player's single
                // entry.
                stage.Players[1].IsDead = true;
                map.WheelOfEffects_OnGlobalParty(stage.Players[1]);
                Assert.Single(partied);

                map.WheelOfEffects_OnGlobalPartyRemove(stage.Local);
                Assert.Empty(partied);
            }
            finally
            {
                Object.DestroyImmediate(map.gameObject);
            }
        }

        [Fact]
        public void ASpeedBoostLastsUntilTheNextMeeting()
        {
            var map = Carnival();
            using var stage = new MapScene(map, 1);
            try
            {
                map.OnMapLoad();
                map.WheelOfEffects_OnSpinAttempt(true, EWheelEffects.SpeedBoost);
                // Half a second of frames lets the boost start before IsBoosted is checked.
                Frames.Wait(0.5f);
                Assert.True(map.WheelOfEffects_IsBoosted());
                // The boost's end takes the local player's body out of its slide.
                var anim = stage.Local.character.visual.gameObject.AddComponent<GlobalAnimation>();
                anim.status = GlobalAnimation.PlayerState.Sliding;

                map.OnMapGenericMeetingStart();
                Assert.False(map.WheelOfEffects_IsBoosted());
                Assert.Equal(GlobalAnimation.PlayerState.None, anim.status);
            }
            finally
            {
                Object.DestroyImmediate(map.gameObject);
            }
        }

        [Fact]
        public void LitterLiesAtItsPlaceAndIsHiddenForTheRoomDestroyedByPlaceOrClearedWithTheIOs()
        {
            var map = Carnival();
            using var stage = new MapScene(map, 1);
            var prefabs = new LitterPickup[2];
            for (int i = 0; i < 2; i++)
            {
                prefabs[i] = new GameObject("litter prefab").AddComponent<LitterPickup>();
                prefabs[i].gameObject.AddComponent<SpriteRenderer>();
                // The prefabs start with no position (-1). The test only checks the position of
                // the placed copies.
                prefabs[i].positionIndex = -1;
            }
            var spawns = new[] { new GameObject("spawn 0").transform, new GameObject("spawn 1").transform };
            // Spawn 0 stays at the origin and spawn 1 is moved, so the position check can tell the
            // two apart.
            spawns[1].position = new Vector3(4f, 2f, 0f);
            Set(map, "litterPrefabs", prefabs);
            Set(map, "litterSpawns", spawns);
            try
            {
                map.OnMapLoad();
                // Positions {0,1,5} are paired with prefab indices {1,0,0}. The name is built from
                // position then index: position 1 with prefab 0 gives "Litter 10", and position 0
                // with prefab 1 gives "Litter 01". Position 5 has no spawn (there are only two),
                // so nothing is placed there.
                map.Litter_CreateLitter(new[] { 0, 1, 5 }, new[] { 1, 0, 0 });
                var atOne = map.Litter_GetLitterInPosition(1);
                Assert.Equal("Litter 10", atOne.name);
                Assert.Equal(new Vector3(4f, 2f, 0f), atOne.transform.position);
                Assert.Equal("Litter 01", map.Litter_GetLitterInPosition(0).name);
                Assert.Null(map.Litter_GetLitterInPosition(5));

                // Disabling hides the sprite but keeps the object. After it is destroyed, new
                // litter at the same position is still hidden, so the manager remembers that the
                // position is disabled.
                map.Litter_DisableLitterInPosition(0);
                Assert.False(map.Litter_GetLitterInPosition(0).GetComponent<SpriteRenderer>().enabled);
                map.Litter_DestroyLitterInPosition(0);
                // Destroy only takes effect at the end of a frame, so a frame runs before the
                // position is checked or filled again.
                EngineLoop.RunFrame();
                map.Litter_CreateLitter(0, 0);
                Assert.False(map.Litter_GetLitterInPosition(0).GetComponent<SpriteRenderer>().enabled);

                map.Litter_DestroyLitterInPosition(1);
                EngineLoop.RunFrame();
                Assert.Null(map.Litter_GetLitterInPosition(1));
                // ResetIOs clears the remaining litter, and the position reads null after one more
                // frame.
                map.ResetIOs();
                EngineLoop.RunFrame();
                Assert.Null(map.Litter_GetLitterInPosition(0));
            }
            finally
            {
                // The spawns are not children of the map, so they are destroyed on their own.
                foreach (var obj in new Object[] { map.gameObject, spawns[0].gameObject, spawns[1].gameObject }) Object.DestroyImmediate(obj);
            }
        }

        [Fact]
        public void EventsReachTheModuleOnceTheMapIsLoadedAndAConcussionsHeadEffectComesAndGoes()
        {
            var map = Carnival();
            using var stage = new MapScene(map, 1);
            var ride = map.GetRollercoasterFeature();
            // The body parts are placed under the local player with a Head part, which is where
            // the concussion effect attaches its handler.
            var parts = new GameObject("body parts").AddComponent<BodyPartHandler>();
            parts.transform.SetParent(stage.Local.transform);
            var head = new GameObject("head").AddComponent<global::Handlers.GameHandlers.PlayerHandlers.BodyPart>();
            head.type = BodyPartType.Head;
            head.transform.SetParent(parts.transform);
            // A separate CameraHandler exists so the test can read the listener range the
            // concussion sets. It is not under the map, so the finally block destroys it as well.
            var camera = new GameObject("camera").AddComponent<CameraHandler>();
            try
            {
                // This event arrives before OnMapLoad and is ignored (speed stays 0). The same
                // event after loading sets the ride's speed index to 3.
                map.OnMapEventReceive(new object[] { ECarnivalEvent.ROLLERCOASTER_SPEED_UP, ride, 3 });
                Assert.Equal(0, ride.speedIndex);
                map.OnMapLoad();
                map.OnMapEventReceive(new object[] { ECarnivalEvent.ROLLERCOASTER_SPEED_UP, ride, 3 });
                Assert.Equal(3, ride.speedIndex);

                map.OnMapEventReceive(new object[] { ECarnivalEvent.EFFECT_CONCUSSION_START });
                Assert.NotNull(head.GetComponentInChildren<CarnivalConcussionFXHandler>());
                Assert.Equal(10f, camera.ListenerRange);
                map.OnMapEventReceive(new object[] { ECarnivalEvent.EFFECT_CONCUSSION_END });
                // The effect handler is removed with Destroy, so a frame must run before it reads
                // as gone.
                EngineLoop.RunFrame();
                Assert.Null(head.GetComponentInChildren<CarnivalConcussionFXHandler>());
            }
            finally
            {
                Object.DestroyImmediate(map.gameObject);
                Object.DestroyImmediate(camera.gameObject);
            }
        }

        [Fact]
        public void AWheelConcussionMufflesVoicesAndFadesItsVignetteOnTheLoopUntilItIsOver()
        {
            var map = Carnival();
            using var stage = new MapScene(map, 2);
            var voices = new AudioSource[2];
            for (int i = 0; i < 2; i++)
            {
                // Each player gets a body whose SampleAudioSource is the voice that the concussion
                // reroutes and later restores.
                stage.Players[i].Body2D = stage.Players[i].gameObject.AddComponent<PlayerBody>();
                stage.Players[i].Body2D.SampleAudioSource = voices[i] = stage.Players[i].gameObject.AddComponent<AudioSource>();
            }
            // These are the two mix groups the voices return to when the concussion ends, one for
            // the local player and one for the others.
            SoundManager.Instance.localPlayerMix = new AudioMixerGroup();
            SoundManager.Instance.reverbFilteredLocalPlayerNonLocalMix = new AudioMixerGroup();
            // The group is taken before loading, so Assert.Same can check that both voices were
            // routed to this exact object.
            var concussed = (AudioMixerGroup)Get(map, "concussedVoiceMixer");
            try
            {
                map.OnMapLoad();
                var vignette = ((Volume)Get(map, "concussionVolume")).profile.components[0] as Vignette;
                var mixer = ((AudioMixerGroup)Get(map, "concussedVoiceMixer")).audioMixer;
                Assert.False(map.WheelOfEffects_IsConcussed());
                Assert.False(vignette.active);

                map.WheelOfEffects_OnSpinAttempt(true, EWheelEffects.Concussion);
                Assert.True(map.WheelOfEffects_IsConcussed());
                Assert.Same(concussed, voices[0].outputAudioMixerGroup);
                Assert.Same(concussed, voices[1].outputAudioMixerGroup);
                // One second into the effect, the vignette is on at an intensity between 0.8 and
                // 0.9, and the voice cutoff sits between just above 800 and 2000.
                Frames.Wait(1f);
                Assert.True(vignette.active);
                Assert.InRange(vignette.intensity.value, 0.8f, 0.9f);
                mixer.GetFloat("ConcussedCutoffFreq", out float cutoff);
                Assert.InRange(cutoff, 800f * 1.002f, 2000f);
                // At 2.2 seconds the vignette's fade has finished: it is off and its intensity is
                // back at 1, though the concussion itself lasts until ConcussionOver.
                Frames.Wait(1.2f);
                Assert.False(vignette.active);
                Assert.Equal(1f, vignette.intensity.value);

                map.WheelOfEffects_ConcussionOver();
                Assert.False(map.WheelOfEffects_IsConcussed());
                // Restoring sends the local player's voice back to LocalPlayerMix and the other
                // player's voice to the reverb-filtered mix.
                Assert.Same(SoundManager.LocalPlayerMix, voices[0].outputAudioMixerGroup);
                Assert.Same(SoundManager.ReverbFilteredLocalPlayerNonLocalMix, voices[1].outputAudioMixerGroup);
            }
            finally
            {
                Object.DestroyImmediate(map.gameObject);
            }
        }

        [Fact]
        public void TheMovingCartsSoundPansTowardTheSideItIsOn()
        {
            var map = Carnival();
            using var stage = new MapScene(map, 1);
            // An AudioManager is created and the local player is given a BindableSprite before the
            // ride's sound starts.
            var audio = new GameObject("audio").AddComponent<AudioManager>();
            var ride = map.GetRollercoasterFeature();
            stage.Local.gameObject.AddComponent<BindableSprite>();
            var cart = new GameObject("cart sound");
            var source = cart.AddComponent<AudioSource>();
            Set(ride, "soundGenerationPosition", cart.transform);
            Set(ride, "audioSource", source);
            try
            {
                ride.SetCartIsMoving(true);
                cart.transform.position = stage.Local.transform.position + Vector3.right;
                // Two seconds of frames give the pan time to settle: with the cart one unit to the
                // right, it should read between 0.9 and 1.
                Frames.Wait(2f);
                Assert.InRange(source.panStereo, 0.9f, 1f);
                cart.transform.position = stage.Local.transform.position + Vector3.left;
                Frames.Wait(2f);
                Assert.InRange(source.panStereo, -1f, -0.9f);
            }
            finally
            {
                // The cart is stopped before the objects are destroyed.
                ride.SetCartIsMoving(false);
                Object.DestroyImmediate(map.gameObject);
                Object.DestroyImmediate(audio.gameObject);
                Object.DestroyImmediate(cart);
            }
        }
    }
}
