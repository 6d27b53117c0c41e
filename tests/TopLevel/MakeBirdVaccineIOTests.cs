/*
 * Drives the vaccine-mixing panel through PanelKit. The setup gives it eight colours with matching
 * sprites, three offered and three solution elements built by reflection, three fluid images and
 * three clips. Opening the task through the kit's round mixes three distinct palette colours into
 * the fluids and fills the offered slots from the same palette. Selecting a colour makes the
 * panel's CanvasGroup non-interactable. After half a second, every fluid is cleared to transparent
 * black and interaction returns.
 */
using System;
using System.Linq;
using System.Reflection;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class MakeBirdVaccineIOTests
    {
        [Fact]
        public void OpeningMixesThreeSolutionColoursAndOffersOthersAndAPickThatIsNotEveryColourDrainsTheBreakers()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<MakeBirdVaccineIO>(out var go);
            var colors = new[] { Color.red, Color.green, Color.blue, Color.yellow, Color.cyan, Color.magenta, Color.white, Color.gray };
            Set(panel, "colors", colors);
            Set(panel, "symbols", colors.Select(_ => new Sprite()).ToArray());
            // Element is a non-public nested type, so its arrays are made with
            // Array.CreateInstance and filled with instances from Activator.
            Type elementType = typeof(MakeBirdVaccineIO).GetNestedType("Element", BindingFlags.NonPublic);
            Array Elements(string name, int count)
            {
                var array = Array.CreateInstance(elementType, count);
                for (int i = 0; i < count; i++)
                {
                    // Each element gets its own colour and symbol images, named by prefix and
                    // index, for example "offered0" and "offeredsymbol0".
                    object element = Activator.CreateInstance(elementType);
                    Set(element, "colorImage", kit.Image(name + i, go.transform));
                    Set(element, "symbolImage", kit.Image(name + "symbol" + i, go.transform));
                    array.SetValue(element, i);
                }
                return array;
            }
            var offered = Elements("offered", 3);
            Set(panel, "selectableElements", offered);
            Set(panel, "solutionElements", Elements("solution", 3));
            var fluids = Enumerable.Range(0, 3).Select(i => kit.Image("fluid" + i, go.transform)).ToArray();
            Set(panel, "solutionFluid", fluids);
            Set(panel, "sfx", new[] { new AudioClip(), new AudioClip(), new AudioClip() });
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            var mixed = fluids.Select(f => f.color).ToArray();
            // A distinct count of 3 means no colour repeats among the three fluids.
            Assert.Equal(3, mixed.Distinct().Count());
            Assert.All(mixed, c => Assert.Contains(c, colors));
            var first = (Image)Get(offered.GetValue(0), "colorImage");
            Assert.Contains(first.color, colors);

            // A single pick of offered slot 0 starts the drain, and the panel stays
            // non-interactable while it plays.
            panel.SelectColor(0);
            Assert.False(go.GetComponent<CanvasGroup>().interactable);
            Frames.Wait(0.5f);
            Assert.All(fluids, f => Assert.Equal(new Color(0, 0, 0, 0), f.color));
            Assert.True(go.GetComponent<CanvasGroup>().interactable);
            kit.NoErrors();
        }
    }
}
