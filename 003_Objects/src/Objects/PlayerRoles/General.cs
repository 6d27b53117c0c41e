/*
 * Keeps English role texts as compile-time constants: role names, one-line spotlight goals, team
 * names and ejection endings.
 */
namespace Objects.PlayerRoles
{
    /// <summary>
    /// The game's general texts.
    /// </summary>
    public static partial class General
    {
        /// <summary>
        /// The roles' names, spotlight lines, teams and ejection lines.
        /// </summary>
        public static class Phrases
        {
            /// <summary>
            /// const values are copied into the code that uses them when that code compiles, so a
            /// changed value needs the users rebuilt.
            /// </summary>
            public const string Role_Goose = "Goose";
            public const string Role_Goose_Spotlight = "Complete your tasks and vote out the Ducks.";
            public const string Role_ExploreGoose = "Explorer";
            public const string Role_ExploreGoose_Spotlight = "Explore the map and complete your tasks.";
            public const string Role_Falcon = "Falcon";
            public const string Role_Falcon_Spotlight = "Kill everyone. You win alone.";
            public const string Role_FortuneTeller = "Fortune Teller";
            public const string Role_FortuneTeller_Spotlight = "Learn the role of a player you see die.";
            public const string Team_Goose = "Geese";
            public const string Team_Falcons = "Falcons";
            /// <summary>
            /// Ejection lines start with "was" and carry no name, so they read as the rest of a
            /// sentence that follows a player's name.
            /// </summary>
            public const string Ejected_Goose = "was a Goose.";
            public const string Ejected_Explore_Goose = "was an Explorer.";
            public const string Ejected_Falcon = "was the Falcon.";
        }
    }
}
