/*
 * Builds single settings controls outside any scene and checks their rules. A selected slider
 * steps with the d-pad and hands the selection to its explicit neighbours on the gamepad's south
 * and east buttons. A setting takes its recommended value from the room's players or a mode's
 * override, and keeps a value set by hand when only the player count changes. A help value mirrors
 * its setting's three-state toggle and hides its question mark along with itself. The toggle
 * cycles on each click and reports every step.
 */
using Handlers.SettingsHandler;
using Photon.Pun;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.HostRun;

namespace Tests.MenuPanels
{
    public class SettingsTests
    {
        [Fact]
        public void ASelectedSliderStepsWithTheDpadAndTheGamepadsButtonsLeaveItSideways()
        {
            // An event system must exist for the selected object to be tracked. The two side
            // buttons are children of one row.
            var eventSystem = new GameObject("event system").AddComponent<EventSystem>();
            var row = new GameObject("row");
            Button Side(string name) => Parts.Child(row.transform, name).AddComponent<Button>();
            Button back = Side("back"), next = Side("next");
            // The slider is built on an inactive object and its handler is added before
            // activation. Anything that runs at enable time then sees the range, value and
            // navigation already set.
            var sliderObject = Frames.Inactive("volume");
            var slider = sliderObject.AddComponent<Slider>();
            slider.minValue = 0;
            slider.maxValue = 10;
            // Whole numbers make each d-pad step exactly 1: two rights take 5 to 7, and one left
            // brings it back to 6.
            slider.wholeNumbers = true;
            slider.value = 5;
            // Explicit navigation names the neighbours that the gamepad's buttons move the
            // selection to.
            slider.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnLeft = back, selectOnRight = next };
            sliderObject.AddComponent<SliderGamepadHandler>();
            sliderObject.SetActive(true);
            var pad = InputSystem.AddDevice("Gamepad");
            try
            {
                eventSystem.SetSelectedGameObject(sliderObject);
                Press("<Gamepad>/dpad/right");
                Press("<Gamepad>/dpad/right");
                Assert.Equal(7, slider.value);
                Press("<Gamepad>/dpad/left");
                Assert.Equal(6, slider.value);
                // Left on the d-pad moves the value, not the selection.
                Assert.Same(sliderObject, eventSystem.currentSelectedGameObject);

                // South moves the selection to the right-hand neighbour, east to the left-hand
                // one.
                Press("<Gamepad>/buttonSouth");
                Assert.Same(next.gameObject, eventSystem.currentSelectedGameObject);
                eventSystem.SetSelectedGameObject(sliderObject);
                Press("<Gamepad>/buttonEast");
                Assert.Same(back.gameObject, eventSystem.currentSelectedGameObject);
                // Deselected, the slider no longer takes the d-pad.
                Press("<Gamepad>/dpad/right");
                Assert.Equal(6, slider.value);
            }
            finally { InputSystem.RemoveDevice(pad); }
        }

        [Fact]
        public void ASettingTakesTheValueRecommendedForTheRoomsPlayersAndAModesOverrideKeepsItWhenAPlayerJoins()
        {
            var setting = Frames.Inactive("setting").AddComponent<SettingObjectHandler>();
            // Recommended values are indexed by player count, so one player takes 1. The Chaos
            // override replaces the list with a single 9.
            setting.recommendedValues = new[] { 1f, 2f, 3f };
            setting.recommendedValuesOverrides = new[] { new SettingDefaultOverride("Chaos", new[] { 9f }) };
            setting.gameObject.SetActive(true);
            var sent = 0;
            setting.onChangeSetting.AddListener(() => sent++);
            setting.SetActive(true);
            // A room is made before the refreshes, since the recommendation is taken for the
            // room's players.
            PhotonNetwork.ConnectToRegion("eu");
            PhotonNetwork.CreateRoom("settings");
            EngineLoop.RunFrame();
            try
            {
                // One player: the first value; a longer list than players is cut, a shorter one keeps its last.
                setting.RefreshSettings(true, "Classic", SettingObjectHandler.RefreshSettingsReason.InitialSettings);
                Assert.Equal(1f, setting.GetValue());
                // The initial refresh fired the change event exactly once.
                Assert.Equal(1, sent);
                setting.RefreshSettings(true, "Chaos", SettingObjectHandler.RefreshSettingsReason.GamemodeChanged);
                Assert.Equal(9f, setting.GetValue());
                // A value set by hand survives a refresh whose reason is only a change in player
                // count, even under the Chaos override.
                setting.SetValue(4f);
                setting.RefreshSettings(true, "Chaos", SettingObjectHandler.RefreshSettingsReason.TotalPlayersChanged);
                Assert.Equal(4f, setting.GetValue());
                // Without switching to the recommendation nothing changes.
                setting.RefreshSettings(false, "Classic", SettingObjectHandler.RefreshSettingsReason.GamemodeChanged);
                Assert.Equal(4f, setting.GetValue());
            }
            finally { PhotonNetwork.Disconnect(); }
        }

