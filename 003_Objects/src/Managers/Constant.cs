/*
 * Holds compile-time string constants: chat clue identifiers whose values equal their names, and
 * scene names. Because they are const, their values are copied into every assembly that uses them
 * when it is compiled.
 */
namespace Managers
{
    /// <summary>The levels' fixed names: the chat's clue messages and the scenes.</summary>
    public static class Constant
    {
        public static class Chat
        {
            public const string PROTO_CLUE_1 = "PROTO_CLUE_1";
            public const string PROTO_CLUE_2 = "PROTO_CLUE_2";
            public const string ROVER_CLUE_1 = "ROVER_CLUE_1";
            public const string ROVER_CLUE_2 = "ROVER_CLUE_2";
        }

        public static class Scenes
        {
            public const string ARTICLE_MOON_LAYOUT = "ArticleMoonLayout";
            public const string MINING_ROOM = "MiningRoom";
            public const string SHIP_LAYOUT = "ShipLayout";
            public const string SHIP_FINALE = "ShipFinale";
        }
    }
}
