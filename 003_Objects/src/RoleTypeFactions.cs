using Objects.PlayerRoles;
using Objects.PlayerRoles.Classic;

/// <summary>
/// The faction of a role type, from the role class registered for it: a duck's role plays for the
/// ducks, a goose's role (one that kills too) for the crew, any other killer for itself, and any other for survival.
/// </summary>
public static class RoleTypeFactions
{
    public static ERoleFaction GetFaction(this RoleType type)
    {
        var roleClass = type.GetRoleClass();
        if (roleClass == null)
            return ERoleFaction.None;
        if (typeof(Duck).IsAssignableFrom(roleClass))
            return ERoleFaction.Ducks;
        if (typeof(Goose).IsAssignableFrom(roleClass))
            return ERoleFaction.Crew;
        if (type.IsKiller())
            return ERoleFaction.Killer;
        return ERoleFaction.Survivor;
    }

    /// <summary>The team's place: the faction's number.</summary>
    public static int GetTeamIndex(this RoleType type) => (int)type.GetFaction();

    /// <summary>Whether the role needs the requirement to win (kills: it is a killer).</summary>
    public static bool HasRequirement(this RoleType type, ERoleRequirement requirement) =>
        requirement == ERoleRequirement.Kills && type.IsKiller();

    /// <summary>The faction's name.</summary>
    public static string Name(this ERoleFaction faction) => faction.ToString();

    /// <summary>The faction others see: the leads and survivors look alike, as do the crew and its saboteurs.</summary>
    public static ERoleFaction GetViewFaction(this ERoleFaction faction) => faction switch
    {
        ERoleFaction.Leads => ERoleFaction.Survivor,
        ERoleFaction.Sabotage => ERoleFaction.Crew,
        _ => faction
    };
}
