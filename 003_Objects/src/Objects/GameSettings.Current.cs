namespace Objects
{
    public partial class GameSettings
    {
        /// <summary>The settings of the game in play; null while there is none.</summary>
        public static GameSettings Instance;

        /// <summary>The volume of sound effects, 0 to 1.</summary>
        public float sfxVolume = 1f;
    }
}

namespace Objects
{
    public partial class GameSettings
    {
        /// <summary>The id of the campaign being played.</summary>
        public static string CAMPAIGN = string.Empty;
    }
}
