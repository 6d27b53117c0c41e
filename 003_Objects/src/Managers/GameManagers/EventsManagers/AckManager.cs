/*
 * Keeps per-user tallies of received Photon acks and warning counts, keyed by string, next to
 * inspector-tunable soft, hard and warning limits that come in two sets, one for ordinary clients
 * and one for the master client. Initialize empties both tallies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Managers.GameManagers.EventsManagers
{
    public class AckManager : MonoBehaviour
    {
        public float ackSoftLimit = 500f;
        public float ackHardLimit = 600f;
        public float warningLimit = 0.9f;
        public float masterAckSoftLimit = 500f;
        public float masterAckHardLimit = 600f;
        public float masterWarningLimit = 0.9f;
        public string kickMessage = "You have been kicked for being overloaded.";

        /// <summary>
        /// Each key maps to its own list of acks. The map starts empty rather than null, so lookups
        /// work before Initialize is ever called.
        /// </summary>
        private Dictionary<string, List<Objects.PhotonAck>> receivedAcks = new();
        private Dictionary<string, int> userWarnings = new();

        /// <summary>
        /// Starts counting afresh: no acks and no warnings.
        /// </summary>
        public void Initialize()
        {
            receivedAcks.Clear();
            userWarnings.Clear();
        }
    }
}
