using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    /// <summary>
    /// Players shown differently: the developers' players (by user id).
    /// </summary>
    public static class VisibilityOverrides
    {
        public static readonly HashSet<string> DevOnlyPlayers = new HashSet<string>();

        public static bool IsDevOnlyPlayer(PlayableEntity player) => player != null && player.UserID != null && DevOnlyPlayers.Contains(player.UserID);
    }

    /// <summary>
    /// The room's miscellaneous options: the comrade options it turned on (by number).
    /// </summary>
    public static class Miscellaneous
    {
        public static readonly HashSet<int> ComradeOptions = new HashSet<int>();

        public static bool IsComradeEnabled(int option) => ComradeOptions.Contains(option);
    }
}
