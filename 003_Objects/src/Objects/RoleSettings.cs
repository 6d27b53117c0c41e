using System;
using System.Collections.Generic;
using System.Linq;

namespace Objects
{
    /// <summary>The roles the settings list, in their order, and the duo roles among them.</summary>
    public static class RoleSettings
    {
        public static readonly RoleType[] CompleteRoleOrder =
        {
            RoleType.Crewmate, RoleType.Impostor, RoleType.Clairvoyant, RoleType.Engineer, RoleType.Guardian,
            RoleType.Jester, RoleType.Lookout, RoleType.Medic, RoleType.Monarch, RoleType.Morphling, RoleType.Scout,
            RoleType.SerialKiller, RoleType.Sheriff, RoleType.Vulture, RoleType.Warlock, RoleType.Lovers, RoleType.Romantic
        };

        public static readonly RoleInfo.DuoRole[] DuoRoles =
        {
            new RoleInfo.DuoRole { type = RoleType.Lovers, allowDuplicate = false, allowAssassinateTarget = true },
            new RoleInfo.DuoRole { type = RoleType.Romantic, allowDuplicate = false, allowAssassinateTarget = true }
        };

        /// <summary>The duo role the role plays in; None when it plays in none.</summary>
        public static RoleType GetSameDuoRole(RoleType type) => DuoRoles.Any(duo => duo.type == type) ? type : RoleType.None;

        /// <summary>The roles of the duo the role plays in (none when it plays in none).</summary>
        public static IEnumerable<RoleType> GetSameRolesOfSameDuo(RoleType type) =>
            DuoRoles.Where(duo => duo.type == GetSameDuoRole(type)).Select(duo => duo.type);
    }

    /// <summary>The roles banned in each game mode, as (role, mode) pairs.</summary>
    public static class AdvancedRoleParameters
    {
        public static readonly List<(RoleType, EGameMode)> BlackList =
            (RoleInfo.GamemodeForbiddenRoles ?? new Dictionary<EGameMode, RoleType[]>())
            .SelectMany(ban => ban.Value.Select(role => (role, ban.Key))).ToList();
    }

    /// <summary>Enum values to and from their numbers.</summary>
    public static class Libraries
    {
        public static T ToEnum<T>(int number) where T : struct, Enum => (T)Enum.ToObject(typeof(T), number);

        public static int ToNum<T>(T value) where T : struct, Enum => Convert.ToInt32(value);
    }
}
