/*
 * Checks the HUD's PlayerButtonController on a bare object and the inactivity kick in a full match
 * stage. The controller's private prefab and anchor fields are set through reflection before it is
 * activated. One frame then runs so its setup can create the use button. The remaining steps cover
 * registering a name twice, lookup by keybind and anchor, the three ways clicks are blocked, and
 * deletion. The second test shortens MapManager's inactivity times and checks the warning, the
 * reset on a key press and the final leave.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Host;
using Managers;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Match
{
    /// <summary>The rules the match's HUD and room rest on: the player buttons' registry and clicks, and the inactive player's leave.</summary>
    public class MatchPartsTests
    {
        /// <summary>
        /// Builds a UIButton with its own onClick and a key overlay child, under the inactive
        /// prefabs holder, so the prefab itself is never shown.
        /// </summary>
        static UIButton ButtonPrefab(Transform holder)
        {
            var go = new GameObject("button", typeof(RectTransform), typeof(Image), typeof(Button));
            go.transform.SetParent(holder, false);
            var button = go.AddComponent<UIButton>();
            button.onClick = new UnityEvent();
            button.keyOverlay = new GameObject("overlay", typeof(RectTransform), typeof(Image));
            button.keyOverlay.transform.SetParent(go.transform, false);
            return button;
        }

        [Fact]
        public void AButtonNameIsRegisteredOnceDisabledButtonsAndADisabledControllerDoNotClickAndADeletedButtonGoes()
        {
            // The object is activated only after its fields are set, so the controller starts with
            // them in place.
            var go = Frames.Inactive("player buttons");
            var controller = go.AddComponent<PlayerButtonController>();
            var prefabs = Frames.Inactive("prefabs");
            prefabs.transform.SetParent(go.transform);
            Set(controller, "buttonPrefab", ButtonPrefab(prefabs.transform).gameObject);
            var useAnchor = new GameObject("use anchor", typeof(RectTransform)).transform;
            var reportAnchor = new GameObject("report anchor", typeof(RectTransform)).transform;
            useAnchor.SetParent(go.transform);
            reportAnchor.SetParent(go.transform);
            Set(controller, "_useAnchor", useAnchor);
            go.SetActive(true);
            // One frame lets the controller finish setting up; the use button must exist
            // afterwards.
            EngineLoop.RunFrame();
            Assert.True(controller.HasButton(PlayerButtonController.USE_BUTTON_NAME));

            Assert.True(controller.RegisterButton("report", InputManager.EInputAction_GameControls.Report, reportAnchor, out UIButton report));
            // A name that is already registered returns false and hands back the existing button;
            // the new keybind and anchor are ignored.
            Assert.False(controller.RegisterButton("report", InputManager.EInputAction_GameControls.Use, useAnchor, out UIButton again));
            Assert.Same(report, again);
            Assert.Same(report, controller.GetButtonFromKeybind(InputManager.EInputAction_GameControls.Report));
            Assert.Same(report, controller.GetButtonFromAnchor(reportAnchor));
            Assert.Equal(reportAnchor, report.transform.parent);
            int clicks = 0;
            report.onClick.AddListener(() => clicks++);

            controller.ClickButton(report);
            Assert.Equal(1, clicks);
            // A name in the exclusion list keeps its button interactable.
            controller.DisableAllButtons(new[] { "report" });
            Assert.True(report.Interactable);
            controller.DisableAllButtons();
            controller.ClickButton(report);
            Assert.Equal(1, clicks);
            controller.EnableAllButtons();
            // Even with every button enabled, the controller-wide DisableButtons flag still blocks
            // the click.
            controller.DisableButtons = true;
            controller.ClickButton(report);
            Assert.Equal(1, clicks);

            controller.DeleteButton("report");
            // Unity destroys objects at the end of a frame, so a frame runs before the deleted
            // button compares equal to null.
            EngineLoop.RunFrame();
            Assert.False(controller.HasButton("report"));
            Assert.True(report == null);
            Assert.Null(controller.GetButtonFromKey("report"));
        }

        [Fact]
        public void AnIdlePlayerIsWarnedThenLeavesTheRoomAndAnyKeyPressedMeanwhileStartsTheCountAgain()
        {
            using var stage = new MatchStage();
            MapManager map = MapManager.Instance;
            map.inactiveTimeThresholdBumpTime = 1f;
            // With a 2 s threshold, the two 1.2 s waits below each stay under it unless the count
            // keeps running.
            map.privateInactiveTimeThreshold = map.inactiveTimeThreshold = 2f;
            var warning = (GameObject)Get(map, "inactivityScreen");
            Frames.Wait(1.2f);
            Assert.True(warning.activeSelf);
            // A key press hides the warning and restarts the count, so the room is still joined
            // 1.2 s later.
            HostRun.Press("<Keyboard>/d");
            Assert.False(warning.activeSelf);
            Frames.Wait(1.2f);
            Assert.True(PhotonNetwork.InRoom);
            // Left without further input, the player leaves the room and returns to the menu, with
            // no GameManager remaining.
            Assert.True(HostRun.RunUntil(() => GameManager.Instance == null && scr_MenuManager.I.currentMenu == 0, 120));
            Assert.False(PhotonNetwork.InRoom);
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }
    }
}
