using System;
using System.Collections.Generic;
using Objects.PlayerRoles;
using UnityEngine;

/// <summary>
/// The roles as the sandbox shows them: their names, descriptions, icons and frames, the side
/// each plays for, and a role's type from its object, its number or its name.
/// </summary>
public partial class EntityRoleHandlers : Singleton<EntityRoleHandlers>
{
    /// <summary>The roles of the aggressor side.</summary>
    public static readonly HashSet<RoleType> AggressorRoles = new HashSet<RoleType>
    {
        RoleType.Chaser, RoleType.Gamel, RoleType.Castor, RoleType.Altair, RoleType.Dolos
    };

    /// <summary>The roles of the civilian side.</summary>
    public static readonly HashSet<RoleType> CivilianRoles = new HashSet<RoleType>
    {
        RoleType.Soldier, RoleType.Doctor, RoleType.Landlord, RoleType.Magician, RoleType.Pollux
    };

    /// <summary>The infected roles (dressed as the infected; Hestia is the infected side's own).</summary>
    public static readonly HashSet<RoleType> InfectedRoles = new HashSet<RoleType>
    {
        RoleType.Gamel, RoleType.Altair, RoleType.Dolos, RoleType.Castor, RoleType.Hestia
    };

    /// <summary>The frame of each side's roles (by EFaction).</summary>
    [SerializeField] private Sprite[] factionFrames = new Sprite[0];

    /// <summary>The body colour of each role; a role not listed is white.</summary>
    [SerializeField] private List<RoleTone> roleTones = new List<RoleTone>();

    /// <summary>A role's body colour on a skin.</summary>
    [Serializable]
    public class RoleTone
    {
        public RoleType role;
        public ColorSkinType skin;
        public ColorType tone = ColorType.WHITE;
    }

    /// <summary>Whether the role plays for the aggressors (a listed aggressor, or a role that kills).</summary>
    public static bool IsAggressor(RoleType role) => AggressorRoles.Contains(role) || role.IsKiller();

    /// <summary>The side the role plays for; Doors for a role of no side.</summary>
    public static EFaction GetRoleFaction(RoleType role) =>
        IsAggressor(role) ? EFaction.Aggressors
        : CivilianRoles.Contains(role) ? EFaction.Civilians
        : InfectedRoles.Contains(role) ? EFaction.Infected
        : EFaction.Doors;

    public static RoleType eGetRoleType(GGDRole role) => role != null ? role.RoleType : RoleType.None;

    public static RoleType eGetRoleType(ERole role) => eGetRoleType(role.ToString());

    /// <summary>The role type of that name (any case); None when no role has it.</summary>
    public static RoleType eGetRoleType(string roleName) =>
        Enum.TryParse(roleName, true, out RoleType role) ? role : RoleType.None;

    public string GetRoleName(RoleType role) => role.LocalizedRoleName();

    public string GetRoleName(GGDRole role) => GetRoleName(eGetRoleType(role));

    public string GetRoleDescription(RoleType role) => role.LocalizedRoleDescription();

    /// <summary>The frame of the role's side; null when that side has none.</summary>
    public Sprite GetRoleFrame(RoleType role)
    {
        int faction = (int)GetRoleFaction(role);
        return faction < factionFrames.Length ? factionFrames[faction] : null;
    }

    /// <summary>The name the role's files (and the cosmetics made for it) go by.</summary>
    public string FetchRoleFileType(ERole role) => eGetRoleType(role).ToString();

    public string FetchRoleFileType(GGDRole role) => eGetRoleType(role).ToString();

    /// <summary>The body colour of the role for the skin; white for a role not listed.</summary>
    public ColorType RoleColorToTone(GGDRole role, ColorSkinType skin)
    {
        RoleType type = eGetRoleType(role);
        RoleTone tone = roleTones.Find(t => t.role == type && t.skin == skin) ?? roleTones.Find(t => t.role == type);
        return tone != null ? tone.tone : ColorType.WHITE;
    }
}

/// <summary>
/// The game's controller view of the entities spawned: which side they play for.
/// </summary>
public class GameControllerHandler : Singleton<GameControllerHandler>
{
    public bool IsSpawnedEntityAnAggressor(Handlers.GameHandlers.PlayerHandlers.PlayableEntity entity) =>
        entity != null && (entity.isAggressor || EntityRoleHandlers.IsAggressor(entity.GetRoleType));
}
