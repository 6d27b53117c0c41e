using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

/// <summary>The round animator's exit: raised when the round's animation ends.</summary>
public static class RoundAnimatorHandle_Exit
{
    public static readonly UnityEvent OnExitEntered = new UnityEvent();
}

/// <summary>The online room panel of the menu.</summary>
public static class NewOnlineRoomPanel
{
    public static bool IsOpen { get; private set; }

    public static void open() => IsOpen = true;

    public static void close() => IsOpen = false;
}

/// <summary>The slots of a role's settings banner, by name.</summary>
public static class EmptyRoleSettingsBanner
{
    public enum Slot
    {
        Prefix,
        Faction,
        Team,
        Role
    }

    /// <summary>The slot of the name; the slot numbered ranDef when the name is none.</summary>
    public static Slot StringToEnum(string name, int ranDef) => Enum.TryParse(name, out Slot slot) ? slot : (Slot)ranDef;
}

/// <summary>Tells whether two role types are shown as one (the same role).</summary>
public static class PrimaryRoleShower
{
    public static bool AreRolesAligned(RoleType shown, RoleType other) => shown == other;
}

/// <summary>The citizen roles: the survivors that lead, and the roles' names kept.</summary>
public static class CitizenRolesShart
{
    /// <summary>The survivor roles that count as leads: those whose name says they lead.</summary>
    public static readonly RoleType[] SURVIVOR_LEADS = Enum.GetValues(typeof(RoleType)).Cast<RoleType>()
        .Where(type => type.ToString().Contains("Lead") || type.ToString().Contains("Captain")).ToArray();

    private static readonly Dictionary<RoleType, string> roleNames = new Dictionary<RoleType, string>();

    public static string GetRoleName(RoleType type) => roleNames.TryGetValue(type, out string name) ? name : roleNames[type] = type.ToString();

    public static void ClearRoleCache() => roleNames.Clear();
}

/// <summary>Reads role types from their names.</summary>
public static class RoleTypeShart
{
    public static RoleType FromString(string name) => Enum.TryParse(name, out RoleType type) ? type : RoleType.None;
}

/// <summary>A set kept in order by its comparer.</summary>
public class BinarySet<T> : SortedSet<T>
{
    public BinarySet(IComparer<T> comparer) : base(comparer)
    {
    }
}

/// <summary>The values of enums, as arrays.</summary>
public static class EnumKinds
{
    public static T[] GetEnumArray<T>() where T : Enum => (T[])Enum.GetValues(typeof(T));

    /// <summary>Every role type, once each.</summary>
    public static RoleType[] GetAllRoleTypes() => GetEnumArray<RoleType>().Distinct().ToArray();
}

/// <summary>The extra settings of the modes: the normal view distance.</summary>
public static class ExtraGameModeSettings
{
    public const float NORMAL_VIEW_DISTANCE = 1.5f / 5f;
}

/// <summary>How the factions score in the standalone statistics: which factions score together, and each faction's roles.</summary>
public static class StandaloneStatDefinition
{
    /// <summary>A faction's score and the roles that count in it.</summary>
    public class FactionScore
    {
        public ERoleFaction Faction;
        public List<RoleType> Include = new List<RoleType>();
    }

    /// <summary>The factions (as seen) whose scores each faction shares.</summary>
    public static readonly Dictionary<ERoleFaction, List<ERoleFaction>> ROLE_FACTION_SCORES_FACTIONS =
        Enum.GetValues(typeof(ERoleFaction)).Cast<ERoleFaction>().ToDictionary(f => f, f => new List<ERoleFaction> { f.GetViewFaction() });

    /// <summary>The factions that score as a whole, in faction order, with their roles.</summary>
    public static readonly FactionScore[] FACTION_SCORES = Enum.GetValues(typeof(ERoleFaction)).Cast<ERoleFaction>()
        .Select(f => new FactionScore { Faction = f, Include = EnumKinds.GetAllRoleTypes().Where(t => t.GetFaction() == f && f == ERoleFaction.Ducks).ToList() })
        .ToArray();
}
