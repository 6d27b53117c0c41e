/*
 * Runs the sarcophagus panel through the shared panel kit. Opening interaction gives the audio
 * source the door sound within 0.1 s. Opening the door hides the closed picture, shows the open
 * one and starts playback. The task is expected to complete only after about another second.
 */
using Tests.Prefabs;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class OpenSarcophagusTests
    {
        [Fact]
        public void OpeningThePanelReadiesTheDoorSoundAndOpeningTheDoorSwapsItsPictures()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<OpenSarcophagus>(out var go);
            var door = kit.Image("door", go.transform);
            var openDoor = kit.Image("open door", go.transform);
            openDoor.gameObject.SetActive(false);
            // Compared by reference with the source's clip after the panel opens.
            var sound = new AudioClip { samples = 44100 };
            Set(panel, "door", door);
            Set(panel, "openDoor", openDoor);
            Set(panel, "openDoorSfx", sound);
            var round = kit.TaskFor(go);

            round.ToggleInteract();
            Frames.Wait(0.1f);
            Assert.Same(sound, go.GetComponent<AudioSource>().clip);
            panel.OpenDoor();
            Assert.False(door.gameObject.activeSelf);
            Assert.True(openDoor.gameObject.activeSelf);
            Assert.True(go.GetComponent<AudioSource>().isPlaying);
            // Completion is not immediate on opening the door; it is false at once and true after
            // 1.1 s more.
            Assert.False(round.IsCompleted);
            Frames.Wait(1.1f);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
