/*
 * Checks the in-game HUD's notification queue, its voice buttons and its task bar and task list.
 * Hud builds a scene root holding a TaskList object, a voice chat handler, a circle-notification
 * prefab and the HUD with its role icon. It also writes the comms option and calls Initialize once
 * the HUD is active. CleanUp destroys the whole scene and removes the comms option, so later tests
 * start without it. The first test moves five notifications through the queue; the second runs
 * Photon offline inside a room.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.CoreScripts;
using Photon.Pun;
using Handlers.GameHandlers;
using Objects;
using UI.Notifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class GamePanelHandlerTests
    {
        /// <summary>The in-game HUD as the scene holds it, beside the task list and the voice chat; comms as given.</summary>
        static GamePanelHandler Hud(bool comms, out GameObject scene)
        {
            scene = new GameObject("scene");
            var taskList = new GameObject("TaskList");
            taskList.transform.SetParent(scene.transform);
            taskList.AddComponent<TaskList>();
            Parts.Child(scene.transform, "voice").AddComponent<VoiceChatHandler>();
            ((Dictionary<string, float>)Get(GameSettingsHandler.Instance.CurrentOptions, "values"))[GameSettings.CommTypes] = comms ? 1f : 0f;

            var go = Frames.Inactive("hud");
            go.transform.SetParent(scene.transform);
            go.AddComponent<RectTransform>();
            var hud = go.AddComponent<GamePanelHandler>();
            hud.uiRoleIconHandler = Parts.Child(hud, "role").AddComponent<UIRoleIconHandler>();
            // The prefab sits under the scene root, so CleanUp's single destroy also removes it.
            var prefab = Frames.Inactive("circle").AddComponent<CircleNotification>();
            prefab.gameObject.AddComponent<RectTransform>();
            prefab.transform.SetParent(scene.transform);
            Parts.Fill(prefab);
            prefab.gameObject.SetActive(true);
            Set(hud, "notificationCirclePrefab", prefab);
            Parts.Fill(hud);
            go.SetActive(true);
            // Initialize is called only after activation, so it runs on a live HUD.
            hud.Initialize();
            return hud;
        }

        static void CleanUp(GameObject scene)
        {
            Object.DestroyImmediate(scene);
            ((Dictionary<string, float>)Get(GameSettingsHandler.Instance.CurrentOptions, "values")).Remove(GameSettings.CommTypes);
        }

        [Fact]
        public void NotificationsShowFourAtATimeAndEachLeavesSixSecondsAfterItCameUp()
        {
            var hud = Hud(false, out var scene);
            try
            {
                // Five are queued; one update shows four, each with its own text, and the fifth
                // waits.
                for (int i = 1; i <= 5; i++) hud.AddNotification_MediumScan(i, 8);
                hud.NotificationUpdate();
                var active = (List<NotificationBase>)Get(hud, "activeNotifications");
                Assert.Equal(4, active.Count);
                var shown = active.Select(n => ((CircleNotification)n).Text.text).ToList();
                Assert.Equal(4, shown.Distinct().Count());

                // One second in, the first is fully visible and a further update still keeps all
                // four.
                Frames.Wait(1f);
                Assert.Equal(1f, active[0].CanvasGroup.alpha);
                hud.NotificationUpdate();
                Assert.Equal(4, active.Count);
                // Six seconds after they came up, one update removes all four and the next brings
                // in the fifth, whose text was none of the first four.
                Frames.Wait(5f);
                hud.NotificationUpdate();
                Assert.Empty(active);
                hud.NotificationUpdate();
                Assert.DoesNotContain(((CircleNotification)Assert.Single(active)).Text.text, shown);
                hud.RemoveAllNotifications();
                Assert.Single(active);
            }
            finally { CleanUp(scene); }
        }

        [Fact]
        public void TheVoiceButtonsFollowTheCommsSettingAndTheTaskBarAndListFollowTheirCalls()
        {
            // Offline mode and a room give LocalPlayer an actor number, which is copied into the
            // settings and marked as super speaker; the finally block undoes all of this.
            PhotonNetwork.OfflineMode = true;
            PhotonNetwork.CreateRoom("hud-room");
            NetworkManager.SettingsData.AdditionalSettings.ActorNumber = PhotonNetwork.LocalPlayer.ActorNumber;
            NetworkManager.SettingsData.AdditionalSettings.IsSuperSpeaker = true;
            var hud = Hud(true, out var scene);
            try
            {
                // With comms on and the local player as super speaker, the super speaker, mic and
                // deafen buttons all show after Initialize.
                Assert.True(((GameObject)Get(hud, "superSpeakerButton")).activeSelf);
                Assert.True(((GameObject)Get(hud, "micButton")).activeSelf);
                Assert.True(((GameObject)Get(hud, "deafenButton")).activeSelf);
                hud.UpdateSuperListenerButton(true);
                Assert.True(((GameObject)Get(hud, "superListenerButton")).activeSelf);
                ((Dictionary<string, float>)Get(GameSettingsHandler.Instance.CurrentOptions, "values"))[GameSettings.CommTypes] = 0f;
                hud.UpdateSuperListenerButton(true);
                Assert.False(((GameObject)Get(hud, "superListenerButton")).activeSelf);

                // ChangeAmountFilled alone leaves the bar's size; UpdateTaskBar then applies the
                // width of 200 with a height of 15.
                hud.ChangeAmountFilled(200f);
                Assert.NotEqual(new Vector2(200f, 15f), ((Image)Get(hud, "bar")).rectTransform.sizeDelta);
                hud.UpdateTaskBar();
                Assert.Equal(new Vector2(200f, 15f), ((Image)Get(hud, "bar")).rectTransform.sizeDelta);

                var duties = (RectTransform)Get(hud, "dutiesRect");
                // Forcing the list visible and then toggling hides it at y -195; toggling again
                // shows it at y 80 with the arrow flipped to y scale -1.
                hud.TaskListToggleVisibility(true);
                hud.TaskListToggleVisibility();
                Assert.False(hud.TaskListIsVisible());
                Assert.Equal(-195f, duties.anchoredPosition.y);
                hud.TaskListToggleVisibility();
                Assert.Equal(80f, duties.anchoredPosition.y);
                Assert.Equal(-1f, ((Transform)Get(hud, "dropdownArrow")).localScale.y);
                // The task list gets a RectTransform and one child, so index 0 returns that child
                // and index 1 is out of range and gives null.
                hud.GetTaskList().AddComponent<RectTransform>();
                Parts.Child(hud.GetTaskList().transform, "task");
                Assert.Equal("task", hud.TaskListGetTaskAtIndex(0).name);
                Assert.Null(hud.TaskListGetTaskAtIndex(1));
                Frames.Wait(0.1f);
                // After a tenth of a second, the mic button sits at y 280.
                Assert.Equal(280f, ((GameObject)Get(hud, "micButton")).transform.localPosition.y);
            }
            finally
            {
                CleanUp(scene);
                NetworkManager.SettingsData.AdditionalSettings.ActorNumber = -1;
                NetworkManager.SettingsData.AdditionalSettings.IsSuperSpeaker = false;
                PhotonNetwork.LeaveRoom();
                PhotonNetwork.OfflineMode = false;
            }
        }
    }
}
