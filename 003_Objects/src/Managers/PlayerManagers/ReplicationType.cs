namespace Managers.PlayerManagers
{
    /// <summary>
    /// The kinds of replication a role sends to its copies on the other clients; each is the
    /// first entry of the replicated data.
    /// </summary>
    public static class ReplicationType
    {
        public const string EVENT_CROW_CORRUPT = nameof(EVENT_CROW_CORRUPT);
        public const string EVENT_DH_CORRUPT_KILL = nameof(EVENT_DH_CORRUPT_KILL);
        public const string PLAYER_COLLECTION = nameof(PLAYER_COLLECTION);
        public const string SET_MISC = nameof(SET_MISC);
    }
}
