/*
 * Checks which colour-library entries, icon and font the map button takes in the normal, inactive
 * and locked-in states. The library holds eight colours that differ only in green, so each assert
 * names exactly which entry was used.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class GameMapButtonHandlerUITests
    {
        [Fact]
        public void TheMapButtonTakesItsKindsColoursIconAndFontUnlessLockedIn()
        {
            var button = Frames.Inactive("map button").AddComponent<GameMapButtonHandlerUI>();
            Parts.Fill(button);
            // Entry i has green i/10; for example colours[2] is (0, 0.2, 0).
            var colours = Enumerable.Range(0, 8).Select(i => new Color(0f, i / 10f, 0f)).ToArray();
            Set(button, "colorLibrary", colours);
            var normalFont = ScriptableObject.CreateInstance<TMP_FontAsset>();
            var outlineFont = ScriptableObject.CreateInstance<TMP_FontAsset>();
            Set(button, "normalFont", normalFont);
            Set(button, "outlineFont", outlineFont);
            Image Part(string name) => (Image)Get(button, name);
            var text = (TextMeshProUGUI)Get(button, "textObj");
            button.gameObject.SetActive(true);
            try
            {
                // After the first frame, the fill and name frame use entry 2, the shadow uses
                // entry 5 and only the active icon is shown.
                EngineLoop.RunFrame();
                Assert.Equal(colours[2], Part("fill").color);
                Assert.Equal(colours[2], Part("NameFrame").color);
                Assert.Equal(colours[5], Part("shadow").color);
                Assert.True(Part("activeIcon").enabled && !Part("inactiveIcon").enabled);

                // Inactive uses entry 6 for the fill and 7 for the shadow, the outline font and
                // the inactive icon.
                button.SetInactive(true);
                Assert.Equal(colours[6], Part("fill").color);
                Assert.Equal(colours[7], Part("shadow").color);
                Assert.Same(outlineFont, text.font);
                Assert.True(Part("inactiveIcon").enabled && !Part("activeIcon").enabled);

                // Turning the button back on uses entry 0 for the fill, not the 2 it showed at
                // start, and restores the normal font.
                button.SetInactive(false);
                Assert.Equal(colours[0], Part("fill").color);
                Assert.Same(normalFont, text.font);

                // With lockInButton set, SetCTA followed by a frame leaves the fill at entry 0.
                Set(button, "lockInButton", true);
                button.SetCTA();
                EngineLoop.RunFrame();
                Assert.Equal(colours[0], Part("fill").color);
            }
            finally { Object.DestroyImmediate(button.gameObject); }
        }
    }
}
