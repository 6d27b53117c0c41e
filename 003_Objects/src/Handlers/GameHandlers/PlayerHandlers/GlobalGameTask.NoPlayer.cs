namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class GlobalGameTask
    {
        /// <summary>The player id of a task that is for no one in particular.</summary>
        public const string NO_PLAYER = "";
    }
}
