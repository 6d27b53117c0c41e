using System.Linq;
using Prefabs.UI.Task_Panels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.Prefabs
{
    /// <summary>The panels of issue 38 whose slips are mended, each won by the player's moves through its own code.</summary>
    public class MendedPanelTests
    {
        static GamepadTaskHelper Helper(PanelKit kit) => Parts.Lists(kit.Keep(Frames.Inactive("helper")).AddComponent<GamepadTaskHelper>());

        [Fact]
        public void TuningIntoStationTheRightKnobHalfATurnAndTheLeftAWholeOneTuneTheStationTheRightAloneDoesNot()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<TuningIntoStation_IO>(out var go);
            var right = kit.Rect("knob_right", go.transform).gameObject;
            var left = kit.Rect("knob_left", go.transform).gameObject;
            var screen = kit.Rect("screen", go.transform).gameObject;
            Set(panel, "knobR", right);
            Set(panel, "knobL", left);
            Set(panel, "solutionR", kit.Rect("dial", go.transform).gameObject);
            Set(panel, "lineR", kit.Rect("line right", go.transform).gameObject);
            Set(panel, "lineL", kit.Rect("line left", go.transform).gameObject);
            Set(panel, "screen", screen);
            Set(panel, "musicAudioSource", go.GetComponent<AudioSource>());
            Set(panel, "gamepadTaskHelper", Helper(kit));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            Assert.False(screen.activeSelf);

            void Turn(GameObject knob, params float[] angles)
            {
                foreach (float angle in angles)
                {
                    knob.transform.localEulerAngles = new Vector3(0, 0, angle);
                    EngineLoop.Run(4);
                }
            }

            // The right knob turned by half a turn (100 + 50 + 31 degrees): not tuned while the left is untouched.
            Turn(right, 100);
            panel.GrabKnob(right);
            Turn(right, 200, 250, 219);
            Assert.False(task.IsComplete);

            // The left knob a wrong way (its total not a whole turn): still not tuned.
            Turn(left, 100);
            panel.GrabKnob(left);
            Turn(left, 110);
            Assert.False(task.IsComplete);
            Turn(left, 101);
            Assert.False(task.IsComplete);
            panel.ReleaseKnob();
            Assert.False(task.IsComplete);

            // Held again (the right knob's total stays), the left knob's total comes to 0: -1, +10, +9, then -18.
            Turn(left, 50);
            panel.GrabKnob(right);
            panel.GrabKnob(left);
            Turn(left, 68);
            Assert.True(screen.activeSelf);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void FluffPillowsEachHitFluffsThePillowASpriteOnTheLastSpriteWinsAndLaterHitsDoNothing()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FluffPillows_IO>(out var go);
            var pillow = kit.Image("pillow", go.transform);
            var sprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "pillow" + i }).ToArray();
            Set(panel, "pillow", pillow.gameObject);
            Set(panel, "pillowSprites", sprites);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();
            Assert.Same(sprites[0], pillow.sprite);

            panel.PillowHit();
            panel.PillowHit();
            Assert.Same(sprites[2], pillow.sprite);
            Frames.Wait(1.2f);
            Assert.False(task.IsComplete);

            // The third hit beats the pillow (its last sprite); a hit after it changes nothing.
            panel.PillowHit();
            panel.PillowHit();
            Assert.Same(sprites[3], pillow.sprite);
            Frames.Wait(0.9f);
            Assert.False(task.IsComplete);
            Frames.Wait(0.3f);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        [Fact]
        public void InitiateWarpSequenceOpensWithItsPressedLightsOffTheButtonsInTheirOrderWarpAWrongOneShakesAndSubmitCompletes()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<InitiateWarpSequence_IO>(out var go);
            var buttons = Enumerable.Range(0, 6).Select(i =>
            {
                var button = kit.Image("button" + i, go.transform).gameObject;
                kit.Image("pressed", button.transform).enabled = true;
                button.SetActive(false);
                return button;
            }).ToArray();
            var text = kit.Text("text", go.transform);
            Set(panel, "buttons", buttons);
            Set(panel, "text", text);
            Set(panel, "submitButton", kit.Rect("submit", go.transform).gameObject);
            Set(panel, "buttonText", Enumerable.Range(0, 6).Select(i => kit.Text("label" + i, go.transform)).ToArray());
            Set(panel, "targetTexts", Enumerable.Range(0, 9).Select(i => "label " + i).ToArray());
            Set(panel, "sfx", Enumerable.Range(0, 10).Select(i => new AudioClip { name = "sfx" + i }).ToArray());
            Set(panel, "gamepadTaskHelper", Helper(kit));
            // The level's task holds the panel.
            var level = kit.Keep(new GameObject("level")).AddComponent<global::Managers.TaskController>();
            go.transform.SetParent(level.transform);
            go.SetActive(true);
            Assert.All(buttons, b => Assert.False(b.transform.GetChild(0).GetComponent<Image>().enabled));
            var order = (int[])Get(panel, "solutionOrder");

            // A wrong first button shakes the panel and counts nothing; pressed again, it is let go.
            var wrong = buttons[order[1]];
            panel.ButtonPressed(wrong);
            Assert.True((bool)Get(panel, "shake"));
            Assert.Equal(0, (int)Get(panel, "buttonCount"));
            order = (int[])Get(panel, "solutionOrder");
            panel.ButtonPressed(wrong);

            foreach (int i in order) panel.ButtonPressed(buttons[i]);
            Assert.Equal(6, (int)Get(panel, "buttonCount"));
            EngineLoop.Run(2);
            Assert.Equal("Warp Complete.\nSuccessful Warp", text.text);
            Assert.False(level.IsComplete);
            panel.SubmitReport();
            Assert.True(level.IsComplete);
            go.SetActive(false);
            kit.NoErrors();
        }

        [Fact]
        public void CleanManifoldsAFullThreeSecondSprayClearsThePilesAndTheLetGoCompletesAShortSprayDoesNot()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<CleanManifolds_IO>(out var go);
            string[] names = { "a_UI_Left_Dirt_Pile", "b_UI__Middle_Dirt_Pile", "c_UI_Right_Dirt_Pile" };
            var piles = names.Select(n => kit.Image(n, go.transform)).ToArray();
            var bottle = kit.Image("bottle", go.transform).gameObject;
            bottle.AddComponent<Animator>();
            var handle = kit.Image("handle", go.transform);
            Set(panel, "bottle", bottle);
            Set(panel, "handle", handle.gameObject);
            Set(panel, "dirtPiles", piles.Select(p => p.gameObject).ToArray());
            Set(panel, "spray", kit.Image("spray", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            panel.SetActiveTarget(piles[0].gameObject);
            panel.Spray();
            Frames.Wait(1f);
            panel.StopSpray();
            Assert.InRange(piles[1].color.a, 0.1f, 0.9f);
            Assert.False(task.IsComplete);

            // Sprayed again (the first pile no longer marked as sprayed) through the full 3 s, every pile is clear.
            panel.Spray();
            Frames.Wait(3.2f);
            Assert.All(piles, p => Assert.Equal(0f, p.color.a));
            panel.StopSpray();
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            Assert.False(handle.gameObject.activeSelf);
            kit.NoErrors();
        }
    }
}
