using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>
        /// The location the entity's current room names (its room name read as an ELocation), NONE
        /// when the room is none of them.
        /// </summary>
        public ELocation CachedCurrentLocation =>
            Enum.TryParse(RoomName, true, out ELocation location) ? location : ELocation.NONE;

        /// <summary>Whether the entity is being teleported right now.</summary>
        [NonSerialized] public bool IsTeleporting;

        /// <summary>The teleporters the entity came through and stands in.</summary>
        public readonly List<GameObject> ActiveTeleporters = new List<GameObject>();

        /// <summary>The teleporter the entity last arrived at.</summary>
        [NonSerialized] public string LastTeleporterInvokedID;

        /// <summary>A bound entity is frozen in place.</summary>
        public bool isBinded => playerFrozen;

        /// <summary>The local player's controls drive the local entity; the network the others.</summary>
        public ControllerTypes controllerType => IsLocal ? ControllerTypes.PlayerControls : ControllerTypes.Remote;
    }
}
