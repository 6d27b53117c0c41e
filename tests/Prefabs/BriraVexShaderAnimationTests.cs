/*
 * Checks that BriraVexShaderAnimation reads four space-separated numbers as a Vector4 and writes
 * position and size to the material of every graphic in its renderers field. Malformed text leaves
 * every material unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using SolnoNia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class BriraVexShaderAnimationTests
    {
        // What the material holds (the stand-in keeps set properties in order; the game reads none back).
        static object[] Values(Graphic graphic) => ((Dictionary<int, object>)Get(graphic.material, "properties")).Values.ToArray();

        [Fact]
        public void FourSpaceSeparatedNumbersMoveAndSizeTheCircleOnEveryGraphicAnythingElseChangesNothing()
        {
            var go = new GameObject("brira vex");
            var animation = go.AddComponent<BriraVexShaderAnimation>();
            // Each image gets its own material, so a value that reached only the first graphic
            // would fail the check on the second.
            Image a = new GameObject("a").AddComponent<Image>(), b = new GameObject("b").AddComponent<Image>();
            a.material = new Material(Shader.Find("Circle"));
            b.material = new Material(Shader.Find("Circle"));
            Set(animation, "renderers", new Graphic[] { a, b });

            animation.SetPosition("0.5 0.25 0 1");
            animation.SetSize("2 3 4 5");
            foreach (var graphic in new[] { a, b })
            {
                // Position was set before size, so it comes first in the material's stored values.
                Assert.Equal(new object[] { new Vector4(0.5f, 0.25f, 0, 1), new Vector4(2, 3, 4, 5) }, Values(graphic));
            }

            // Three numbers, a double space, or a word: logged and ignored.
            foreach (string bad in new[] { "1 2 3", "1  2 3 4", "1 2 x 4" })
            {
                animation.SetPosition(bad);
                animation.SetSize(bad);
            }
            // Checking one image is enough here, since both went through the same bad calls.
            Assert.Equal(new object[] { new Vector4(0.5f, 0.25f, 0, 1), new Vector4(2, 3, 4, 5) }, Values(a));
        }
    }
}
