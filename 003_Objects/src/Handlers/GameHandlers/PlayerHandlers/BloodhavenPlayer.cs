namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>A Bloodhaven player, who can carry a flag (shown when a crow finds the cloak it wears).</summary>
    public class BloodhavenPlayer : PlayerController
    {
        public bool IsFlagged { get; private set; }

        public void SetFlag(bool flagged) => IsFlagged = flagged;
    }
}
