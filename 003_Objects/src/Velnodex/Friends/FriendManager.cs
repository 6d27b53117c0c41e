using System;
using System.Collections.Generic;
using System.Linq;
using Objects;
using UnityEngine;

namespace Velnodex.Friends
{
    /// <summary>
    /// Keeps the player's friend state from the last friends poll (polled from the game's services
    /// while signed in), for the friends panel, the chat panel and the blocked list.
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

        /// <summary>Seconds to wait before polling again after a poll that failed with no list to go by.</summary>
        public const float RetrySeconds = 30f;

        /// <summary>Raised with the friend state after each poll.</summary>
        public event Action<FriendsList> OnFriendsListUpdated;

        private float nextPoll;
        private System.Threading.Tasks.Task<RequestResponse<FriendsList>> polling;

        private void Awake() => Instance = this;

        /// <summary>
        /// While the player is signed in to the services, the friend state is polled when the last poll's nextPoll (seconds)
        /// is up; its answer is taken on the player loop once it is in.
        /// </summary>
        private void Update()
        {
            if (polling != null)
            {
                if (!polling.IsCompleted) return;
                Polled(polling.Result);
                polling = null;
            }
            if (ServicesManager.client == null) return;
            nextPoll -= Time.deltaTime;
            if (nextPoll <= 0f) Poll();
        }

        /// <summary>Asks the services for the friend state, which replaces the list once answered.</summary>
        public void Poll() => polling = ServicesManager.client.GetFriendsList();

        private void Polled(RequestResponse<FriendsList> answer)
        {
            if (answer.requestState == RequestState.SUCCESS && answer.body != null)
            {
                friendsList = answer.body;
                OnFriendsListUpdated?.Invoke(friendsList);
            }
            nextPoll = friendsList != null ? friendsList.nextPoll : RetrySeconds;
        }

        /// <summary>
        /// The friend's name, or null when the user is no friend.
        /// </summary>
        public string GetFriendNameByUserId(string userId)
            => friendsList?.friends?.FirstOrDefault(friend => friend.friendId == userId)?.friendName;

        public bool CacheContainsDeletedUser(string userId) => deletedUsersCache.Contains(userId);
    }
}
