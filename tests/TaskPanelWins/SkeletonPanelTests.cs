/*
 * Plays four task panels to a win through their public handlers and simulated mouse input. Each
 * test sets the panel's private fields by reflection with Set, opens the round with
 * ToggleInteract, then steps frames or waits until the expected state appears. Hidden state such
 * as stampedCount is read back with Get. Visible results are checked through sprites, texts,
 * slider values and positions. Every test builds its objects in a PanelKit that is disposed at the
 * end, and its last check is kit.NoErrors.
 */
using System.Linq;
using Tests.Prefabs;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using static Tests.TaskPanelWins.WinningMemberTests;
using DraggableItem = Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem;

namespace Tests.TaskPanelWins
{
    /// <summary>The panels whose every member was a skeleton, each won by the player's moves through its code.</summary>
    public class SkeletonPanelTests
    {
        /// <summary>
        /// Two stamp columns and notes that fall into a container: one note is let pass unstamped,
        /// then every later note is stamped until the round completes.
        /// </summary>
        [Fact]
        public void StampMoneyANoteMissedOrUnderAnotherStampIsLostEachNoteStampedUnderItsOwnCountsAndFiveComplete()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<StampMoney>(out var go);
            // The stamps sit at x -200 and 200, which gives the two columns a note's targetColumn
            // can name, so 1 - targetColumn is always the other column.
            var stamps = new[] { -200f, 200f }.Select(x =>
            {
                var stamp = kit.Image("stamp", go.transform);
                stamp.rectTransform.anchoredPosition = new Vector2(x, -50);
                return stamp;
            }).ToArray();
            var container = kit.Rect("money", go.transform);
            container.anchoredPosition = new Vector2(0, 300);
            // The inactive note prefab carries a MoneyHandler, the component Under searches the
            // container's children for.
            var prefab = kit.Keep(Frames.Inactive("note"));
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<Image>();
            prefab.AddComponent<MoneyHandler>();
            // The first stamp sprite is kept as up; the asserts below treat it as the look of a
            // stamp at rest, which a pulled stamp leaves and then returns to.
            var up = Parts.Picture();
            Set(panel, "stamps", stamps);
            Set(panel, "levers", new[] { kit.Image("lever 0", go.transform), kit.Image("lever 1", go.transform) });
            Set(panel, "stampSprites", new[] { up, Parts.Picture() });
            Set(panel, "leverSprites", new[] { Parts.Picture(), Parts.Picture() });
            Set(panel, "moneyFaces", new[] { Parts.Picture(), Parts.Picture() });
            Set(panel, "moneyPrefab", prefab);
            Set(panel, "moneyContainer", container);
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Only notes with inActiveRange set count as under a stamp, and the array is rebuilt
            // on every call so it follows notes as they come and go.
            MoneyHandler[] Under() => container.GetComponentsInChildren<MoneyHandler>().Where(m => m.inActiveRange).ToArray();

            // The first note falls under its stamp; the other lever stamps nothing, and the note passes and is lost.
            Assert.True(HostRun.RunUntil(() => Under().Length > 0, 200));
            // RunUntil gives up after 200, so a note that never arrives fails the test instead of
            // hanging it.
            var first = Under()[0];
            // With two columns this pulls the wrong lever: column 0 gives 1, and column 1 gives 0.
            panel.UseStamp(1 - first.targetColumn);
            Assert.NotSame(up, stamps[1 - first.targetColumn].sprite);
            // The wrong pull leaves the note in its range, so the note is not used up.
            Assert.True(first.inActiveRange);
            // Unity's overloaded equality makes a destroyed note compare equal to null; that is
            // how the lost note is detected, within 100.
            Assert.True(HostRun.RunUntil(() => first == null, 100));
            // A note that leaves unstamped adds nothing to stampedCount.
            Assert.Equal(0, (int)Get(panel, "stampedCount"));
            Assert.Same(up, stamps[1 - first.targetColumn].sprite);

            // Each note under its stamp, its own lever pulled (twice: a stamp down takes no push): five stamped complete.
            for (int frame = 0; frame < 2400 && !round.IsCompleted; frame++)
            {
                // Under is read afresh on each pass, so only the notes in range in this frame are
                // stamped.
                foreach (var note in Under())
                {
                    panel.UseStamp(note.targetColumn);
                    panel.UseStamp(note.targetColumn);
                }
                // One frame runs per pass, for at most 2400 passes, and the loop stops as soon as
                // the round completes.
                EngineLoop.RunFrame();
            }
            Assert.True(round.IsCompleted);
            // The count is exactly five: the missed first note was never counted.
            Assert.Equal(5, (int)Get(panel, "stampedCount"));
            kit.NoErrors();
        }

        /// <summary>
        /// The power slider starts full. Dragged part way it springs back; dragged to zero it stays
        /// there and turns the engine off; dragged back to full it resets the engine and completes
        /// the round.
        /// </summary>
        [Fact]
        public void ResetEnginePowerTheSliderLetGoShortSlidesBackPulledDownThenUpItResetsTheEngine()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ResetEnginePower>(out var go);
            var slider = kit.Add<Slider>("power", go.transform);
            var text = kit.Text("status", go.transform);
            var light = kit.Image("status light", go.transform);
            Set(panel, "powerSlider", slider);
            Set(panel, "statusText", text);
            Set(panel, "statusImage", light);
            // Here sfx takes an array of two clips, not an SfxGroup as in the other panels.
            Set(panel, "sfx", new[] { new AudioClip { name = "off" }, new AudioClip { name = "on" } });
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // Right after opening, the panel shows the running state with the slider full.
            Assert.Equal("ENGINE RUNNING", text.text);
            Assert.Equal(1f, slider.value);

