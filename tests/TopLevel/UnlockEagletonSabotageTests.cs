/*
 * Checks the gem unlock panel. Opening it picks a four-gem sequence and plays it back, lighting
 * one highlight about every 0.9 seconds, then clears the highlights and takes clicks. Clicks are
 * matched against the sequence in order through a click index. A wrong gem closes the panel
 * without completing the task, and reopening picks a new sequence that completes it when clicked
 * in order. A player input with a Task map holding a gamepad Rotate action is active before the
 * panel opens.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class UnlockEagletonSabotageTests
    {
        [Fact]
        public void OpenedTheGemsShowTheirSequenceANoteEvery09SecondsThenTakeInputAndAWrongGemClosesThePanel()
        {
            using var kit = new PanelKit();
            var input = kit.Keep(Frames.Inactive("player input")).AddComponent<PlayerInput>();
            input.actions = InputActionAsset.FromJson("{\"maps\":[{\"name\":\"Task\",\"actions\":[{\"name\":\"Rotate\",\"type\":\"Value\"}],\"bindings\":[{\"path\":\"<Gamepad>/leftStick\",\"action\":\"Rotate\"}]}]}");
            input.currentActionMap = input.actions.FindActionMap("Task");
            input.gameObject.SetActive(true);
            var panel = kit.Panel<UnlockEagletonSabotage>(out var go);
            var gems = Enumerable.Range(0, 4).Select(i => kit.Image("gem" + i, go.transform)).ToArray();
            var highlights = Enumerable.Range(0, 4).Select(i => kit.Image("gem highlight" + i, go.transform)).ToArray();
            foreach (var h in highlights) h.gameObject.SetActive(false);
            Set(panel, "gems", gems);
            Set(panel, "gemHighlights", highlights);
            Set(panel, "sfx", Enumerable.Range(0, 4).Select(_ => new AudioClip()).ToArray());
            Set(panel, "gamepadHelper", kit.Keep(Frames.Inactive("gamepad helper")).AddComponent<GamepadTaskHelper>());
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var sequence = (int[])Get(panel, "patternSequence");
            Assert.Equal(4, sequence.Length);

            // After two frames the first gem of the sequence is lit.
            EngineLoop.Run(2);
            Assert.True(highlights[sequence[0]].gameObject.activeSelf);
            // By about two seconds three notes have played, and input is still closed.
            Frames.Wait(2f);
            Assert.All(sequence.Take(3), g => Assert.True(highlights[g].gameObject.activeSelf));
            Assert.False((bool)Get(panel, "interactable"));
            // By about 3.8 seconds the playback is over: input opens and all highlights are off.
            Frames.Wait(1.8f);
            Assert.True((bool)Get(panel, "interactable"));
            Assert.All(highlights, h => Assert.False(h.gameObject.activeSelf));

            panel.ClickGem(sequence[0]);
            panel.ClickGem(sequence[1]);
            Assert.Equal(2, (int)Get(panel, "clickPatternIndex"));
            EngineLoop.Run(2);
            Assert.True(go.activeInHierarchy);
            // Adding one modulo 4 always gives a gem other than the expected third one, so this
            // click is always wrong.
            panel.ClickGem((sequence[2] + 1) % 4);
            EngineLoop.Run(2);
            Assert.False(go.activeInHierarchy);
            Assert.False(round.IsCompleted);

            // Opened again on a new sequence, the gems clicked in its order unlock it.
            round.ToggleInteract();
            sequence = (int[])Get(panel, "patternSequence");
            // Four seconds covers the whole playback before the clicks.
            Frames.Wait(4f);
            foreach (int gem in sequence) panel.ClickGem(gem);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
