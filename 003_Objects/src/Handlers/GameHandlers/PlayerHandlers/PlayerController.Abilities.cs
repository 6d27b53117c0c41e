namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerController
    {
        /// <summary>The range band the player's target stands in (see the undertaker's target ranges).</summary>
        public int CurrentRange { get; set; }

        /// <summary>The body the player targets (to drag or report); null when none.</summary>
        public BodyHandler TargetBody { get; set; }
    }
}
