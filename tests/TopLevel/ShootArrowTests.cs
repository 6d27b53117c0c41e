/*
 * Builds the archery panel under one root carrying an EventSystem and a Canvas, and tests three
 * outcomes of pressing the slider target through its drag handle. A press one frame into the sweep
 * must hit and complete the task, a press half a second later must miss, and in mode 2 a pointer
 * that never reaches the frame must shoot nothing. Each test records onComplete in a nullable
 * bool, so a call with false can be told apart from no call at all, and the root is destroyed in
 * finally whatever the outcome.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ShootArrowTests
    {
        /// <summary>The archery panel as its prefab holds it: a 100-high meter, the slider at its top, the target's hit line level with it.</summary>
        static (ShootArrow panel, GameObject root) Range()
        {
            // The EventSystem on the root makes EventSystem.current available for the pointer
            // events that Press builds.
            var root = new GameObject("range");
            root.AddComponent<EventSystem>();
            root.AddComponent<Canvas>();
            // Every part gets a RectTransform first; when T is RectTransform that same component
            // is returned, otherwise T is added beside it.
            T Part<T>(string name) where T : Component
            {
                var go = new GameObject(name);
                go.transform.SetParent(root.transform);
                var rect = go.AddComponent<RectTransform>();
                return rect as T ?? go.AddComponent<T>();
            }
            // The panel object starts inactive, so its fields are all in place before it wakes at
            // SetActive(true) below.
            var go = Frames.Inactive("shoot arrow");
            go.transform.SetParent(root.transform);
            go.AddComponent<AudioSource>();
            var panel = go.AddComponent<ShootArrow>();
            Set(panel, "mainFrame", Part<RectTransform>("frame"));
            var meter = Part<RectTransform>("meter");
            meter.sizeDelta = new Vector2(20f, 100f);
            var slider = Part<RectTransform>("slider");
            // The slider starts 80 units up the 100-high meter.
            slider.anchoredPosition = new Vector2(0f, 80f);
            var mark = Part<RectTransform>("slider target");
            mark.sizeDelta = new Vector2(20f, 20f);
            Set(panel, "sliderMeter", meter.gameObject);
            Set(panel, "slider", slider.gameObject);
            Set(panel, "sliderTarget", mark.gameObject);
            Set(panel, "target", Part<BoxCollider2D>("apple target").gameObject);
            Set(panel, "button", Part<Image>("button"));
            Set(panel, "buttonSprites", new[] { new Sprite(), new Sprite() });
            Set(panel, "bowAnimator", Part<Animator>("bow"));
            var apple = Part<Animator>("apple");
            // The apple gets a single 10-second clip and starts in it, so its animator has a state
            // to be in when the panel looks at it.
            apple.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "StopAppleMotion", length = 10f } } };
            apple.Play("StopAppleMotion");
            Set(panel, "appleAnimator", apple);
            var missed = Part<Animator>("missed arrow");
            // The missed-arrow animator gets a child arrow with its own Image and Animator.
            var arrow = new GameObject("arrow");
            arrow.transform.SetParent(missed.transform);
            arrow.AddComponent<Image>();
            arrow.AddComponent<Animator>();
            Set(panel, "missedArrowAnimator", missed);
            Set(panel, "sfx", Part<SfxGroup>("sfx"));
            go.SetActive(true);
            return (panel, root);
        }

        /// <summary>The pointer presses the slider's target and lets it go.</summary>
        static void Press(ShootArrow panel)
        {
            // Range never adds a TabletDragHandle, so this lookup finds one only if the panel put
            // it on the slider target while waking.
            var handle = ((GameObject)Get(panel, "sliderTarget")).GetComponent<global::Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.TabletDragHandle>();
            // A begin drag followed at once by an end drag, with no movement between, counts as a
            // single press.
            handle.OnBeginDrag(new PointerEventData(EventSystem.current));
            handle.OnEndDrag(new PointerEventData(EventSystem.current));
        }

        [Fact]
        public void PressingTheTargetAsTheSweepStartsOnTheMarkHitsTheAppleAndCompletesTheTask()
        {
            var (panel, root) = Range();
            bool? completed = null;
            panel.onComplete += won => completed = won;
            try
            {
                // One frame lets the sweep start, so the press lands while the slider is still on
                // the mark.
                EngineLoop.Run(1);
                Press(panel);
                Frames.Wait(1f);
                Assert.True(completed);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }

        [Fact]
        public void APressAfterTheSliderLeftTheMarkMissesFiresTheMissedArrowAndTheTaskStaysOpen()
        {
            var (panel, root) = Range();
            bool? completed = null;
            panel.onComplete += won => completed = won;
            try
            {
                EngineLoop.Run(1);
                // Half a second of sweeping carries the slider away from the mark before the
                // press.
                Frames.Wait(0.5f);
                Press(panel);
                Frames.Wait(1f);
                // A miss must never call onComplete, not even with false.
                Assert.Null(completed);
                Assert.True((bool)Get(panel, "arrowShot"));
                // After the miss the slider target is back at scale one.
                Assert.Equal(Vector3.one, ((GameObject)Get(panel, "sliderTarget")).transform.localScale);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }

        [Fact]
        public void InTheModeThatShootsAsThePointerLeavesTheFrameAPointerRestingOutsideItShootsNothing()
        {
            var (panel, root) = Range();
            bool? completed = null;
            panel.onComplete += won => completed = won;
            try
            {
                // Mode 2 is set after the panel has woken; the pointer never touches the frame, so
                // there is nothing to shoot on.
                Set(panel, "mode", 2);
                Frames.Wait(1f);
                Assert.Null(completed);
                // Within the second waited, no child appears under the slider target.
                Assert.Equal(0, ((GameObject)Get(panel, "sliderTarget")).transform.childCount);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }
    }
}
