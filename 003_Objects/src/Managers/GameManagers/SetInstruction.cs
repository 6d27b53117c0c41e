using System.Collections.Generic;

namespace Managers.GameManagers
{
    /// <summary>
    /// Tells the server (the host's record of the players) that a player is steered by it to its
    /// goal, and with which input.
    /// </summary>
    public static class SetInstruction
    {
        /// <summary>The players the server steers, with whether each plays with a keyboard.</summary>
        public static readonly Dictionary<string, bool> ServerControlled = new Dictionary<string, bool>();

        public static void SendToggleServerPlayerControlledGoTo(string playerId, bool controlled, bool keyboard)
        {
            if (controlled) ServerControlled[playerId] = keyboard;
            else ServerControlled.Remove(playerId);
        }
    }
}
