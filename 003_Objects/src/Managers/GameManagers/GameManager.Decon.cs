using System;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;

namespace Managers.GameManagers
{
    /// <summary>
    /// The decontamination room's settings and the state it reads: whether an admin holds actions back,
    /// whether the game is played online, the time all clients share, and whether the local player is outside.
    /// </summary>
    public partial class GameManager
    {
        /// <summary>The decontamination room's timings and chances.</summary>
        [Serializable]
        public class DeconConfig
        {
            /// <summary>Seconds from leaving the room until it can decontaminate again.</summary>
            public float deconTime = 30f;

            /// <summary>Seconds a decontamination lasts.</summary>
            public float undeconTime = 10f;

            /// <summary>Whether entering late adds the time since the room was ready to the decontamination.</summary>
            public bool deconPenalty;

            /// <summary>The stamina the local player spends on entering the room.</summary>
            public float staminaDeconConsumption = 10f;

            /// <summary>A player who can't be sanitised is quarantined with a chance of 1 in this.</summary>
            public int deconQuarantineChance = 10;
        }

        public DeconConfig configData = new DeconConfig();

        /// <summary>Set while an admin holds the players' actions back.</summary>
        public bool adminPreventAction;

        /// <summary>Whether the game runs connected to the network (not offline).</summary>
        public bool isOnline => PhotonNetwork.IsConnected && !PhotonNetwork.OfflineMode;

        /// <summary>Whether the local player is outside (not in the basement, not on another floor).</summary>
        public bool IsOutside => PlayableEntity.Instance != null && PlayableEntity.Instance.IsOutside;

        /// <summary>The network's time in seconds, the same on every client.</summary>
        public float RealWorldTime() => (float)PhotonNetwork.Time;
    }
}
