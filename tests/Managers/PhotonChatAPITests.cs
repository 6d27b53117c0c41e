/*
 * Checks PhotonChatAPI against the chat service. Connecting subscribes both named channels and
 * delivers messages to the static listener, and a dropped client reconnects on its own. Calling
 * Disconnect ends the session.
 */
using System.Collections.Generic;
using APIs.Photon;
using Photon.Chat;
using Photon.Pun;
using Xunit;

namespace Tests.Managers
{
    public class PhotonChatAPITests
    {
        [Fact]
        public void ConnectingJoinsBothChannelsAndADroppedChatComesBackUnderThePlayersName()
        {
            var chat = new PhotonChatAPI();
            var got = new List<(string channel, string sender, object message)>();
            // Only the first sender and message of each callback are recorded.
            PhotonChatAPI.ListenForMessages((channel, senders, messages) => got.Add((channel, senders[0], messages[0])));
            string nick = PhotonNetwork.NickName;
            PhotonNetwork.NickName = "Goose nick";
            try
            {
                chat.Connect("goose-id", "chat-tests-room", "chat-tests-system");
                // Service pumps the chat client, and messages and state changes arrive through
                // these calls.
                PhotonChatAPI.Service();
                PhotonChatAPI.SendMessage("chat-tests-room", "hello");
                PhotonChatAPI.SendMessage("chat-tests-system", "notice");
                PhotonChatAPI.Service();
                // The sender is the user id passed to Connect, not the nickname.
                Assert.Equal(new[] { ("chat-tests-room", "goose-id", (object)"hello"), ("chat-tests-system", "goose-id", (object)"notice") }, got);

                PhotonChatAPI.chatClient.Disconnect();
                PhotonChatAPI.Service();
                // Two Service calls bring the dropped client back to the front end, now with the
                // player's nickname as its UserId.
                PhotonChatAPI.Service();
                Assert.Equal(ChatState.ConnectedToFrontEnd, PhotonChatAPI.chatClient.State);
                Assert.Equal("Goose nick", PhotonChatAPI.chatClient.UserId);

                // Disconnect ends the session: no reconnect follows.
                chat.Disconnect();
                PhotonChatAPI.Service();
                PhotonChatAPI.Service();
                Assert.Equal(ChatState.Disconnected, PhotonChatAPI.chatClient.State);
            }
            finally
            {
                PhotonNetwork.NickName = nick;
                PhotonChatAPI.chatClient.Disconnect();
            }
        }
    }
}
