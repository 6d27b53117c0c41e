using System.Collections.Generic;

namespace Managers
{
    /// <summary>
    /// The lobby the match was started from; players it has put under its control (taken over
    /// by the lobby, as in a tutorial or a replay) can't use their buttons.
    /// </summary>
    public class Lobby
    {
        public static Lobby CurrentLobby { get; set; }

        private readonly HashSet<string> controlledPlayers = new HashSet<string>();

        public bool IsPlayerInControl(string playerId) => playerId != null && controlledPlayers.Contains(playerId);

        public void SetPlayerInControl(string playerId, bool inControl)
        {
            if (inControl) controlledPlayers.Add(playerId);
            else controlledPlayers.Remove(playerId);
        }
    }
}
