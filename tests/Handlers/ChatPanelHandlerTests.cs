/*
 * Tests the chat panel in two parts: how it opens and closes, and how incoming and outgoing
 * messages are rendered. The first test follows the panel through the ScenePanelsHandler registry,
 * its CanvasGroup, its opened event and the animation event that finishes closing. The second sets
 * up the managers chat needs, a two-player map scene and a blocked-users file. That file is read
 * from a temporary folder that ENGINE_RESOURCES_PATH points to. It then sends and receives
 * messages and inspects the rows under the messages holder. The environment variable and the
 * temporary folder are restored or removed in the finally block.
 */
using System;
using System.IO;
using System.Linq;
using Handlers.CommonHandlers;
using Managers;
using Tests.Managers;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using ExitGames.Client.Photon;
using Photon.Realtime;
using ScenePanelsHandler = global::Handlers.ScenePanelsHandler;

namespace Tests.Handlers
{
    public class ChatPanelHandlerTests
    {
        [Fact]
        public void TheOpenedChatCountsAsAnOpenPanelAndTakesInputUntilItClosesWhenItsAnimationEnds()
        {
            // The panel registers itself as open here under its object's name, "chat panel".
            var panels = new GameObject("scene panels").AddComponent<ScenePanelsHandler>();
            var panel = UIParts.Prefab<ChatPanelHandler>("chat panel");
            var group = (CanvasGroup)Get(panel, "panelCanvasGroup");
            int opened = 0;
            panel.OnChatPanelOpened += () => opened++;

            // Opening raises the opened event once and makes the canvas group interactable.
            panel.OpenPanel();
            Assert.True(panel.IsPanelOpened());
            Assert.True(panels.IsPanelOpen("chat panel"));
            Assert.True(group.interactable);
            Assert.Equal(1, opened);

            // Closing turns off input and removes the panel from the open list at once.
            // IsPanelOpened stays true until the animation event below.
            panel.ClosePanel();
            Assert.False(group.interactable);
            Assert.False(panels.IsPanelOpen("chat panel"));
            panel.AnimationEvent_DisablePanel();
            Assert.False(panel.IsPanelOpened());
        }

        [Fact]
        public void OnceTheRoomsChatIsReadyMessagesShowUnderTheSendersNameButNotABlockedUsersAndTheSystemsAsItsLine()
        {
            // A unique temporary folder holds the blocked-users file, so runs cannot see each
            // other's files.
            string resources = Path.Combine(Path.GetTempPath(), "hud-match-" + Guid.NewGuid());
            // The earlier value is saved so the finally block can put it back, even if it was
            // unset.
            string previous = Environment.GetEnvironmentVariable("ENGINE_RESOURCES_PATH");
            new GameObject("scene panels").AddComponent<ScenePanelsHandler>();
            // The chat code relies on these managers (UI, sound, network, chat), so each is
            // created before the panel is activated.
            new GameObject("ui").AddComponent<UIManager>().playerInput = Parts.TaskInput();
            new GameObject("sounds").AddComponent<VoiceMessageRecorder>().gameObject.AddComponent<SoundManager>();
            new GameObject("network").AddComponent<Assets.CoreScripts.NetworkManager>();
            new GameObject("chat").AddComponent<ChatManager>();
            var panel = UIParts.Prefab<ChatPanelHandler>("chat panel");
            ((GameObject)Get(panel, "sendMessageIcon")).AddComponent<Image>();
            var holder = (Transform)Get(panel, "messagesHolder");
            var row = UIParts.Prefab<UserMessageHandler>("message");
            // The user-message row is given a MessageHandler whose text is a child TextMeshPro
            // label. This makes each row readable the same way as a system line.
            Set(row.gameObject.AddComponent<MessageHandler>(), "messageText", Parts.Child(row, "text").AddComponent<TextMeshProUGUI>());
            var line = UIParts.Prefab<MessageHandler>("system message");
            var toast = UIParts.Prefab<ChatToastHandler>("toast");
            foreach (var prefab in new Component[] { row, line, toast }) prefab.gameObject.SetActive(true);
            // These private prefab fields are what the panel clones for user messages, system
            // lines and toasts.
            Set(panel, "messageFlippedPrefab", row.gameObject);
            Set(panel, "systemMessagePrefab", line.gameObject);
            Set(panel, "messageToastPrefab", toast.gameObject);
            // The scene has two players. Players[1] is the remote one who gets blocked below.
            using var scene = new MapScene(null, 2);
            var other = scene.Players[1];
            Directory.CreateDirectory(Path.Combine(resources, "Text"));
            // The blocked list holds only the other player's user id, as a JSON array of strings.
            File.WriteAllText(Path.Combine(resources, "Text", "BlockedUsers.json"), $"[\"{other.UserID}\"]");
            Environment.SetEnvironmentVariable("ENGINE_RESOURCES_PATH", resources);
            try
            {
                panel.gameObject.SetActive(true);
                // The panel needs a short wait after activation before the room's chat is ready to
                // take messages.
                Frames.Wait(0.1f);
                panel.SetChatMessage("honk");
                panel.OnTyping();
                // "honk" is sent twice. The test expects only one "honk" row and one system line,
                // "Processing, please wait...".
                panel.SendChatMessage();
                panel.SendChatMessage();
                // A message raised on behalf of the blocked player. It must not produce a row.
                PhotonNetwork.RaiseEvent(ChatManager.CHAT_MESSAGE_EVENT, new object[] { other.UserID, "quack" },
                    new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
                Frames.Wait(0.6f);

                string[] Texts() => holder.GetComponentsInChildren<MessageHandler>(true).Select(m => ((TMP_Text)Get(m, "messageText")).text).ToArray();
                Assert.Equal(new[] { "honk", "Processing, please wait..." }, Texts());
                var name = (TMP_Text)Get(holder.GetComponentInChildren<UserMessageHandler>(true), "nameText");
                // The sent row is labelled with the local player's display name.
                Assert.Equal(scene.Local.DisplayName, name.text);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ENGINE_RESOURCES_PATH", previous);
                // The folder is deleted recursively, because it contains the Text subfolder.
                Directory.Delete(resources, true);
            }
        }
    }
}
