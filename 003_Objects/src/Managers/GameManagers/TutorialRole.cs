using System;

namespace Managers.GameManagers
{
    /// <summary>
    /// A role as the tutorial menu lists it: its type and name, whether the player has it and whether it has
    /// an ability, its filter values (role group, maps and difficulties per map) and how the filters match it.
    /// </summary>
    [Serializable]
    public class TutorialRole
    {
        public RoleType roleType;
        public string roleName;
        public bool locked = true;
        public bool hasAbility;
        /// <summary>Whether the role shows in the list.</summary>
        public bool visible = true;
        /// <summary>The role filter's index this role matches.</summary>
        public int filterValue;
        /// <summary>Per role side: 1 or 2 for the map group the role plays on.</summary>
        public int[] MapFilters = new int[1];
        /// <summary>Per map group: 1 easy, 2 intermediate, 3 hard.</summary>
        public int[] DifficultyFilters = new int[4];
        public int difficulty;

        public bool MatchesFilterRoles = true;
        public bool MatchesFilterMaps = true;
        public bool MatchesFilterDiff = true;
        public bool MatchesVisual = true;
    }
}
