using System.Collections;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// What the classic roles share besides the bomb: the role instance its holder runs, and the
    /// coroutines it starts.
    /// </summary>
    public abstract partial class ClassicRole
    {
        /// <summary>The classic role the holder runs; null before the role is handed to it.</summary>
        public ClassicRole Instance => Owner != null ? Owner.PlayerRole as ClassicRole : null;

        public Coroutine StartNewCoroutine(IEnumerator routine) => StartCoroutine(routine);

        /// <summary>The name of the screen that shows the players' cards.</summary>
        public string ViewName => nameof(Handlers.LayoutView);

        /// <summary>
        /// Whether the role runs on the local player's pet (an object under the local entity,
        /// not the entity's own object).
        /// </summary>
        public bool IsMyPet => Owner != null && Owner.IsLocal && Owner.gameObject != gameObject;

        /// <summary>Runs the action when the role is online.</summary>
        protected void NetworkAccessor(System.Action action)
        {
            if (NetworkAccessor(false)) action();
        }

        /// <summary>Whether the holder may use its ability now: alive and out of the vents.</summary>
        protected bool CanActivate() => Owner != null && Owner.IsAlive && !Owner.InVent;

        /// <summary>How far (in map units) a killer reaches.</summary>
        public const float KILL_DISTANCE = 2f;

        /// <summary>Which role's view the holder sees itself with when several apply (the highest wins).</summary>
        public int SelfViewModifierPriority { get; set; }

        /// <summary>The entity the role's kill is aimed at.</summary>
        public PlayableEntity KillTarget { get; set; }

        /// <summary>Takes the holder's tasks away after the seconds given.</summary>
        public void ClearTasksDelayed(float seconds) => Invoke(nameof(ClearTasks), seconds);

        private void ClearTasks()
        {
            if (Owner != null) Owner.TasksRemaining = 0;
        }

        /// <summary>
        /// Aims the kill at the nearest entity in reach (a player, or an AI's such as the sandbox's dummy) that the role may kill; false when there is none.
        /// </summary>
        public bool SetKillTarget()
        {
            KillTarget = null;
            if (Owner == null || this is not IKillerRole killer) return false;

            KillTarget = FindObjectsOfType<PlayableEntity>()
                .Where(p => p != Owner && p.IsAlive && killer.KillTargetPredicate(p))
                .Where(p => Vector2.Distance(p.transform.position, Owner.transform.position) <= KILL_DISTANCE)
                .OrderBy(p => Vector2.Distance(p.transform.position, Owner.transform.position))
                .FirstOrDefault();
            return KillTarget != null;
        }

        /// <summary>Kills the kill target.</summary>
        public void DoKillTarget()
        {
            if (Owner == null || KillTarget == null) return;
            var victim = KillTarget;
            Owner.Player.CmdCheckMurder(victim.Player);
            Managers.PlayerManagers.DetectiveSystem.RecordKill(Owner);
            OnKill(victim.UserID);
        }

        /// <summary>Takes the glow of the priority off the holder.</summary>
        public void RemovePriorityOutline(EGlowPriority priority) => Owner?.RemovePriorityOutline(priority);
    }
}
