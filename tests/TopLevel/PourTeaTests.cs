/*
 * Tests PourTea. When enabled, the pot settles at rest at (452.03, 500.08) within 0.3 seconds. A
 * click and release with the pointer at (150,50), beyond the pour mark at (100,100), tips the pot:
 * the stream shows and isPouring is set. After about two seconds the stream hides and the pot
 * returns to rest with no rotation. A second click then pours again, so one pour does not block
 * later ones.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PourTeaTests
    {
        [Fact]
        public void ThePotDraggedPastThePourMarkTiltsAndPoursForTwoSecondsThenGoesBackUp()
        {
            var root = new GameObject("tea table");
            root.AddComponent<RectTransform>().sizeDelta = new Vector2(4000f, 4000f);
            root.AddComponent<Canvas>();
            // Each part gets a RectTransform so it is a UI element; parts go under root unless a
            // parent is given.
            GameObject Child(string name, Transform parent = null) { var go = new GameObject(name); go.transform.SetParent(parent ?? root.transform); go.AddComponent<RectTransform>(); return go; }
            var go = Frames.Inactive("pour tea");
            go.transform.SetParent(root.transform);
            var panel = go.AddComponent<PourTea>();
            var pot = Child("pot", go.transform);
            pot.AddComponent<Image>();
            pot.AddComponent<DraggableTaskPanel.DraggableItem>();
            Set(panel, "mainFrame", Child("frame").GetComponent<RectTransform>());
            Set(panel, "pot", pot);
            var stream = Child("stream");
            // The stream starts hidden, so the later active check shows that the pour turned it
            // on.
            stream.SetActive(false);
            Set(panel, "stream", stream);
            var mark = Child("pour mark");
            mark.transform.position = new Vector3(100f, 100f, 0f);
            Set(panel, "potTrigger", mark.transform);
            // No tea targets; the test watches only the pot and the stream.
            Set(panel, "teaTriggers", new RectTransform[0]);
            var sfx = Child("sfx").AddComponent<SfxGroup>();
            sfx.clips = new[] { new AudioClip() };
            Set(panel, "sfx", sfx);
            Set(panel, "completedPanel", Child("completed"));
            try
            {
                go.SetActive(true);
                Frames.Wait(0.3f);
                Assert.Equal(new Vector3(452.03f, 500.08f, 0f), pot.transform.localPosition);
                InputQueue.Move("<Mouse>/position", new Vector2(150f, 50f));
                InputQueue.Press("<Mouse>/leftButton");
                // Two frames with the button down let the drag register before release.
                EngineLoop.Run(2);
                InputQueue.Release("<Mouse>/leftButton");
                EngineLoop.Run(1);
                Assert.True(stream.activeSelf);
                Assert.True((bool)Get(panel, "isPouring"));

                // 2.1 seconds is just past the two-second pour, so the pot should be back up.
                Frames.Wait(2.1f);
                Assert.False(stream.activeSelf);
                Assert.Equal(new Vector3(452.03f, 500.08f, 0f), pot.transform.localPosition);
                Assert.Equal(Vector3.zero, pot.transform.localEulerAngles);

                // Tipped again after its two seconds, it pours again.
                InputQueue.Press("<Mouse>/leftButton");
                EngineLoop.Run(2);
                InputQueue.Release("<Mouse>/leftButton");
                EngineLoop.Run(1);
                Assert.True(stream.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }
    }
}
