using System.Collections.Generic;
using System.Linq;
using Objects;
using Objects.PlayerRoles.Classic;
using UnityEngine;

namespace Managers.PlayerManagers
{
    /// <summary>
    /// The deal of a match's roles from the room's settings.
    /// </summary>
    public partial class PlayerRolesManager
    {
        /// <summary>
        /// The roles of the players, one a seat, in random order: as many duck seats as the room's NumberOfDucks,
        /// neutral seats as its NumberOfNeutrals (no more than the neutral roles it deals), the rest geese. A role the
        /// room deals (one with role points, for a player count within its caps) takes a seat of its side (the ducks'
        /// and the geese's roles derive from Duck and Goose; any other is neutral); the seats left are plain Ducks and Geese.
        /// </summary>
        public static List<RoleType> DealRoles(GameSettings settings, int players)
        {
            var dealt = settings.RoleSettings
                .Where(role => role.NumOfRolePointsNeeded > 0 && role.MinPlayersCap <= players && (role.MaxPlayersCap <= 0 || players <= role.MaxPlayersCap) && RoleMap.ContainsKey(role.Type))
                .Select(role => role.Type).OrderBy(_ => Random.value).ToList();

            var deal = Seats(dealt.Where(IsDuckSide), Mathf.Clamp(settings.NumberOfDucks, 0, players), RoleType.Duck).ToList();
            deal.AddRange(dealt.Where(type => !IsDuckSide(type) && !IsGooseSide(type)).Take(Mathf.Clamp(settings.NumberOfNeutrals, 0, players - deal.Count)));
            deal.AddRange(Seats(dealt.Where(IsGooseSide), players - deal.Count, RoleType.Goose));
            return deal.OrderBy(_ => Random.value).ToList();
        }

        /// <summary>The seats of a side: its dealt roles first, then the plain role.</summary>
        private static IEnumerable<RoleType> Seats(IEnumerable<RoleType> roles, int seats, RoleType plain) =>
            roles.Concat(Enumerable.Repeat(plain, seats)).Take(seats);

        private static bool IsDuckSide(RoleType type) => typeof(Duck).IsAssignableFrom(RoleMap[type]);

        private static bool IsGooseSide(RoleType type) => typeof(Goose).IsAssignableFrom(RoleMap[type]);
    }
}
