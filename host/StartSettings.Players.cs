using System;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>
        /// The other players (host/OtherPlayers.cs, the stand-in for other machines' players): HOST_PLAYERS, how many
        /// join each room the local player enters (0 when unset); HOST_ROOMS, how many make a room of their own at the
        /// start, each on its own client (0 when unset).
        /// </summary>
        public static int OtherPlayers => Count("HOST_PLAYERS");

        public static int OtherRooms => Count("HOST_ROOMS");

        static int Count(string setting) =>
            int.TryParse(Environment.GetEnvironmentVariable(setting), out int count) && count > 0 ? count : 0;

        /// <summary>The name an other player signs in under (its account on the game's backend) and goes by.</summary>
        public static string OtherPlayerName(int index) => $"Other {index + 1}";
    }
}
