/*
 * Tests the two IntercomHandler variants inside a PanelKit task panel. A Retro intercom counts one
 * intercom broadcast as soon as its button is pressed. While held, it shows the pressed sprite and
 * plays the second sound; on release it returns to the first sprite and stops sounding. Its task
 * can close on its own throughout. A Space intercom starts with a press-to-start prompt and cannot
 * auto-close until a full press and release, which also counts one broadcast.
 */
using System;
using TMPro;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class IntercomHandlerTests
    {
        /// <summary>
        /// Builds an intercom with every serialized reference filled. IntercomType is a private
        /// nested enum, so it is found by reflection and parsed from the given name; Enum.Parse
        /// throws if the name is not a member.
        /// </summary>
        static IntercomHandler Intercom(PanelKit kit, string type, out GameObject go)
        {
            var intercom = kit.Panel<IntercomHandler>(out go);
            Set(intercom, "intercomType", Enum.Parse(typeof(IntercomHandler).GetNestedType("IntercomType", System.Reflection.BindingFlags.NonPublic), type));
            Set(intercom, "screenText", kit.Text("screen", go.transform));
            Set(intercom, "button", kit.Image("button", go.transform));
            // Index 0 is the released sprite and index 1 the pressed one; for the light colors,
            // green at index 0 is the starting color checked below.
            Set(intercom, "buttonSprites", new[] { new Sprite(), new Sprite() });
            Set(intercom, "lightImage", kit.Image("light", go.transform));
            Set(intercom, "lightColors", new[] { Color.green, Color.red });
            // Three clips with sample data; pressing the button puts clip 1 on the audio source.
            intercom.sfx = new[] { new AudioClip { samples = 1000 }, new AudioClip { samples = 1000 }, new AudioClip { samples = 1000 } };
            intercom.audioSource = go.GetComponent<AudioSource>();
            return intercom;
        }

        [Fact]
        public void ARetroIntercomBroadcastsWhilePressedAndASpaceOneOnItsPressAndClosesAfterItsRelease()
        {
            using var kit = new PanelKit();
            var retro = Intercom(kit, "Retro", out var go);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Broadcast counts are compared against this baseline because the broadcaster is a
            // shared instance that may already hold counts.
            int broadcasts = BroadcasterHandler.instance.GetBroadcastCount(BroadcasterHandler.BroadcastType.Intercom);
            var button = (Image)Get(retro, "button");
            var sprites = (Sprite[])Get(retro, "buttonSprites");

            Assert.Equal(Color.green, ((Image)Get(retro, "lightImage")).color);
            Assert.True(round.CanAutoClose);
            retro.ButtonPressed();
            Assert.Equal(broadcasts + 1, BroadcasterHandler.instance.GetBroadcastCount(BroadcasterHandler.BroadcastType.Intercom));
            Assert.Same(sprites[1], button.sprite);
            Assert.Same(retro.sfx[1], retro.audioSource.clip);
            Assert.True(retro.audioSource.isPlaying);
            retro.ButtonReleased();
            Assert.Same(sprites[0], button.sprite);
            Assert.False(retro.audioSource.isPlaying);

            var space = Intercom(kit, "Space", out var spaceGo);
            var spaceRound = kit.TaskFor(spaceGo);
            spaceRound.ToggleInteract();
            Assert.Equal("PRESS BUTTON TO START", ((TMP_Text)Get(space, "screenText")).text);
            Assert.False(spaceRound.CanAutoClose);
            space.ButtonPressed();
            space.ButtonReleased();
            Assert.Equal(broadcasts + 2, BroadcasterHandler.instance.GetBroadcastCount(BroadcasterHandler.BroadcastType.Intercom));
            Assert.True(spaceRound.CanAutoClose);
            kit.NoErrors();
        }
    }
}
