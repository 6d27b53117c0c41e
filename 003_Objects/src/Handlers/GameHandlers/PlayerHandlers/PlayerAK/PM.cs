using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers.PlayerAK
{
    /// <summary>The players of the sabotage maps: those in the game, and the warlock (the impostor).</summary>
    public static class PM
    {
        public static List<NewMain> currentPlayers => Object.FindObjectsOfType<NewMain>().ToList();

        public static NewMain currentWarlock => currentPlayers.FirstOrDefault(player => player.role == NewMain.ERole.Impostor);
    }
}
