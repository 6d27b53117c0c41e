using System.Collections.Generic;
using Objects;
using Photon.Pun;
using UnityEngine;
using Velnodex.Friends;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The player's social side: chats with friends (kept in the game's database), unread
    /// messages, notifications, and the remote players heard on voice chat.
    /// </summary>
    public class SocialHandler : Singleton<SocialHandler>
    {
        /// <summary>The remote players heard on voice chat (the first is the one being set).</summary>
        public readonly Queue<GameObject> remoteVCUsers = new Queue<GameObject>();

        /// <summary>Unread messages by friend id.</summary>
        public readonly Dictionary<string, int> unreadMessages = new Dictionary<string, int>();

        private static string Me => AuthHandler.instance.GetUserID();

        public void clearUnreadMessage(string friendId) => unreadMessages.Remove(friendId);

        /// <summary>A message from the local player to the friend.</summary>
        public FriendMessage CreateFriendMessage(string friendId, string text, long time, bool stored) =>
            new FriendMessage(time, text, true) { senderId = Me, receiverId = friendId, stored = stored };

        /// <summary>Adds the message to both players' chat histories.</summary>
        public void SendFriendChatMessage(FriendMessage message)
        {
            if (!message.stored) return;
            NetworkRequester.Instance.CallSafe_DBPost($"friends/{message.senderId}/{message.receiverId}/chatHistory", message);
            NetworkRequester.Instance.CallSafe_DBPost($"friends/{message.receiverId}/{message.senderId}/chatHistory", message);
        }

        /// <summary>Tells the friend a message came.</summary>
        public void SendFriendNotification(string friendId, string text) =>
            NetworkRequester.Instance.CallSafe_DBPost($"notifications/{friendId}", new { from = Me, text });

        /// <summary>Records a message event (e.g. one that was blocked) for the friend.</summary>
        public void SendFriendEventMessage(string friendId, string text, long time, bool blocked) =>
            NetworkRequester.Instance.CallSafe_DBPost($"friends/{friendId}/{Me}/events", new { from = Me, text, time, blocked });

        /// <summary>The name shown for a user: the local player's nickname, else the friend's name.</summary>
        public string GetDisplayName(string userId)
        {
            if (userId != null && userId == Me)
                return PhotonNetwork.NickName;
            return FriendManager.Instance != null ? FriendManager.Instance.GetFriendNameByUserId(userId) : userId;
        }
    }
}
