namespace Managers.PlayerManagers
{
    /// <summary>
    /// The heads of the roles' replication messages (the first strings of the replication data).
    /// </summary>
    public static class ReplicationInfo
    {
        public const string CUSTOM_REPLICATION_START = "custom";
        public const string CUSTOM_COMPLETE_DODO_TASK = "complete_dodo_task";
        public const string CUSTOM_COMPLETE_SPECIAL_OBJECT_TASK = "complete_special_object_task";
    }
}

namespace Managers.PlayerManagers
{
    /// <summary>
    /// The keys of a role's replication: the byte keys of its data dictionary, and the heads
    /// (first strings) of its replication messages.
    /// </summary>
    public static class ReplicationKeys
    {
        public const byte Player = 0;
        public const byte RoleAbility = 1;
        public const byte Data01 = 2;
        public const byte Data02 = 3;

        public const string CooldownReplicationKey = "cooldown";
        public const string MorphlingReplicationKey = "morphling";
        public const string BodyReplicationKey = "body";
        public const string BodyForensicKey = "body_forensic";
        public const string DangerOutlineKey = "danger_outline";
    }

    /// <summary>
    /// What a role's replication asks the receivers to do.
    /// </summary>
    public enum ReplicationActions
    {
        Default
    }

    /// <summary>
    /// What happened to a role's ability (the second string of its replication).
    /// </summary>
    public enum AbilityReplicationParams
    {
        PRESSED,
        DIED,
        ACTIVE
    }
}
