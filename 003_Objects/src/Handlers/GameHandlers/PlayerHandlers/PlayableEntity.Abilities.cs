using System.Collections.Generic;
using System.Linq;
using Managers;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The entity's abilities and kills: the ability it uses, the buttons of its role, whom it
    /// killed (and how many in a row), and how far it reaches.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        private AbilityController abilityController;
        private PlayerEntity playerEntity;

        /// <summary>How far (in map units) the entity reaches to kill, and to grab a body.</summary>
        public float KillTargetDistance = 1.5f;
        public float OhrTargetDistance = 1.5f;

        /// <summary>The players this entity killed, in order.</summary>
        public readonly List<PlayableEntity> KilledPlayers = new List<PlayableEntity>();

        /// <summary>The kills since the entity last died.</summary>
        public int ConsecutiveKills { get; private set; }

        public AbilityController Controller => abilityController ??= new AbilityController();

        /// <summary>The entity's role buttons and the flight it leads.</summary>
        public PlayerEntity Entity => playerEntity ??= new PlayerEntity(this);

        /// <summary>Whether the entity may use an ability now: alive and using none.</summary>
        public bool CanUseAbility => IsAlive && Controller.ActiveAbility == EAbilityType.None;

        public void AddAbility(AbilityData ability) => Controller.AddAbility(ability);

        /// <summary>The entity killed the victim's player.</summary>
        public void OnKilled(PlayerControl victim)
        {
            if (victim == null || victim.Entity == null) return;
            var victimEntity = victim.Entity;
            if (!victimEntity.IsDead) Player.CmdCheckMurder(victim);
            KilledPlayers.Add(victimEntity);
            ConsecutiveKills++;
            RaiseKillEvents(victimEntity, EDeathReason.Killed);
            if (IsLocal) PlayerEvents.KillRecorded(KilledPlayers.Count);
        }

        /// <summary>The streak is over: consecutive kills start from zero.</summary>
        public void OnKillStreakReset() => ConsecutiveKills = 0;

        /// <summary>
        /// Whether the entity may kill the target: another living entity whose role is none of
        /// the excluded ones (by name).
        /// </summary>
        public bool CheckKillTargetPredicate(PlayableEntity target, params string[] excludedRoles)
        {
            if (target == null || target == this || !target.IsAlive) return false;
            string role = target.PlayerRole != null ? target.PlayerRole.GetType().Name : null;
            return role == null || !excludedRoles.Contains(role);
        }
    }
}
