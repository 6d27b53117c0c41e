using System;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class PaintMask_IOTests
    {
        /// <summary>The paint panel as its prefab holds it, with one picture to paint and its brush.</summary>
        static PaintMask_IO Panel(GameObject root)
        {
            T Part<T>(string name) where T : Component
            {
                var go = new GameObject(name);
                go.transform.SetParent(root.transform);
                var rect = go.AddComponent<RectTransform>();
                return rect as T ?? go.AddComponent<T>();
            }
            var go = Frames.Inactive("paint");
            go.transform.SetParent(root.transform);
            var panel = go.AddComponent<PaintMask_IO>();
            Set(panel, "mainFrame", Part<RectTransform>("frame"));
            Set(panel, "mainCanvas", Part<RectTransform>("canvas"));
            var hidden = Part<CanvasGroup>("canvas visual");
            hidden.alpha = 0f;
            Set(panel, "canvasVisual", hidden);
            Set(panel, "visual", Part<Image>("visual"));
            Set(panel, "secondaryVisual", Part<Image>("secondary"));
            Set(panel, "draggableObject", Part<Image>("brush"));
            Set(panel, "paintMaskImage", Part<RawImage>("mask"));
            Set(panel, "paintRect", Part<RectTransform>("paint rect"));
            Set(panel, "system", Part<PaintMask_Handler>("handler"));
            Set(panel, "manualCompleteButton", Part<Button>("done"));
            Set(panel, "counter", Part<CounterableText>("counter"));
            Type imageType = typeof(PaintMask_IO).GetNestedType("ImageToPaint", System.Reflection.BindingFlags.NonPublic);
            object image = Activator.CreateInstance(imageType);
            Set(image, "sprite", new Sprite());
            Set(image, "associatedBrushes", new[] { new Sprite() });
            var images = Array.CreateInstance(imageType, 1);
            images.SetValue(image, 0);
            Set(panel, "images", images);
            go.SetActive(true);
            return panel;
        }

        [Fact]
        public void OpenedAsASubTaskTheTimedPaintingShowsItsCanvasAndCompletesTheTaskWhenTheCounterRunsOut()
        {
            var root = new GameObject("task panels");
            root.AddComponent<GameManager>();
            root.AddComponent<EventSystem>();
            var panel = Panel(root);
            Set(panel, "completionMode", Enum.Parse(typeof(PaintMask_IO).GetNestedType("PaintingCompletion", System.Reflection.BindingFlags.NonPublic), "Timer"));
            (int id, PaintingData data)? completed = null;
            Action<int, PaintingData> onCompleted = (id, data) => completed = (id, data);
            Taskpanel_Io.OnTaskCompleted += onCompleted;
            try
            {
                panel.InitAsSubTask(null);
                Assert.Equal(0f, ((CanvasGroup)Get(panel, "canvasVisual")).alpha);
                Assert.Same(panel.gameObject, EventSystem.current.currentSelectedGameObject);

                Frames.Wait(0.3f);
                Assert.Equal(1f, ((CanvasGroup)Get(panel, "canvasVisual")).alpha);
                Assert.True(((Image)Get(panel, "draggableObject")).gameObject.activeSelf);
                Assert.True(((Button)Get(panel, "manualCompleteButton")).gameObject.activeSelf);
                Assert.Null(completed);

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
