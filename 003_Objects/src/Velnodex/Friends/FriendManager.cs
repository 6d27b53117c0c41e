using System.Collections.Generic;
using System.Linq;
using Objects;
using UnityEngine;

namespace Velnodex.Friends
{
    /// <summary>
    /// Keeps the player's friend state from the last friends poll, for the chat panel and the
    /// blocked list.
    /// </summary>
    public class FriendManager : MonoBehaviour
    {
        public static FriendManager Instance { get; private set; }

        /// <summary>
        /// The friend state of the last poll.
        /// </summary>
        public FriendsList friendsList;

        /// <summary>
        /// Ids of users found to have deleted their account.
        /// </summary>
        public HashSet<string> deletedUsersCache = new HashSet<string>();

        private void Awake() => Instance = this;

        /// <summary>
        /// The friend's name, or null when the user is no friend.
        /// </summary>
        public string GetFriendNameByUserId(string userId)
            => friendsList?.friends?.FirstOrDefault(friend => friend.friendId == userId)?.friendName;

        public bool CacheContainsDeletedUser(string userId) => deletedUsersCache.Contains(userId);
    }
}
