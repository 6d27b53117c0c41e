using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The booster whose dark aura the entity carries, and until when.</summary>
    public class EntityBoosters
    {
        public EBoosters DarkAura { get; private set; } = EBoosters.NONE;

        public float DarkAuraEndTime { get; private set; }

        public bool HasDarkAura => DarkAura != EBoosters.NONE && Time.time < DarkAuraEndTime;

        public void ChangeDarkAura(EBoosters booster, float duration)
        {
            DarkAura = booster;
            DarkAuraEndTime = Time.time + duration;
        }
    }

    public abstract partial class PlayableEntity
    {
        public readonly EntityBoosters Boosters = new EntityBoosters();

        /// <summary>Turns the entity into a ghost whatever protects it.</summary>
        public void TurnIntoForceGhost() => TurnIntoGhost(EDeathReason.None);
    }
}
