/*
 * Checks that a keybind label shows the key bound to its game-control action. The label must
 * update within a short wait whenever the binding in the shared settings table changes, hide its
 * image for the left arrow, show it again for Space, and clear its text once the binding is
 * removed.
 */
using Handlers.CommonHandlers;
using Managers.SettingsManagers;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class KeybindShowerHandlerTests
    {
        [Fact]
        public void TheLabelShowsTheKeyBoundToItsActionByItsShortNameAndFollowsARebind()
        {
            var map = (Keybind)InputManager.EInputAction_GameControls.Map;
            var label = UIParts.Prefab<KeybindShowerHandler>("map keybind");
            var image = label.gameObject.AddComponent<Image>();
            Set(label, "gameControlsKeybind", InputManager.EInputAction_GameControls.Map);
            var text = (TextMeshProUGUI)Get(label, "text");
            // The keybind table is static and shared, so the binding is set here and removed in
            // finally whatever the result.
            GeneralSettings.Keybinds[map] = KeyCode.Tab;
            try
            {
                label.gameObject.SetActive(true);
                Frames.Wait(0.05f);
                Assert.Equal("TAB", text.text);

                // Tab appears as "TAB", but LeftArrow and Space appear as their key code names.
                // The image is off for the arrow and back on for Space.
                GeneralSettings.Keybinds[map] = KeyCode.LeftArrow;
                Frames.Wait(0.05f);
                Assert.Equal("LeftArrow", text.text);
                Assert.False(image.enabled);

                GeneralSettings.Keybinds[map] = KeyCode.Space;
                Frames.Wait(0.05f);
                Assert.Equal("Space", text.text);
                Assert.True(image.enabled);

                GeneralSettings.Keybinds.Remove(map);
                Frames.Wait(0.05f);
                Assert.Equal("", text.text);
            }
            finally
            {
                GeneralSettings.Keybinds.Remove(map);
            }
        }
    }
}
