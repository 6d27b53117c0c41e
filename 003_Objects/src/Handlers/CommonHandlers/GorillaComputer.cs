using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The room's computer: the connection state, which players have loaded in, the voice chat's
    /// cooldown, the offline rig that names players, and the input lock.
    /// </summary>
    public class GorillaComputer : MonoBehaviour
    {
        /// <summary>The rig of the local player while offline; it knows the players' names by their hash.</summary>
        public class OfflineRig
        {
            public readonly Dictionary<string, string> namesByHash = new Dictionary<string, string>();

            /// <summary>The player's name for the hash (the hash itself when unknown).</summary>
            public string playerHashToName(string hash) =>
                hash != null && namesByHash.TryGetValue(hash, out var name) ? name : hash;
        }

        private static GorillaComputer cached;

        /// <summary>The computer in the scene (made when there is none).</summary>
        public static GorillaComputer instance =>
            cached != null ? cached : cached = FindObjectOfType<GorillaComputer>() ?? new GameObject(nameof(GorillaComputer)).AddComponent<GorillaComputer>();

        public bool isConnectedToMaster;

        /// <summary>Whether each player (by id) has loaded into the room.</summary>
        public Dictionary<string, bool> playerLoadedStatus;

        public readonly OfflineRig OfflineVRRig = new OfflineRig();

        /// <summary>Seconds left before the voice chat can be turned on again.</summary>
        public float voiceChatOnCooldownTime;

        /// <summary>When the voice chat setting last changed (unix ms).</summary>
        public long voiceChatOnTimestamp;

        /// <summary>Whether the age-gated (KID) input is allowed.</summary>
        public bool EnableKIDInput = true;

        public bool InputLocked { get; private set; }

        /// <summary>Locks (or unlocks) the input after the delay.</summary>
        public IEnumerator DelayLockInput(float delay, bool locked)
        {
            yield return new WaitForSeconds(delay);
            InputLocked = locked;
        }
    }
}
