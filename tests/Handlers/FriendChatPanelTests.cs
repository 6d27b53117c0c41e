/*
 * Opens the friend chat panel on a friend, with its send button, navigation helper and message
 * prefab wired in. Text is sent through the input field and read back from the message entries
 * under the messages holder. One test checks that a message shows and the input clears. It also
 * checks that after three quick sends a fourth is dropped until about three seconds pass. The
 * other test checks that a 130-character message is cut to 120.
 */
using System.Linq;
using Handlers.CommonHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Velnodex.Friends;
using Xunit;

namespace Tests.Handlers
{
    public class FriendChatPanelTests
    {
        private readonly FriendChatPanelHandler panel;
        private readonly TMP_InputField input;
        private readonly Transform messages;

        /// <summary>The menu's friend chat panel (open on a friend) with its message prefab and send button, and the friends manager.</summary>
        public FriendChatPanelTests()
        {
            new GameObject("friends").AddComponent<FriendManager>();
            panel = UIParts.Prefab<FriendChatPanelHandler>("friend chat");
            var send = UIParts.ModularButton("send");
            send.light = new GameObject("light").AddComponent<Image>();
            Fields.Set(panel, "sendButton", send);
            Fields.Set(panel, "gamepadNavHelper", panel.gameObject.AddComponent<GamepadNavHelper>());
            panel.messagePrefab = UIParts.Prefab<FriendMessageScript>("message prefab").gameObject;
            input = (TMP_InputField)Fields.Get(panel, "messageToSend");
            messages = (Transform)Fields.Get(panel, "messagesHolder");
            panel.currentFriendId = "friend-1";
            panel.gameObject.SetActive(true);
        }

        private void Send(string text)
        {
            input.text = text;
            panel.SendChatMessage();
        }

        /// <summary>
        /// Reads every message entry's text, inactive ones included, in child order; the last one
        /// is the newest, as the final assert relies on.
        /// </summary>
        private string[] Shown() => messages.GetComponentsInChildren<FriendMessageScript>(true).Select(m => m.messageText.text).ToArray();

        [Fact]
        public void ASentMessageShowsAsTheLocalPlayersAndAFourthQuickOneIsBlockedUntilTheCounterDrains()
        {
            Send("honk");
            Assert.Equal(new[] { "honk" }, Shown());
            Assert.Equal("", input.text);

            Send("honk 2");
            Send("honk 3");
            // The fourth send still clears the input but adds no entry, so the count stays at
            // three.
            Send("honk 4");
            Assert.Equal(3, Shown().Length);
            Assert.Equal("", input.text);

            // After 3.1 seconds the counter has drained enough for the next send to be shown.
            Frames.Wait(3.1f);
            Send("honk 5");
            Assert.Equal("honk 5", Shown().Last());
        }

        [Fact]
        public void ALongMessageIsCutToItsFirst120Characters()
        {
            Send(new string('a', 130));

            Assert.Equal(new string('a', 120), Shown().Single());
        }
    }
}
