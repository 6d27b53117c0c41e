using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The entity at a workstation (such as an intercom): the station, the time it has left there, and its name.</summary>
    public abstract partial class PlayableEntity
    {
        /// <summary>The workstation the entity works at; none when it is at none.</summary>
        public MonoBehaviour WorkstationComponent { get; set; }

        /// <summary>The time (seconds) the entity has left at its workstation.</summary>
        public float RemainingTime { get; set; }

        /// <summary>The entity's name as shown.</summary>
        public string EntityName => Nickname;
    }
}
