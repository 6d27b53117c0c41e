namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        /// <summary>Whether a map's boulder is rolling; its animation sets and clears it.</summary>
        public static bool isBallRolling;
    }
}
