using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Managers.PlayerManagers;
using Objects.PlayerRoles;

/// <summary>
/// One instance of each role, by role type (its number), made from the role classes registered for it
/// (RegisterRole); a type without a class has none. Roles are components: the instances sit on one hidden object,
/// made again once that object is gone.
/// </summary>
public static class GGDRoles
{
    private static GGDRole[] all;
    private static GameObject holder;

    public static IReadOnlyList<GGDRole> roles => holder != null ? all : all = Build();

    private static GGDRole[] Build()
    {
        var types = Assembly.GetExecutingAssembly().GetTypes()
            .Where(t => typeof(GGDRole).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<RegisterRole>() != null)
            .ToDictionary(t => t.GetCustomAttribute<RegisterRole>().Type, t => t);
        var table = new GGDRole[Enum.GetValues(typeof(RoleType)).Cast<int>().Max() + 1];
        holder = new GameObject("Roles");
        holder.SetActive(false);
        foreach (var pair in types)
            table[(int)pair.Key] = (GGDRole)holder.AddComponent(pair.Value);
        return table;
    }
}
