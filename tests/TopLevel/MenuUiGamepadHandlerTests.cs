/*
 * Drives the main menu's gamepad handler with simulated pad input and direct calls. A helper
 * builds the handler on an inactive object with an event system and a sound manager. It attaches
 * one nav helper per panel, each with a single first button, fills the other references and only
 * then activates the object. One test taps the shoulder, select and north buttons and counts the
 * clicks and toggle changes. The other walks the quick play panel switches and the selection rules
 * for a second keyboard and a null selection.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class MenuUiGamepadHandlerTests
    {
        /// <summary>The main menu's gamepad handler as the menu scene holds it, on the event system, with its panels' helpers.</summary>
        static MenuUiGamepadHandler Menu()
        {
            // Inactive so the handler's startup runs only after every field set below exists.
            var go = Frames.Inactive("menu");
            go.AddComponent<EventSystem>();
            go.AddComponent<UISoundManager>().allPanels = new GameObject[0];
            var menu = go.AddComponent<MenuUiGamepadHandler>();
            foreach (var helper in new[] { "mainMenuNavHelper", "startGameNavHelper", "findGameNavHelper", "roomCodeNavHelper", "offlineMapSelectNavHelper" })
            {
                // Each helper gets one button so switching to its panel has something to select.
                var nav = Parts.Child(menu, helper).AddComponent<GamepadNavHelper>();
                nav.buttons.Add(Parts.Child(nav, helper + "First").AddComponent<Button>());
                // Set writes the private field with this exact name, so these strings must match
                // the handler's field names.
                Set(menu, helper, nav);
            }
            var friends = Parts.Child(menu, "friends");
            friends.AddComponent<Button>();
            menu.friendsButton = friends.AddComponent<FriendButton>();
            // After Fill the dropdown field holds a GameObject, which gets a Dropdown because the
            // test later expects it to take the selection.
            Parts.Fill(menu);
            ((GameObject)Get(menu, "quickPlayGameModeDropdown")).AddComponent<Dropdown>();
            go.SetActive(true);
            return menu;
        }

        [Fact]
        public void TheGamepadShortcutsPressTheMenuButtonsShownAndStopWhenTheMenuIsOff()
        {
            // A fresh gamepad gives the simulated presses a source; it is removed in finally so
            // later tests see no extra device.
            var pad = InputSystem.AddDevice("Gamepad");
            var menu = Menu();
            int friends = 0, settings = 0;
            bool? eye = null;
            menu.friendsButton.button.onClick.AddListener(() => friends++);
            menu.mainMenuSettingsButton.onClick.AddListener(() => settings++);
            var roomCodeEye = (Toggle)Get(menu, "roomCodeEye");
            roomCodeEye.onValueChanged.AddListener(on => eye = on);
            // Press and release each get their own frame, so the handler sees a full down-then-up
            // cycle per tap.
            void Tap(string control) { InputQueue.Press(control); EngineLoop.RunFrame(); InputQueue.Release(control); EngineLoop.RunFrame(); }
            try
            {
                // One frame first lets the handler finish starting before any press arrives.
                EngineLoop.RunFrame();
                Tap("<Gamepad>/leftShoulder");
                Tap("<Gamepad>/select");
                Tap("<Gamepad>/buttonNorth");
                Assert.Equal(1, friends);
                Assert.Equal(1, settings);
                Assert.True(eye);
                Assert.True(roomCodeEye.isOn);
                // A second north tap flips the toggle back, so the button toggles the eye rather
                // than setting it.
                Tap("<Gamepad>/buttonNorth");
                Assert.False(eye);

                // Hiding the settings button stops select from clicking it, and disabling the
                // handler stops the shoulder from pressing friends.
                menu.mainMenuSettingsButton.gameObject.SetActive(false);
                Tap("<Gamepad>/select");
                Assert.Equal(1, settings);
                menu.enabled = false;
                Tap("<Gamepad>/leftShoulder");
                Assert.Equal(1, friends);
            }
            finally
            {
                Object.DestroyImmediate(menu.gameObject);
                InputSystem.RemoveDevice(pad);
            }
        }

        [Fact]
        public void EachPanelHandsTheGamepadOnAndQuickPlayComesBackWhenNoLobbyIsFound()
        {
            var menu = Menu();
            var main = (GamepadNavHelper)Get(menu, "mainMenuNavHelper");
            var start = (GamepadNavHelper)Get(menu, "startGameNavHelper");
            var quickPlay = (GameObject)Get(menu, "quickPlayButton");
            try
            {
                // Switching to start game hands control from the main helper to the start helper
                // and selects quick play.
                menu.SwitchToStartGameNav();
                Assert.False(main.IsHelperActive);
                Assert.True(start.IsHelperActive);
                Assert.Same(quickPlay, EventSystem.current.currentSelectedGameObject);

                // Opening the filter hides quick play and moves the selection to the dropdown.
                // Starting a search returns control to the main helper. A search that finds
                // nothing (false) restores quick play and the start helper and hides the back
                // button.
                menu.OnQuickPlayFilterOpened();
                Assert.False(quickPlay.activeSelf);
                Assert.False(start.IsHelperActive);
                Assert.Same(Get(menu, "quickPlayGameModeDropdown"), EventSystem.current.currentSelectedGameObject);
                menu.OnQuickPlaySearchStarted();
                Assert.True(main.IsHelperActive);
                menu.OnQuickPlaySearchCompleted(false);
                Assert.True(quickPlay.activeSelf);
                Assert.True(start.IsHelperActive);
                Assert.False(((Button)Get(menu, "quickPlayBackButton")).gameObject.activeSelf);

                // A second keyboard's player doesn't move the selection; a null one is ignored.
                HardwareManager.Instance.ReportInput("Keyboard2", false);
                menu.SwitchToMainMenuNav();
                Assert.True(main.IsHelperActive);
                // Offline mode stays off after returning to main navigation.
                Assert.False(menu.GetOfflineMode());
                Assert.Same(quickPlay, EventSystem.current.currentSelectedGameObject);
                HardwareManager.Instance.ReportInput("Keyboard1", true);
                menu.SetSelectedGameObject(null);
                Assert.Same(quickPlay, EventSystem.current.currentSelectedGameObject);
                // The main menu counts as open only while its canvas group blocks raycasts.
                Assert.True(menu.IsMenuOpened(MenuUiGamepadHandler.MenuPanel.Main));
                ((CanvasGroup)Get(menu, "mainMenuCg")).blocksRaycasts = false;
                Assert.False(menu.IsMenuOpened(MenuUiGamepadHandler.MenuPanel.Main));
            }
            finally
            {
                Object.DestroyImmediate(menu.gameObject);
                // The hardware manager singleton is destroyed too, so the input reported here does
                // not carry into other tests.
                Object.DestroyImmediate(HardwareManager.Instance.gameObject);
            }
        }
    }
}
