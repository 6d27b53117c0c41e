namespace Managers.PlayerManagers
{
    /// <summary>
    /// The keys of the player's custom properties (P_...), and of the saved simulation settings.
    /// </summary>
    public static class Key
    {
        public const string P_PLAYERSTATE = "ps";
        public const string P_MAP = "map";
        public const string P_NICKNAME = "nick";
        public const string P_NOMICMODE = "nomic";
        public const string P_CANUSEPET = "pet";
        public const string P_USERTAG = "tag";
        public const string P_FLIGHTPASSID = "fp";
        public const string P_SIMULATION = "sim";
        public const string P_IS_BOT = "bot";
        public const string P_NAVMODE = "nav";
        public const string P_USEDROOMCODE = "code";
        public const string P_SANCTIONONRECONNECT = "sanction";

        /// <summary>The saved simulation setting of a world is kept under this key and the world's key.</summary>
        public const string simulationConfig = "simulationConfig";
    }
}
