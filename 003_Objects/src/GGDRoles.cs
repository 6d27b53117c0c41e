using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using Objects.PlayerRoles;

/// <summary>
/// One instance of each role, by role type (its number), made from the role classes registered for it
/// (RegisterRole); a type without a class has none.
/// </summary>
public static class GGDRoles
{
    private static GGDRole[] all;

    public static IReadOnlyList<GGDRole> roles => all ??= Build();

    private static GGDRole[] Build()
    {
        var types = Assembly.GetExecutingAssembly().GetTypes()
            .Where(t => typeof(GGDRole).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<RegisterRole>() != null)
            .ToDictionary(t => t.GetCustomAttribute<RegisterRole>().Type, t => t);
        var table = new GGDRole[Enum.GetValues(typeof(RoleType)).Cast<int>().Max() + 1];
        foreach (var pair in types)
        {
            var ctor = pair.Value.GetConstructor(new[] { typeof(PlayableEntity) });
            if (ctor != null)
                table[(int)pair.Key] = (GGDRole)ctor.Invoke(new object[] { null });
        }
        return table;
    }
}
