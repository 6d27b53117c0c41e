using System;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>
        /// The map and the mode of the game the menu creates, chosen as the menu's room creation chooses them (the
        /// creation handler's map and mode): settings HOST_MAP (an EMap name, e.g. NexusColony) and HOST_MODE (an
        /// EGameMode name, e.g. HootAndSeek); unset, the handler's own (GooseChapel, Classic).
        /// </summary>
        public static void ApplyChoice(Func<CreateRoomHandler> handler)
        {
            if (Environment.GetEnvironmentVariable("HOST_MAP") is string map && map.Length > 0)
                handler().LocationIndex = (int)Enum.Parse<EMap>(map, true);
            if (Environment.GetEnvironmentVariable("HOST_MODE") is string mode && mode.Length > 0)
                handler().GameMode = Enum.Parse<EGameMode>(mode, true);
        }
    }
}
