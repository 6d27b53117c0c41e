/*
 * Checks the counter badge of a cooldown button. A count above zero shows the number on an active
 * background and picks one of five font materials, while zero clears the text and hides the
 * background. The choice of material depends on the thick outline flag and on the name of the
 * holder's first child, which the test renames between the two calls.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class UICounterCooldownButtonTests
    {
        [Fact]
        public void ACountShowsTheBadgeInTheLayoutsOutlineMaterialAndZeroHidesIt()
        {
            var holder = new GameObject("holder");
            var first = new GameObject("Visual");
            first.transform.SetParent(holder.transform);
            var go = new GameObject("button");
            go.SetActive(false);
            go.transform.SetParent(holder.transform);
            var button = go.AddComponent<UICounterCooldownButton>();
            var background = new GameObject("badge").AddComponent<Image>();
            background.gameObject.SetActive(false);
            var text = new GameObject("count").AddComponent<TextMeshProUGUI>();
            // Five separate materials, so the test can tell by identity which one was picked.
            Material[] materials = Enumerable.Range(0, 5).Select(i => new Material(Shader.Find("outline" + i))).ToArray();
            Set(button, "counterTextBackground", background);
            Set(button, "counterText", text);
            Set(button, "counterTextMaterials", materials);

            // With a thick outline and the first sibling named Visual, index 4 is expected.
            button.SetCount(3, thickOutline: true);
            Assert.Same(materials[4], text.fontMaterial);
            Assert.Equal("3", text.text);
            Assert.True(background.gameObject.activeSelf);

            first.name = "Icon";
            // Renaming the first sibling and dropping the thick outline flag together lead to
            // index 2.
            button.SetCount(0);
            Assert.Same(materials[2], text.fontMaterial);
            Assert.Equal("", text.text);
            Assert.False(background.gameObject.activeSelf);
            Assert.Equal(0, button.GetCurrentCount());
            foreach (var obj in new[] { holder, background.gameObject, text.gameObject }) Object.DestroyImmediate(obj);
        }
    }
}