            // Held half way down and let go, the slider slides back up.
            void Drag(float value)
            {
                // The button stays held while the value changes and for two frames, so the panel
                // sees a held slider at the new value; after release, 0.6 s is allowed for any
                // spring-back.
                InputQueue.Press("<Mouse>/leftButton");
                slider.value = value;
                EngineLoop.Run(2);
                InputQueue.Release("<Mouse>/leftButton");
                Frames.Wait(0.6f);
            }
            Drag(0.5f);
            // From 0.5 the slider is back at 1 within those 0.6 s, and the engine still runs.
            Assert.Equal(1f, slider.value);
            Assert.Equal("ENGINE RUNNING", text.text);

            // Down to the end the power is off, and the slider stays there; back up the engine is reset.
            Drag(0f);
            Assert.Equal("ENGINE OFF", text.text);
            // Once off, the status light is yellow.
            Assert.Equal(Color.yellow, light.color);
            Assert.Equal(0f, slider.value);
            // Turning the engine off alone does not complete the round; it needs the return to
            // full.
            Assert.False(round.IsCompleted);
            Drag(1f);
            Assert.Equal("ENGINE RESET", text.text);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// The pot's anchored position starts at (-300, 0), and its height limits are 200 and -200.
        /// </summary>
        [Fact]
        public void GetWaterThePotTakenByAPressOnItAndHeldUnderTheStreamFillsAndCompletesAPressBesideItTakesNothing()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GetWater>(out var go);
            var pot = kit.Image("pot", go.transform);
            pot.rectTransform.anchoredPosition = new Vector2(-300, 0);
            var item = pot.gameObject.AddComponent<DraggableItem>();
            var mask = kit.Image("water mask", go.transform);
            Set(panel, "draggableItems", new[] { item });
            Set(panel, "invertedMask", mask);
            Set(panel, "waterStream", kit.Image("stream", go.transform));
            Set(panel, "potBack", kit.Rect("pot back", go.transform).gameObject);
            Set(panel, "potMaskOffset", new Vector3(0, -20));
            Set(panel, "potMaxHeight", 200f);
            Set(panel, "potMinHeight", -200f);
            Set(panel, "potPourDistance", 50f);
            Set(panel, "potPourCenter", 300f);
            Set(panel, "waterStreamAnimator", go.AddComponent<Animator>());
            Set(panel, "waterInPondSource", kit.Add<AudioSource>("pond", go.transform));
            Set(panel, "waterInPotSource", kit.Add<AudioSource>("pot sound", go.transform));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            EngineLoop.Run(2);

            void Press(float x, float y)
            {
                InputQueue.Move("<Mouse>/position", new Vector2(x, y));
                InputQueue.Press("<Mouse>/leftButton");
                // The pointer moves before the press and a frame runs, so the press lands at the
                // given point.
                EngineLoop.Run(1);
            }

            // A press beside the pot takes nothing.
            Press(0, 0);
            // The pot keeps its start at (-300, 0) because the press was not on it.
            Point(300, 0);
            Assert.Equal(new Vector2(-300, 0), pot.rectTransform.anchoredPosition);
            InputQueue.Release("<Mouse>/leftButton");
            EngineLoop.Run(1);

            // Taken, the pot is carried (no higher than its limit), its water's mask with it; under the stream it fills.
            Press(-300, 0);
            Point(300, 500);
            // The y of 500 is clamped to potMaxHeight, so (300, 500) becomes (300, 200).
            Assert.Equal(new Vector2(300, 200), pot.rectTransform.anchoredPosition);
            // The mask follows the pot plus potMaskOffset: (300, 200) + (0, -20) = (300, 180).
            Assert.Equal(new Vector3(300, 180), mask.transform.localPosition);
            Frames.Wait(1f);
            // At x 300, equal to potPourCenter, one second of filling puts the mask height between
            // 40 and 60.
            Assert.InRange(mask.rectTransform.sizeDelta.y, 40f, 60f);
            Assert.False(round.IsCompleted);
            InputQueue.Release("<Mouse>/leftButton");
            Frames.Wait(1.1f);
            // After release, the round completes within 1.1 s and the mask height is back to 0.
            Assert.True(round.IsCompleted);
            Assert.Equal(0f, mask.rectTransform.sizeDelta.y);
            kit.NoErrors();
        }

        [Fact]
        public void FixFireGetWaterTheBucketClickedGoesDownAndComesUpFullASecondLaterASecondClickMeanwhileDoesNothing()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FixFireGetWater_IO>(out var go);
            var bucket = kit.Image("bucket", go.transform);
            var upSprite = Parts.Picture();
            var downSprite = Parts.Picture();
            Set(panel, "bucket", bucket);
            Set(panel, "bucketUp", upSprite);
            Set(panel, "bucketDown", downSprite);
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            Assert.Same(upSprite, bucket.sprite);

            panel.BucketClick();
            // The first click shows bucketDown at once.
            Assert.Same(downSprite, bucket.sprite);
            Frames.Wait(0.6f);
            // This second click comes at 0.6 s, while the bucket is still down.
            panel.BucketClick();
            Frames.Wait(0.3f);
            // The waits bracket completion between 0.9 and 1.2 s after the first click.
            Assert.False(round.IsCompleted);
            Frames.Wait(0.3f);
            Assert.Same(upSprite, bucket.sprite);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
