/*
 * Builds the teleporter's symbol panel in code, with rows of white sprite symbols, four sprites
 * and its colours set by reflection, and presses symbols through PressSymbol directly. The first
 * test covers a correct press, a wrong press and the reshuffle frames later; the second, that an
 * instantiated copy keeps the configured colour.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class ActivateTeleporterTests
    {
        /// <summary>
        /// Each symbol starts white, so any colour the panel gives it shows.
        /// </summary>
        static GameObject[] Symbols(int count) =>
            Enumerable.Range(0, count).Select(i => { var g = new GameObject("symbol" + i); g.AddComponent<SpriteRenderer>().color = Color.white; return g; }).ToArray();

        [Fact]
        public void SymbolsPressedInOrderTurnCorrectWhileAWrongPressMarksTheExpectedOneAndReshufflesASecondLater()
        {
            var root = new GameObject("teleporter");
            root.AddComponent<AudioSource>();
            var panel = root.AddComponent<ActivateTeleporter>();
            GameObject[] inner = Symbols(3), outer = Symbols(3);
            Set(panel, "innerSymbols", inner);
            Set(panel, "outerSymbols", outer);
            // Four sprites give each row of three enough to show three distinct ones.
            Set(panel, "symbolSprites", Enumerable.Range(0, 4).Select(_ => Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero)).ToArray());
            Set(panel, "correctColor", Color.green);
            Set(panel, "invalidColor", Color.red);

            panel.PressSymbol(0);
            Assert.Equal(Color.green, inner[0].GetComponent<SpriteRenderer>().color);
            panel.PressSymbol(2);
            Assert.Equal(Color.red, inner[1].GetComponent<SpriteRenderer>().color);
            Assert.Null(inner[2].GetComponent<SpriteRenderer>().sprite);

            // 70 frames cover the reshuffle that the test name puts a second after the wrong
            // press.
            EngineLoop.Run(70);
            foreach (var row in new[] { inner, outer })
                Assert.Equal(3, row.Select(s => s.GetComponent<SpriteRenderer>().sprite).Where(s => s != null).Distinct().Count());

            // After the reset the order starts over: symbol 1 is now the wrong one, and symbol 0 is marked.
            panel.PressSymbol(1);
            Assert.Equal(Color.red, inner[0].GetComponent<SpriteRenderer>().color);
        }

        [Fact]
        public void ACopyOfTheConfiguredPanelColoursACorrectTapWithItsCorrectColour()
        {
            var root = new GameObject("teleporter");
            root.AddComponent<AudioSource>();
            var panel = root.AddComponent<ActivateTeleporter>();
            GameObject[] inner = Symbols(2);
            Set(panel, "innerSymbols", inner);
            Set(panel, "correctColor", Color.green);

            // The copy's symbol references still point to the same inner objects, which lie
            // outside the cloned hierarchy, so the original renderer shows the colour the copy
            // sets.
            Object.Instantiate(panel).PressSymbol(0);
            Assert.Equal(Color.green, inner[0].GetComponent<SpriteRenderer>().color);
        }
    }
}
