using System.Collections.Generic;
using System.Linq;

/// <summary>The side a role plays for in the role settings.</summary>
public enum RoleTeamTypes
{
    Crewmate,
    Impostor,
    Jester,
    Neutral
}

/// <summary>How the two players of a duo role are set: whether they play on one team, and whether the duo is active.</summary>
public class RoleDuoInfo
{
    public bool sameTeam;
    public bool active;

    /// <summary>A duo that is not active.</summary>
    public static RoleDuoInfo None => new RoleDuoInfo();

    /// <summary>A duo set active by the settings, its players on one team or not.</summary>
    public static RoleDuoInfo FakeActivation(bool sameTeam, bool active) => new RoleDuoInfo { sameTeam = sameTeam, active = active };
}

/// <summary>
/// A role's settings: how many crewmates and impostors take it, its chance to be in the game and
/// its team; a duo role also carries how its pair is set.
/// </summary>
public partial class RoleInfo
{
    public int NumberOfCrewmates;
    public int NumberOfImpostors;
    public int Chance;
    public RoleTeamTypes Team;

    private RoleDuoInfo duoRoleInfo;

    /// <summary>The roles with settings of their own (the duo roles apart).</summary>
    public static readonly HashSet<RoleType> ValidRoleTypes = new HashSet<RoleType>(Objects.RoleSettings.CompleteRoleOrder.Where(type => !IsDuoRole(type)));

    public static RoleInfo Create(int numberOfCrewmates, int numberOfImpostors, int chance, RoleTeamTypes team) =>
        new RoleInfo { NumberOfCrewmates = numberOfCrewmates, NumberOfImpostors = numberOfImpostors, Chance = chance, Team = team };

    public static bool IsDuoRole(RoleType type) => Objects.RoleSettings.DuoRoles.Any(duo => duo.type == type);

    /// <summary>How the duo's pair is set (a new, inactive setting for a role that is no duo).</summary>
    public RoleDuoInfo GetDuoRoleInfo() => duoRoleInfo ??= RoleDuoInfo.None;

    public partial struct DuoRole
    {
        public RoleDuoInfo duoInfo;
        public int chance;

        /// <summary>A duo role's settings: how its pair is set, and its chance.</summary>
        public DuoRole(RoleDuoInfo _duoInfo, int _chance)
        {
            type = default;
            role = null;
            allowDuplicate = false;
            allowAssassinateTarget = true;
            duoInfo = _duoInfo;
            chance = _chance;
        }

        /// <summary>The duo's settings as a role's (one crewmate, no impostor).</summary>
        public static implicit operator RoleInfo(DuoRole duo) =>
            new RoleInfo { NumberOfCrewmates = 1, Chance = duo.chance, duoRoleInfo = duo.duoInfo ?? RoleDuoInfo.None };
    }
}
