/*
 * Checks that the main menu button recolours itself every frame from its MainMenuButtonParameters
 * and its colour library. The parts are wired while the object is inactive, so no frame runs
 * before setup is complete. Each RunFrame reapplies the colours. Changing fields on the same
 * parameters instance is therefore enough for the next frame to show the new size, type or tilt.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class MainButtonControllerTests
    {
        [Fact]
        public void EachFrameTheButtonTakesTheColoursOfItsSizeTypeAndTilt()
        {
            var button = Frames.Inactive("main button").AddComponent<MainButtonController>();
            Parts.Fill(button);
            var border = Parts.Child(button, "border frame");
            var borderImage = Parts.Child(border.transform, "border").AddComponent<Image>();
            Set(button, "borderColor", borderImage);
            var text = Parts.Child(button, "label").AddComponent<TextMeshProUGUI>();
            Set(button, "textObjs", new[] { text });
            // Seventeen colours with red channel i/20, so each index gives a distinct colour; for
            // example, colours[5] has red 0.25.
            var colours = Enumerable.Range(0, 17).Select(i => new Color(i / 20f, 0f, 0f)).ToArray();
            Set(button, "colorLibrary", colours);
            var parameters = new MainMenuButtonParameters { size = MainMenuButtonParameters.buttonSize.Main, type = MainMenuButtonParameters.buttonType.CTA, feathers = true };
            Set(button, "buttonParameters", parameters);
            button.gameObject.SetActive(true);
            try
            {
                EngineLoop.RunFrame();
                // Main size and CTA type, untilted: the fill takes index 0, the shadow 5 and the
                // text 2, the feathers show and the border is hidden.
                Assert.Equal(colours[0], ((Image)Get(button, "fillColor")).color);
                Assert.Equal(colours[5], ((Image)Get(button, "shadowColor")).color);
                Assert.Equal(colours[2], text.color);
                Assert.True(((GameObject)Get(button, "feathers")).activeSelf);
                Assert.False(border.activeSelf);

                // After tilting, the next frame moves the fill to index 1.
                button.TiltButton(true);
                EngineLoop.RunFrame();
                Assert.Equal(colours[1], ((Image)Get(button, "fillColor")).color);

                // The same parameters object is mutated rather than set again, so the button must
                // read it each frame. For Secondary size and Normal type, the border shows with
                // index 14, the fill is plain white, the text takes index 16, and the feathers
                // hide even though feathers is still true.
                parameters.size = MainMenuButtonParameters.buttonSize.Secondary;
                parameters.type = MainMenuButtonParameters.buttonType.Normal;
                EngineLoop.RunFrame();
                Assert.True(border.activeSelf);
                Assert.Equal(colours[14], borderImage.color);
                Assert.Equal(Color.white, ((Image)Get(button, "fillColor")).color);
                Assert.Equal(colours[16], text.color);
                Assert.False(((GameObject)Get(button, "feathers")).activeSelf);
            }
            finally { Object.DestroyImmediate(button.gameObject); }
        }
    }
}
