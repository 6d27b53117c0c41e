/*
 * Checks that another player's voice volume follows line of sight. A speaker goes on the second
 * player, and a voice chat manager with a Photon Voice handler and a fog-of-war object are built
 * inactive. They are switched on only after the players are placed. The speaker's volume is then
 * read after a few frames each time a wall comes and goes and when deafening is turned on.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Photon.Voice.Unity;
using Tests.Roles;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Vision
{
    public class VoiceInViewTests
    {
        [Fact]
        public void AnotherPlayerIsHeardFadingWithDistanceWhileInViewAndSilentBehindAWallOrWhenDeafened()
        {
            var stage = new RoleStage("voice in view", 1);
            // Everything created outside the stage is listed here so the finally block can destroy
            // it even when an assertion fails.
            var parts = new List<Object>();
            try
            {
                Speaker speaker = Parts.Child(stage.Players[1], "speaker").AddComponent<Speaker>();
                var voice = Frames.Inactive("voice");
                parts.Add(voice);
                VoiceChatManager manager = voice.AddComponent<VoiceChatManager>();
                var photonVoice = Parts.Child(manager, "photon voice").AddComponent<PhotonVoiceChatHandler>();
                Set(photonVoice, "recorder", Parts.Child(photonVoice, "recorder").AddComponent<Recorder>());
                Set(manager, "voiceChatHandlers", new Utilities.SerializableDictionary<ChatTypes.VoiceChatType, VoiceChatHandler> { { ChatTypes.VoiceChatType.PhotonVoice, photonVoice } });
                var fogObject = Frames.Inactive("fog");
                parts.Add(fogObject);
                FogOfWar fog = fogObject.AddComponent<FogOfWar>();
                Set(fog, "meshFilter", fogObject.AddComponent<MeshFilter>());
                Set(fog, "polygon", fogObject.AddComponent<PolygonCollider2D>());
                fogObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                Host.StartSettings.Apply(fog);
                EngineLoop.RunFrame(); // the players take their spawn place on their first frame
                stage.Place(0f, 4f);
                voice.SetActive(true);
                fogObject.SetActive(true);
                EngineLoop.Run(5);
                // The volume is compared to two decimal places, so small float drift in the fade
                // does not fail the test.
                Assert.Equal(0.5f, speaker.Volume, 2);

                var wall = new GameObject("wall") { layer = LayerMask.NameToLayer("Walls") };
                parts.Add(wall);
                wall.transform.position = new Vector3(2f, 0f, 0f);
                // A thin, tall collider on the Walls layer, placed between the two players, cuts
                // their line of sight.
                wall.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 6f);
                EngineLoop.Run(3);
                Assert.Equal(0f, speaker.Volume);

                Object.DestroyImmediate(wall);
                EngineLoop.Run(3);
                Assert.Equal(0.5f, speaker.Volume, 2);

                // Deafening mutes the speaker even with nothing in the way.
                manager.UpcomingIsDeafen = true;
                EngineLoop.Run(2);
                Assert.Equal(0f, speaker.Volume);
                Assert.Empty(stage.Errors);
            }
            finally
            {
                foreach (Object part in parts)
                    if (part != null) Object.DestroyImmediate(part);
                stage.Dispose();
            }
        }
    }
}
