using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles;
using UnlockableType = BaseUnlockablePrefabHandler.UnlockableType;

namespace Handlers.Sandbox
{
    /// <summary>
    /// What the settings panel reads of an entity's role (its type, side and kind) and of a
    /// cosmetic type (its option category and keyword).
    /// </summary>
    public partial class SandboxSettingHandler
    {
        /// <summary>The entity's role; None without an entity.</summary>
        private static RoleType GetEntityRole(PlayableEntity entity) => entity != null ? entity.GetRoleType : RoleType.None;

        private static EFaction GetEntityFaction(PlayableEntity entity) => EntityRoleHandlers.GetRoleFaction(GetEntityRole(entity));

        private static EFaction GetEntityFaction(RoleType role) => EntityRoleHandlers.GetRoleFaction(role);

        private static EFaction GetRoleFaction(GGDRole role) => EntityRoleHandlers.GetRoleFaction(EntityRoleHandlers.eGetRoleType(role));

        private static bool IsAggressorRole(RoleType role) => EntityRoleHandlers.IsAggressor(role);

        private static bool IsAggressorRole(ERole role) => EntityRoleHandlers.IsAggressor(EntityRoleHandlers.eGetRoleType(role));

        /// <summary>The kind of entity the role is dressed as: infected, civilian, or else aggressor.</summary>
        private static AttachedEntityType GetEntityType(RoleType role) =>
            EntityRoleHandlers.InfectedRoles.Contains(role) ? AttachedEntityType.Infected
            : EntityRoleHandlers.CivilianRoles.Contains(role) ? AttachedEntityType.Civilian
            : AttachedEntityType.Aggressor;

        /// <summary>The option category of the cosmetic type (by name); Accessories for a type of none.</summary>
        private static CosmeticOptionCategory GetCosmeticOptionCategory(string unlockableType) => unlockableType switch
        {
            nameof(UnlockableType.HEAD_TOP) or nameof(UnlockableType.HEAD_BOTTOM) => CosmeticOptionCategory.ClothingAndBodies,
            nameof(UnlockableType.ACCESORIES_HAT) or nameof(UnlockableType.HATS) => CosmeticOptionCategory.HatsAndFormalWear,
            nameof(UnlockableType.BODIES) or nameof(UnlockableType.L_Body) or nameof(UnlockableType.L_Body_L) => CosmeticOptionCategory.Colors,
            nameof(UnlockableType.SKIN) => CosmeticOptionCategory.SkinTones,
            _ => CosmeticOptionCategory.Accessories
        };

        /// <summary>The keyword of the cosmetic type's sprites: its option category's name.</summary>
        private static string GetCosmeticOptionKeyword(string unlockableType) => GetCosmeticOptionCategory(unlockableType).ToString();
    }
}
