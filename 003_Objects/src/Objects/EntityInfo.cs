using System;

namespace Objects
{
    /// <summary>
    /// A bot's info: its name, the player info it plays with (role, team), its cosmetics and the role
    /// and name it is disguised as, if any.
    /// </summary>
    [Serializable]
    public class EntityInfo : PlayableEntityInfo
    {
        public PlayableEntityInfo playerInfo;
        public CosmeticsData cosmetics;
        public string playerDisguisedName;
        public RoleType playerDisguisedRole;

        public RoleType GetRoleType() => playerInfo?.playerRole?.RoleType ?? RoleType.None;

        public EGameTeam GetTeam() => (EGameTeam)(playerInfo?.teamId ?? (int)EGameTeam.NotSet);

        public CosmeticsData GetData() => cosmetics;

        public bool IsPlayerDisguised() => playerDisguisedRole != RoleType.None;
    }
}