        [Fact]
        public void AHelpValueFollowsItsSettingsMaybeToggleAndHiddenStopsFollowing()
        {
            var toggle = UIParts.Prefab<MaybeToggleSettingValueHandler>("jester setting");
            // The toggle carries a setting whose id is the one the help value looks up. It starts
            // at No, read as 0.
            toggle.gameObject.AddComponent<SettingObjectHandler>().id = "Jester";
            toggle.isUpcoming = true;
            toggle.gameObject.SetActive(true);
            var help = UIParts.Prefab<HelpValueHandler>("jester help");
            help.settingId = "Jester";
            help.gameObject.SetActive(true);
            EngineLoop.RunFrame();
            // Initialize is called after one frame, with both objects already active.
            help.Initialize();
            var questionMark = (UnityEngine.UI.Image)Fields.Get(help, "maybeQuestionMark");
            Assert.Equal(0, help.GetValue());

            // Two clicks go from No to Yes, then from Yes to Maybe. A short wait follows before
            // the help value is read.
            toggle.button.onClick.Invoke();
            toggle.button.onClick.Invoke();
            Frames.Wait(0.1f);
            Assert.Equal((int)MaybeToggleSettingValueHandler.MaybeState.Maybe, help.GetValue());
            Assert.True(questionMark.gameObject.activeSelf);

            // Hiding the help value also hides its question mark. Showing it brings the mark back
            // while the value is still Maybe.
            help.Hide();
            Assert.False(help.gameObject.activeSelf);
            Assert.False(questionMark.gameObject.activeSelf);
            help.Show();
            Assert.True(questionMark.gameObject.activeSelf);
        }

        [Fact]
        public void AMaybeToggleGoesRoundNoYesAndMaybeForAnUpcomingRoleAndSendsEachClick()
        {
            var toggle = UIParts.Prefab<MaybeToggleSettingValueHandler>("role");
            var setting = toggle.gameObject.AddComponent<SettingObjectHandler>();
            toggle.isUpcoming = true;
            toggle.gameObject.SetActive(true);
            EngineLoop.RunFrame();
            var states = new System.Collections.Generic.List<MaybeToggleSettingValueHandler.MaybeState>();
            toggle.OnStateChanged += states.Add;
            // The three clicks go Yes, Maybe, No, and OnStateChanged reports each one.
            for (int click = 0; click < 3; click++) toggle.button.onClick.Invoke();
            Assert.Equal(new[] { MaybeToggleSettingValueHandler.MaybeState.Yes, MaybeToggleSettingValueHandler.MaybeState.Maybe, MaybeToggleSettingValueHandler.MaybeState.No }, states);
            // The setting's value is 0 at No. The fourth click makes it 1, with only the yes
            // object shown.
            Assert.Equal(0f, setting.GetValue());
            toggle.button.onClick.Invoke();
            Assert.Equal(1f, setting.GetValue());
            Assert.True(toggle.yesObj.activeSelf);
            Assert.False(toggle.maybeObj.activeSelf);
            // Turning interaction off shows on the toggle's button itself.
            toggle.SetInteractable(false);
            Assert.False(toggle.button.interactable);
        }
    }
}
