using System;

namespace Objects
{
    /// <summary>
    /// A role's settings in a room: the players needed for it to be in the game (fewest and most),
    /// the fewest role points, and the role points it takes.
    /// </summary>
    [Serializable]
    public class RoleSetting
    {
        public RoleType Type;
        public int MinPlayersCap;
        public int MaxPlayersCap;
        public int MinRP;
        public int NumOfRolePointsNeeded;

        public RoleSetting Copy() => (RoleSetting)MemberwiseClone();

        /// <summary>Takes the other's values; whether any changed.</summary>
        public bool Update(RoleSetting other)
        {
            bool changed = MinPlayersCap != other.MinPlayersCap || MaxPlayersCap != other.MaxPlayersCap
                || MinRP != other.MinRP || NumOfRolePointsNeeded != other.NumOfRolePointsNeeded;
            MinPlayersCap = other.MinPlayersCap;
            MaxPlayersCap = other.MaxPlayersCap;
            MinRP = other.MinRP;
            NumOfRolePointsNeeded = other.NumOfRolePointsNeeded;
            return changed;
        }
    }
}
