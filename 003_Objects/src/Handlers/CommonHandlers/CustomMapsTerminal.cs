using System.Collections.Generic;
using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The custom maps terminal: the room's moderators and the players whose mics are blocked.
    /// </summary>
    public class CustomMapsTerminal : MonoBehaviour
    {
        private static CustomMapsTerminal cached;

        public static CustomMapsTerminal instance =>
            cached != null ? cached : cached = FindObjectOfType<CustomMapsTerminal>(true) ?? new GameObject(nameof(CustomMapsTerminal)).AddComponent<CustomMapsTerminal>();

        /// <summary>Whether the local player administers the room.</summary>
        public static bool IsAuthorizedAdmin;

        public readonly HashSet<string> moderators = new HashSet<string>();
        public readonly HashSet<string> blockedSpeakers = new HashSet<string>();

        public void SetModerator(string userId) => moderators.Add(userId);

        /// <summary>Blocks the player's mic in the room until they leave.</summary>
        public void CmdBlockSpeakerMute(string userId) => blockedSpeakers.Add(userId);
    }
}
