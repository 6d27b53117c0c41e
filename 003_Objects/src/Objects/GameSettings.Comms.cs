namespace Objects
{
    public partial class GameSettings
    {
        /// <summary>The id of the setting that allows voice comms in the game.</summary>
        public const string CommTypes = "CommTypes";
    }
}
