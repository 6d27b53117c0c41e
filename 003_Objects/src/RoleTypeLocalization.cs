using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Managers;
using Managers.PlayerManagers;
using Objects.PlayerRoles;

/// <summary>
/// A role type's texts in the current language: its name, description and team, looked up by
/// key ("role_name_Duck"...), and the type's own name (spaced) when the language has none.
/// </summary>
public static class RoleTypeLocalization
{
    public static string LocalizedRoleName(this RoleType type) => Find("role_name_" + type, Spaced(type));

    public static string LocalizedRoleNameOverride(this RoleType type) => Find("role_name_override_" + type, type.LocalizedRoleName());

    public static string LocalizedRoleDescription(this RoleType type) => Find("role_desc_" + type, Spaced(type));

    public static string LocalizedRoleDescriptionOverride(this RoleType type) => Find("role_desc_override_" + type, type.LocalizedRoleDescription());

    public static string LocalizedTeam(this RoleType type) => Find("role_team_" + type, Spaced(type));

    private static string Find(string key, string fallback)
    {
        TranslationController.Instance.TryFindText(key, out string text, fallback);
        return text;
    }

    private static string Spaced(RoleType type) => Regex.Replace(type.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
}

/// <summary>
/// What a role type is, from the role class registered for it.
/// </summary>
public static class RoleTypeTraits
{
    private static ILookup<RoleType, Type> roleClasses;

    /// <summary>The role class registered for the type; null when none is.</summary>
    public static Type GetRoleClass(this RoleType type)
    {
        roleClasses ??= typeof(GGDRole).Assembly.GetTypes()
            .Where(t => typeof(GGDRole).IsAssignableFrom(t) && t.GetCustomAttribute<RegisterRole>() != null)
            .ToLookup(t => t.GetCustomAttribute<RegisterRole>().Type);
        return roleClasses[type].FirstOrDefault();
    }

    /// <summary>Whether the role of the type kills.</summary>
    public static bool IsKiller(this RoleType type) => typeof(IKillerRole).IsAssignableFrom(type.GetRoleClass() ?? typeof(object));
}
