/*
 * Wires a destruction UI button to an inactive destruction UI, its own button and one mark image,
 * then calls SetUI with each flag. With true, the building's sprite goes to the preview, the
 * button is opaque white and the mark is shown. With false, the button drops to half alpha and the
 * mark hides. The finally block destroys every object, since they are not parented under one root.
 */
using Handlers.Sandbox;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class SandboxDestructionUIButtonTests
    {
        [Fact]
        public void ABuildingsButtonShowsItsPictureInThePreviewAndIsSolidWithItsMarksOnlyWhenDestroyed()
        {
            var ui = Frames.Inactive("destruction ui").AddComponent<SandboxDestructionUI>();
            ui.buildingSprite = new GameObject("preview").AddComponent<Image>();
            var go = new GameObject("building button");
            var buttonScript = go.AddComponent<SandboxDestructionUIButton>();
            var button = go.AddComponent<Button>();
            button.image = go.AddComponent<Image>();
            var mark = new GameObject("mark").AddComponent<Image>();
            Set(buttonScript, "destructionUI", ui);
            Set(buttonScript, "button", button);
            Set(buttonScript, "destroyedUIs", new[] { mark });
            var tower = new Sprite();
            try
            {
                buttonScript.SetUI(true, tower);
                Assert.Same(tower, ui.buildingSprite.sprite);
                Assert.Equal(Color.white, button.image.color);
                Assert.True(mark.enabled);

                buttonScript.SetUI(false, tower);
                Assert.Equal(0.5f, button.image.color.a);
                Assert.False(mark.enabled);
            }
            finally
            {
                foreach (var obj in new Object[] { ui.gameObject, ui.buildingSprite.gameObject, go, mark.gameObject }) Object.DestroyImmediate(obj);
            }
        }
    }
}
