/*
 * Plays the menu scene's panels from a fresh start with clicks and key presses. The customize
 * panel opens on its hats and moves to the shop, where the gacha machine is refused with a popup.
 * It closes by its back button, or by the gamepad through the back action it registered. The
 * settings panel opens on its sound tab, pages through its tabs with wrap-around and toggles with
 * escape. Each test leaves the room in finally, so the next one starts from nothing.
 */
using System.Linq;
using Handlers.CommonHandlers;
using Handlers.CommonHandlers.UIHandlers;
using Handlers.MenuSceneHandlers;
using Host;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.HostRun;

namespace Tests.MenuPanels
{
    /// <summary>The panels that the menu's buttons open, from the start, driven by a player's clicks and keys.</summary>
    public class PanelsTests
    {
        [Fact]
        public void CustomizeOpensTheWardrobeOnItsHatsTheShopsGachaMachineIsOutOfOrderAndBackCloses()
        {
            try
            {
                StartToTheMenuScene();
                // The panel is taken before opening so that its inactive state after closing can
                // be checked on the same object.
                var panel = GlobalPanelsHandler.Instance.CustomizationPanel;
                Click(StartSettings.MenuButtons["Customize"]);
                Assert.True(panel.gameObject.activeSelf);
                // The customize tab opens with its Hats sub tab active and Clothes not.
                Assert.True(panel.tabs["customize"].IsSubTabActive("Hats", ""));
                Assert.False(panel.tabs["customize"].GetSubTab("Clothes").IsActive());

                // The shop tab replaces the customize tab and opens on its gacha sub tab.
                Click(StartSettings.PanelButtons["shop"]);
                Assert.True(panel.tabs["shop"].IsActive());
                Assert.False(panel.tabs["customize"].IsActive());
                Assert.True(panel.tabs["shop"].IsSubTabActive("gacha", ""));

                // The machine's licence is refused: it can't be played, its sign and a popup say so.
                Click(StartSettings.PanelButtons["Gacha Machine"]);
                // A one-button popup reports the refusal. Clicking its only button, index 0,
                // leaves no popup active.
                Assert.True(GlobalPanelsHandler.Instance.IsPopupActive(GenericPopupHandler.PopupVariant.OneButton));
                Assert.True(panel.GetComponentsInChildren<Transform>(true).First(t => t.name == "Out Of Order").gameObject.activeSelf);
                Click(StartSettings.PopupButtons[0]);
                Assert.False(GlobalPanelsHandler.Instance.IsAnyPopupActive());

                Click(StartSettings.PanelButtons["Back"]);
                Assert.False(panel.gameObject.activeSelf);
                // Opened again and closed by the gamepad's back button, through the back action it left.
                Click(StartSettings.MenuButtons["Customize"]);
                var pad = InputSystem.AddDevice("Gamepad");
                // The pad is removed in finally so the device never reaches later tests, even when
                // the press fails.
                try { Press("<Gamepad>/buttonEast"); }
                finally { InputSystem.RemoveDevice(pad); }
                Assert.False(panel.gameObject.activeSelf);
                // Closing through the back action also takes it off the stack, so nothing is left
                // to go back to.
                Assert.Empty(InputManager.Instance.GetBackActions());
            }
            finally { LeaveTheRoom(); }
        }

        [Fact]
        public void SettingsOpenOnSoundPageDownGoesToTheNextTabAndEscapeClosesThem()
        {
            try
            {
                StartToTheMenuScene();
                ClientSettings settings = GlobalPanelsHandler.Instance.ClientSettingsPanel;
                Click(StartSettings.MenuButtons["Settings"]);
                Assert.True(settings.gameObject.activeSelf);
                // They open on their first tab: page down goes to the next; before the first tab comes the last.
                Assert.True(settings.GetVerticalTabs()[(int)ClientSettings.EClientSettingsTabs.Sound].Selected);
                Press("<Keyboard>/pageDown");
                Assert.True(settings.GetVerticalTabs()[(int)ClientSettings.EClientSettingsTabs.Gameplay].Selected);
                Assert.False(settings.GetVerticalTabs()[(int)ClientSettings.EClientSettingsTabs.Sound].Selected);
                // Two page ups from Gameplay: the first returns to Sound, the second wraps round
                // to the last tab, Leave.
                Press("<Keyboard>/pageUp");
                Press("<Keyboard>/pageUp");
                Assert.True(settings.GetVerticalTabs()[(int)ClientSettings.EClientSettingsTabs.Leave].Selected);
                // Escape closes the open settings. With nothing open, a second escape opens them
                // again.
                Press("<Keyboard>/escape");
                Assert.False(settings.gameObject.activeSelf);
                Press("<Keyboard>/escape");
                Assert.True(settings.gameObject.activeSelf);
            }
            finally { LeaveTheRoom(); }
        }
    }
}
