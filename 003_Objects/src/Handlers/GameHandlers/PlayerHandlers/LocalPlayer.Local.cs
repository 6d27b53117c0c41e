using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The players playing on this machine (local multiplayer), each with its object.
    /// </summary>
    public partial class LocalPlayer
    {
        public static readonly List<LocalPlayer> AllPlayers = new List<LocalPlayer>();

        /// <summary>The player's object (its controller and input under it).</summary>
        public GameObject playerObject;
    }
}
