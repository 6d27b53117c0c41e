/*
 * Enables the paint jar panel with its frame, brush, 20 areas, 8 icons, 30 colours and 16 jars
 * set, then checks what opening chose. The target index must be 0 or 3, and it picks the icon.
 * Jars 0 to 15 take colours 0 to 15, and the brush's paint child shows the colour at brushColor.
 * Each of the ten chosen areas takes a colour offset by 14 from its areaColors entry.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PaintJar_IOTests
    {
        [Fact]
        public void OpeningThePanelSetsTheJarsTheBrushAndTheAreasToTheChosenPatternsColours()
        {
            var root = new GameObject("paint jar");
            // UI images need a RectTransform, which is added before the Image.
            Image NewImage(string name, Transform parent) { var go = new GameObject(name); go.transform.SetParent(parent); go.AddComponent<RectTransform>(); return go.AddComponent<Image>(); }
            var go = Frames.Inactive("panel");
            go.transform.SetParent(root.transform);
            var panel = go.AddComponent<PaintJar_IO>();
            Set(panel, "mainFrame", NewImage("frame", root.transform).rectTransform);
            var brush = NewImage("brush", root.transform);
            NewImage("paint", brush.transform);
            Set(panel, "brush", brush);
            Image[] areas = Enumerable.Range(0, 20).Select(i => NewImage("area" + i, root.transform)).ToArray();
            Set(panel, "areas", areas);
            Set(panel, "icon", NewImage("icon", root.transform));
            Sprite[] icons = Enumerable.Range(0, 8).Select(_ => new Sprite()).ToArray();
            Set(panel, "icons", icons);
            // The colours differ only in red (i/30), so any mix-up of indices fails the equality
            // checks.
            Color[] colours = Enumerable.Range(0, 30).Select(i => new Color(i / 30f, 0f, 0f, 1f)).ToArray();
            Set(panel, "jarColors", colours);
            // Each jar has a "paint" child whose image receives the jar colour and is read back
            // with GetChild(0).
            RectTransform[] jars = Enumerable.Range(0, 16).Select(i => { var jar = NewImage("jar" + i, root.transform).rectTransform; NewImage("paint", jar); return jar; }).ToArray();
            Set(panel, "paintJars", jars);
            try
            {
                go.SetActive(true);
                int target = (int)Get(panel, "targetIndex");
                Assert.Contains(target, new[] { 0, 3 });
                Assert.Same(icons[target], ((Image)Get(panel, "icon")).sprite);
                for (int i = 0; i < 8; i++)
                {
                    Assert.Equal(colours[i], jars[i].GetChild(0).GetComponent<Image>().color);
                    Assert.Equal(colours[8 + i], jars[8 + i].GetChild(0).GetComponent<Image>().color);
                }
                int brushColour = (int)Get(panel, "brushColor");
                Assert.Equal(colours[brushColour], brush.transform.GetChild(0).GetComponent<Image>().color);
                int[] areaColours = (int[])Get(panel, "areaColors");
                Assert.Equal(10, areaColours.Length);
                for (int i = 0; i < areaColours.Length; i++)
                    Assert.Equal(colours[14 + areaColours[i]], areas[i].color);
            }
            finally
            {
                // Destroying the root removes the panel and every image, since all are parented
                // under it.
                Object.DestroyImmediate(root);
            }
        }
    }
}
