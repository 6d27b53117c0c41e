/*
 * DoNotDisturbPanelHandler registers itself as Instance when enabled. OpenPanel(1) sets the sign
 * text key "Game.DND_1", blocks the player's toggle, plays the flip sound, and leaves
 * TutorialDND's ChosenDND false. ToggleDND then sets the player's teleporter door to 1. The
 * player's death unblocks the toggle, sets the text to "null" and clears the audio clip within one
 * frame. The TutorialDND object is destroyed in the finally block along with the sign.
 */
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class DoNotDisturbPanelHandlerTests
    {
        [Fact]
        public void OpeningTheSignShowsTheDoorsTextAndBlocksTheLeverUntilThePlayerDiesWhichClosesIt()
        {
            using var stage = new LocalPlayerStage("dnd-room");
            GameObject go = Frames.Inactive("dnd");
            var sign = go.AddComponent<DoNotDisturbPanelHandler>();
            sign.signText = Parts.Child(sign, "text").AddComponent<TextMeshProUGUI>();
            sign.source = go.AddComponent<AudioSource>();
            sign.flipClip = new AudioClip { samples = 44100 };
            go.SetActive(true);
            try
            {
                Assert.Same(sign, DoNotDisturbPanelHandler.Instance);
                sign.OpenPanel(1);
                Assert.Equal("Game.DND_1", sign.signText.text);
                Assert.True(stage.Player.isToggleBlocked);
                Assert.True(sign.source.isPlaying);
                Assert.False(TutorialDND.Instance.ChosenDND);
                // Three frames later the toggle is still blocked; only death releases it.
                EngineLoop.Run(3);
                Assert.True(stage.Player.isToggleBlocked);

                // The door number given to OpenPanel becomes the player's current teleporter door.
                sign.ToggleDND();
                Assert.Equal(1, stage.Player.targetQuery.currentLocalPlayerTeleporterDoor);
                stage.Player.IsDead = true;
                // One frame after death, the sign has closed and reset its text and clip.
                EngineLoop.Run(1);
                Assert.False(stage.Player.isToggleBlocked);
                Assert.Equal("null", sign.signText.text);
                Assert.Null(sign.source.clip);
            }
            finally
            {
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(TutorialDND.Instance.gameObject);
            }
        }
    }
}
