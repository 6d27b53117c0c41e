using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// A player's part in the coloured transportation task: whether its button is pressed.
    /// </summary>
    public class PlayerTaskData
    {
        public string playerId;
        public bool ButtonState;
    }

    /// <summary>
    /// The coloured transportation task: players carry (transport) a player's piece to its spot.
    /// One transport runs at a time; cancelling it drops the piece where it is.
    /// </summary>
    public class ColoredTransportationTask : MonoBehaviour
    {
        /// <summary>How far a piece may be from its carrier before the carry stops.</summary>
        public float transportDistance = 2f;

        public bool IsTaskDone { get; set; }

        /// <summary>The entity being carried, and the one carrying it.</summary>
        public PlayableEntity CurrentTransportation { get; private set; }
        public PlayableEntity CurrentTransporter { get; private set; }

        public readonly List<PlayableEntity> PlayersWhoAreCurrentlyDragging = new List<PlayableEntity>();

        private readonly Dictionary<string, PlayerTaskData> playerTaskData = new Dictionary<string, PlayerTaskData>();

        /// <summary>The local player's part in the task; false before it has one.</summary>
        public bool GetPlayerTaskData(out PlayerTaskData data)
        {
            data = null;
            var local = PlayableEntity.Instance;
            if (local == null || local.UserID == null) return false;
            if (!playerTaskData.TryGetValue(local.UserID, out data))
                playerTaskData[local.UserID] = data = new PlayerTaskData { playerId = local.UserID };
            return true;
        }

        /// <summary>Starts carrying transportation with transporter.</summary>
        public void StartTransportation(PlayableEntity transporter, PlayableEntity transportation)
        {
            CurrentTransporter = transporter;
            CurrentTransportation = transportation;
            if (transporter != null && !PlayersWhoAreCurrentlyDragging.Contains(transporter)) PlayersWhoAreCurrentlyDragging.Add(transporter);
        }

        /// <summary>Cancels the running transport; without force, only when the local player carries it.</summary>
        public bool TryToCancel(bool force)
        {
            if (CurrentTransportation == null) return false;
            if (!force && CurrentTransporter != PlayableEntity.Instance) return false;
            CallStopLocalTransportation();
            return true;
        }

        /// <summary>Stops the running transport here.</summary>
        public void CallStopLocalTransportation()
        {
            if (CurrentTransporter != null) PlayersWhoAreCurrentlyDragging.Remove(CurrentTransporter);
            CurrentTransporter = null;
            CurrentTransportation = null;
        }
    }

    /// <summary>
    /// An AI's task of carrying a player somewhere.
    /// </summary>
    public class AITaskTransportPlayer
    {
        public AIController carrier;
        public PlayableEntity carried;

        public bool IsHighlighted { get; private set; }

        public void Highlight() => IsHighlighted = true;

        public void ResetHighlight() => IsHighlighted = false;
    }
}
