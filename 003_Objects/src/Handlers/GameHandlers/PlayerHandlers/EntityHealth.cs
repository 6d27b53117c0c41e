namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// An entity's health as the modes see it (dead, downed, healthy or injured, kept on the
    /// entity's own dead and downed flags) and the flags that keep it from harm.
    /// </summary>
    public class EntityHealth
    {
        private readonly PlayableEntity entity;
        private bool injured;

        /// <summary>While on, nothing harms the entity.</summary>
        public readonly BlockerFlag IsGodmode = new BlockerFlag();

        /// <summary>While on, the entity is safe from being buried, and from the reaper.</summary>
        public readonly BlockerFlag IsInvincibilityBuriedDebuff = new BlockerFlag();
        public readonly BlockerFlag IsInvincibilityReaperDebuff = new BlockerFlag();

        /// <summary>While on, the entity is getting the reaper's invincibility (inside a safe zone).</summary>
        public readonly BlockerFlag IsReceivingInvincibilityReaperDebuff = new BlockerFlag();

        /// <summary>How long the reaper invincibility lasts, and how much of it is left.</summary>
        public float InvincibilityReaperDebuffDuration;
        public float InvincibilityReaperDebuffDurationRemaining;

        public EntityHealth(PlayableEntity entity) => this.entity = entity;

        public EHealthState Health
        {
            get => entity.IsDead ? EHealthState.Dead : entity.IsDowned ? EHealthState.Downed : injured ? EHealthState.Injured : EHealthState.Healthy;
            set
            {
                entity.IsDead = value == EHealthState.Dead;
                entity.IsDowned = value == EHealthState.Downed;
                injured = value == EHealthState.Injured;
            }
        }

        /// <summary>Back to full health.</summary>
        public void ResetHealth() => Health = EHealthState.Healthy;
    }
}
