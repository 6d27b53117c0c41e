namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityMovement
    {
        /// <summary>
        /// The entity's walking speed without its buffs and debuffs: a player controller's own speed
        /// (as first taken), 1 for any other entity.
        /// </summary>
        public float GetBaseMovementSpeed() =>
            baseSpeed ?? (entity is PlayerController controller ? controller.MovementSpeed : 1f);
    }
}
