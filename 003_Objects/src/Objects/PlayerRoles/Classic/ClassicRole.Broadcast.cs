using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// The help a role shows about itself: a title and its lines.
    /// </summary>
    public class SegmentSpotlight
    {
        public SegmentSpotlight(params string[] lines) => Lines = lines;

        public string[] Lines { get; }
    }

    /// <summary>
    /// The classic role's broadcast abilities: the target its button broadcasts to, the targets
    /// in reach, the kills it may make, and where the holder is.
    /// </summary>
    public abstract partial class ClassicRole
    {
        /// <summary>Set to cancel the ability being held.</summary>
        protected bool CancelAbility;

        /// <summary>The target the role's button broadcasts to; null when none.</summary>
        protected Component buttonTarget;

        /// <summary>The help shown about the role.</summary>
        protected SegmentSpotlight SegmentSpotlight { get; set; }

        /// <summary>The role's vote button.</summary>
        protected UICooldownButton VoteButton => voteButton != null ? voteButton : voteButton = UIButtonFactory.CreateCooldownButton(GetType().Name + " Vote", "Vote", null);
        private UICooldownButton voteButton;

        /// <summary>How many times the role used its ability.</summary>
        public int AbilityCount { get; private set; }

        /// <summary>Where on the ship the holder is.</summary>
        public EShipLocations WhichShipLocationWeAreIn => MinigameHandler.InMinigame ? EShipLocations.Minigame : EShipLocations.Ship;

        /// <summary>Whether a player (not an AI) holds the role.</summary>
        protected bool IsPlayer => Owner != null && Owner.IsPlayer;

        /// <summary>The players in reach that the role's kill may take.</summary>
        protected List<PlayableEntity> InRangePredicateTargets =>
            Owner == null ? new List<PlayableEntity>() : KillSearchManager.GetValidEntities(Owner, out _, CanKillPlayer);

        public int IncrementAbilityCount() => ++AbilityCount;

        /// <summary>Aims the role's button at the target (when the filter accepts it).</summary>
        protected void GetReady(PlayableEntity target, System.Func<PlayableEntity, bool> filter = null)
        {
            if (target == null || (filter != null && !filter(target))) return;
            buttonTarget = target;
        }

        protected void GetReady(object target) => GetReady(target as PlayableEntity);

        /// <summary>Whether the target is an impostor (a killing role).</summary>
        protected bool IsImpostor(PlayableEntity target) => target != null && target.Role != null && target.Role.IsKiller();

        /// <summary>Whether the role may kill now: its holder lives and isn't held.</summary>
        protected bool CanKill() => Owner != null && Owner.IsAlive && !Owner.IsHeld && this is IKillerRole;

        /// <summary>Whether the role may kill the target: another living player it may kill.</summary>
        protected bool CanKillPlayer(PlayableEntity target) =>
            target != null && target != Owner && target.IsAlive && (this is not IKillerRole killer || killer.KillTargetPredicate(target));

        protected bool CanKillIfLoaded(object target) => CanKill() && CanKillPlayer(target as PlayableEntity);

        /// <summary>Whether the target's kind may be killed (a player or a dummy, not a prop).</summary>
        protected bool CanKillTargetType(PlayableEntity target) => target != null && (target.IsPlayer || target.GetComponent<DummyPlayer>() != null);

        /// <summary>Whether the target plays fake tasks.</summary>
        protected bool IsFakeTaskType(PlayableEntity target) => target != null && (LocalData.IsFakeTaskPlayer(target) || (target.Role != null && target.Role.TasksAreFake));

        /// <summary>The kill button's sprite.</summary>
        protected Sprite GetKillButtonSprite() => UIHandler.GetSprite(ESprite.DuckHit);

        /// <summary>Starts the routine (for the role's instance), up to limit at once; restart stops the running ones first.</summary>
        public Coroutine StartNewCoroutine(IEnumerator routine, int limit, bool restart)
        {
            runningRoutines.RemoveAll(c => c == null);
            if (restart)
            {
                foreach (var running in runningRoutines) StopCoroutine(running);
                runningRoutines.Clear();
            }

            if (runningRoutines.Count >= limit) return null;
            var coroutine = StartCoroutine(routine);
            runningRoutines.Add(coroutine);
            return coroutine;
        }

        private readonly List<Coroutine> runningRoutines = new List<Coroutine>();
    }

    /// <summary>
    /// Whether the local player is in a minigame.
    /// </summary>
    public static class MinigameHandler
    {
        public static bool InMinigame;
    }
}
