/*
 * Builds a paint panel by reflection under a root holding a GameManager and an EventSystem, with
 * one picture, then drives it with queued mouse input and real frame waits. The first test runs
 * for both normal and inverse painting and checks which mask pixels change alpha under the held
 * pointer, that the gauge matches the handler's progression, and that autocomplete fires. The
 * second test uses timer completion with grab-and-paint and listens on the static OnTaskCompleted
 * event. Each test deactivates the panel and then destroys the root.
 */
using System;
using System.Reflection;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.Rest
{
    /// <summary>A picture painted on the paint panel: the mask under the held pointer shows it, the gauge follows, and the goal (or, timed, the counter) completes it.</summary>
    public class PaintMaskTests
    {
        /// <summary>
        /// Screen point used as the paint area's centre and as the pointer's home position.
        /// </summary>
        static readonly Vector2 Centre = new Vector2(500f, 500f);

        /// <summary>The paint panel as its prefab holds it: one picture, a 100 x 100 paint area at the centre, a pen of radius 10.</summary>
        static PaintMask_IO Panel(GameObject root, bool inverse)
        {
            // Adds a RectTransform child of root; when T is RectTransform, the rect itself is
            // returned, otherwise T is added beside it.
            T Part<T>(string name) where T : Component
            {
                var go = new GameObject(name);
                go.transform.SetParent(root.transform);
                var rect = go.AddComponent<RectTransform>();
                return rect as T ?? go.AddComponent<T>();
            }
            // The panel object stays inactive while its fields are filled and is activated only at
            // the end.
            var go = Frames.Inactive("paint");
            go.transform.SetParent(root.transform);
            var panel = go.AddComponent<PaintMask_IO>();
            // Each listed field gets its own holder with a RectTransform; RectTransform fields
            // store the holder's transform, and the others store a new component of the listed
            // type.
            foreach (var (field, part) in new (string, Type)[] { ("mainFrame", typeof(RectTransform)), ("mainCanvas", typeof(RectTransform)),
                ("canvasVisual", typeof(CanvasGroup)), ("visual", typeof(Image)), ("secondaryVisual", typeof(Image)), ("draggableObject", typeof(Image)),
                ("paintMaskImage", typeof(RawImage)), ("system", typeof(PaintMask_Handler)), ("manualCompleteButton", typeof(Button)), ("counter", typeof(CounterableText)) })
            {
                var holder = new GameObject(field, typeof(RectTransform));
                holder.transform.SetParent(root.transform);
                Set(panel, field, part == typeof(RectTransform) ? holder.transform : holder.AddComponent(part));
            }
            var area = Part<RectTransform>("paint rect");
            area.sizeDelta = new Vector2(100f, 100f);
            area.position = new Vector3(Centre.x, Centre.y, 0f);
            Set(panel, "paintRect", area);
            Set(panel, "penSizes", new[] { 10f });
            Set(panel, "inversePainting", inverse);
            Set(panel, "paintingMode", Enum.Parse(Type(panel, "paintingMode"), "ClickToPaint"));
            // The gauge is read as a boxed object, given its fill and written back, so the change
            // reaches the panel whether the field holds a class or a struct.
            object gauge = Get(panel, "gauge");
            Set(gauge, "fill", Part<Image>("gauge fill"));
            Set(panel, "gauge", gauge);
            // ImageToPaint is a private nested type, so the picture is created through Activator
            // and placed in an array of that exact type, which the field's type requires.
            Type imageType = typeof(PaintMask_IO).GetNestedType("ImageToPaint", BindingFlags.NonPublic);
            object image = Activator.CreateInstance(imageType);
            Set(image, "sprite", new Sprite());
            Set(image, "associatedBrushes", new[] { new Sprite() });
            var images = Array.CreateInstance(imageType, 1);
            images.SetValue(image, 0);
            Set(panel, "images", images);
            go.SetActive(true);
            return panel;
        }

        /// <summary>
        /// The asserts treat texture pixels one to one with the 100 x 100 area, so (50, 50) lies
        /// under Centre and (80, 50) under Centre plus 30.
        /// </summary>
        static float Alpha(RawImage mask, int x, int y) => ((Texture2D)mask.texture).GetPixel(x, y).a;

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheHeldPointerPaintsTheMaskUnderItAClickOutsidePaintsNothingAndTheGaugeFollows(bool inverse)
        {
            var root = new GameObject("task panels");
            root.AddComponent<GameManager>();
            root.AddComponent<EventSystem>();
            var panel = Panel(root, inverse);
            // The painting completes by itself at 5 % painted.
            Set(panel, "autoComplete", true);
            Set(panel, "percentToPaintToComplete", 5f);
            var handler = (PaintMask_Handler)Get(panel, "system");
            var mask = (RawImage)Get(panel, "paintMaskImage");
            // The alpha a painted pixel ends at: 1 for normal painting and 0 for inverse painting,
            // with unpainted pixels holding the other value.
            float painted = inverse ? 0f : 1f;
            try
            {
                panel.InitAsSubTask(null);
                Frames.Wait(0.3f);
                Assert.True(handler.IsInit());
                Assert.Equal(0f, handler.GetProgression());
                // Before any input, the centre pixel shows the unpainted value.
                Assert.Equal(1f - painted, Alpha(mask, 50, 50));

                // A click held outside the paint area paints nothing.
                InputQueue.Move("<Mouse>/position", Centre + new Vector2(300f, 0f));
                InputQueue.Press("<Mouse>/leftButton");
                Frames.Wait(0.3f);
                InputQueue.Release("<Mouse>/leftButton");
                Frames.Wait(0.1f);
                Assert.Equal(0f, handler.GetProgression());
                Assert.False((bool)Get(panel, "isTotallyComplete"));

                // Held at the centre, then moved right: the pen's circles there are painted, the corners not.
                InputQueue.Move("<Mouse>/position", Centre);
                InputQueue.Press("<Mouse>/leftButton");
                Frames.Wait(0.3f);
                InputQueue.Move("<Mouse>/position", Centre + new Vector2(30f, 0f));
                Frames.Wait(0.3f);
                InputQueue.Release("<Mouse>/leftButton");
                Frames.Wait(0.6f);
                // With a pen radius of 10, the circles at (50, 50) and (80, 50) are painted, while
                // (65, 50), 15 from each, and the corner stay unpainted, so only the sampled
                // pointer positions are painted.
                Assert.Equal(painted, Alpha(mask, 50, 50));
                Assert.Equal(painted, Alpha(mask, 80, 50));
                Assert.Equal(1f - painted, Alpha(mask, 65, 50));
                Assert.Equal(1f - painted, Alpha(mask, 2, 2));
                float progression = handler.GetProgression();
                // Each circle covers about pi x 10² ≈ 314 of the 10000 pixels, so two circles give
                // about 0.063, inside 0.06 to 0.066 and above the 5 % goal, which is why the
                // painting is complete.
                Assert.InRange(progression, 2 * 300f / 10000f, 2 * 330f / 10000f);
                // The gauge fill must equal the progression to 3 decimal places.
                Assert.Equal(progression, ((Image)Get(Get(panel, "gauge"), "fill")).fillAmount, 3);
                Assert.True((bool)Get(panel, "isTotallyComplete"));
                Assert.True(panel.GetComponent<global::Prefabs.UI.Task_Panels.Common.Task>().IsComplete);
            }
            finally
            {
                panel.gameObject.SetActive(false);
                Object.DestroyImmediate(root);
            }
        }

        [Fact]
        public void OpenedAsASubTaskTheTimedPaintingShowsItsCanvasAndCompletesTheTaskWhenTheCounterRunsOut()
        {
            var root = new GameObject("task panels");
            root.AddComponent<GameManager>();
            root.AddComponent<EventSystem>();
            var panel = Panel(root, false);
            var canvas = (CanvasGroup)Get(panel, "canvasVisual");
            // The alpha starts at 0, so a later alpha of 1 shows that the panel raised it.
            canvas.alpha = 0f;
            // Timed, with the brush to grab (the prefab's default mode).
            Set(panel, "completionMode", Enum.Parse(Type(panel, "completionMode"), "Timer"));
            Set(panel, "paintingMode", Enum.Parse(Type(panel, "paintingMode"), "GrabAndPaint"));
            (int id, PaintingData data)? completed = null;
            // The delegate is kept so finally can remove the same one from the static event and it
            // does not outlive the test.
            Action<int, PaintingData> onCompleted = (id, data) => completed = (id, data);
            Taskpanel_Io.OnTaskCompleted += onCompleted;
            try
            {
                panel.InitAsSubTask(null);
                // Right after InitAsSubTask the canvas is still hidden but the panel is already
                // the EventSystem's selection; the canvas reaches alpha 1 within 0.3 s.
                Assert.Equal(0f, canvas.alpha);
                Assert.Same(panel.gameObject, EventSystem.current.currentSelectedGameObject);

                Frames.Wait(0.3f);
                Assert.Equal(1f, canvas.alpha);
                Assert.True(((Image)Get(panel, "draggableObject")).gameObject.activeSelf);
                Assert.True(((Button)Get(panel, "manualCompleteButton")).gameObject.activeSelf);
                Assert.Null(completed);

                // A further 1.2 s runs the counter down to 0, and the timed task reports
                // progression 1 under the panel's UniqueID.
                Frames.Wait(1.2f);
                Assert.Equal(panel.UniqueID, completed.Value.id);
                Assert.Equal(1f, completed.Value.data.progression);
                Assert.Equal(0f, ((CounterableText)Get(panel, "counter")).timer);
            }
            finally
            {
                Taskpanel_Io.OnTaskCompleted -= onCompleted;
                panel.gameObject.SetActive(false);
                Object.DestroyImmediate(root);
            }
        }
    }
}
