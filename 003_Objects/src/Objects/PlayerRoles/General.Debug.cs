namespace Objects.PlayerRoles
{
    public static partial class General
    {
        /// <summary>Whether Photon's debug connection settings are used (a room search then refreshes its connection).</summary>
        public static bool DebugPUN;
    }
}
