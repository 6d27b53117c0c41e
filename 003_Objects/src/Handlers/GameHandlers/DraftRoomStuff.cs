using System.Collections.Generic;
using Objects.PlayerRoles;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The draft room's shared data: whether a draft runs, the roles that can be drafted, the
    /// order of the turns and the options offered at each turn.
    /// </summary>
    public static class DraftRoomStuff
    {
        /// <summary>One turn of the draft: the roles (as RoleType values) offered.</summary>
        public class DraftTurn
        {
            public int[] Options;

            public DraftTurn(params int[] options) => Options = options;
        }

        public static bool isDraftRunning;

        /// <summary>The draftable roles, by type.</summary>
        public static readonly Dictionary<RoleType, GGDRole> Roles = new Dictionary<RoleType, GGDRole>();

        /// <summary>The turns, by their id.</summary>
        public static readonly Dictionary<int, DraftTurn> Gameplay = new Dictionary<int, DraftTurn>();

        /// <summary>The id of the turn played at each step of the draft.</summary>
        public static readonly List<int> DraftSequence = new List<int>();
    }
}
