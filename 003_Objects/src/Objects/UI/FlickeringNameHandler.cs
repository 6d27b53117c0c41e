using System;
using System.Collections.Generic;

namespace Objects.UI
{
    /// <summary>
    /// The players' names as the room shows them: each player's reference (the volume the player
    /// is heard at and the chat status) by user id. A changed reference is announced so the names
    /// show it.
    /// </summary>
    public class FlickeringNameHandler
    {
        /// <summary>A player's shown state.</summary>
        public class PlayerReference
        {
            public int volume = (int)NetworkedPlayer.DefaultVolume;
            public NetworkedPlayer.ChatStatus chatStatus;
        }

        public static FlickeringNameHandler Instance { get; } = new FlickeringNameHandler();

        public readonly Dictionary<string, PlayerReference> playerReferences = new Dictionary<string, PlayerReference>();

        /// <summary>Raised with the user id whose reference changed.</summary>
        public event Action<string, PlayerReference> OnPlayerReferenceUpdated;

        /// <summary>Announces the player's reference as it now is.</summary>
        public void UpdatePlayerReference(string userId)
        {
            if (playerReferences.TryGetValue(userId, out PlayerReference reference))
                OnPlayerReferenceUpdated?.Invoke(userId, reference);
        }

        /// <summary>Sets the player's chat status (the reference is made if the player has none) and announces it.</summary>
        public void UpdateChatStatus(string userId, NetworkedPlayer.ChatStatus status)
        {
            if (!playerReferences.TryGetValue(userId, out PlayerReference reference))
                playerReferences[userId] = reference = new PlayerReference();
            reference.chatStatus = status;
            UpdatePlayerReference(userId);
        }
    }
}
