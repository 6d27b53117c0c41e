using System;
using Objects.PlayerRoles;

/// <summary>The kinds of entity a role type makes: a goose, or a pony (a sandbox dummy).</summary>
public static class RoleTypeEntityKinds
{
    /// <summary>A goose plays on the geese's side: it neither kills nor stands on a side of its own.</summary>
    public static bool IsGoose(this RoleType type) => type != RoleType.None && type != RoleType.Pony && !type.IsKiller() && Array.IndexOf(GGDRole.NeutralRoles, type) < 0;

    public static bool IsPony(this RoleType type) => type == RoleType.Pony;
}
