using System;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// An ability a player is using: its name, what ends it, and the object it spawned.
    /// </summary>
    public class AbilityData
    {
        public AbilityData(string name, Action<AbilityData> onEnd = null)
        {
            Name = name;
            OnEnd = onEnd;
        }

        public string Name { get; }
        public Action<AbilityData> OnEnd { get; }
        public EAbilityType Type { get; set; } = EAbilityType.None;
        public GameObject SpawnedOn { get; set; }

        /// <summary>Whether the ability may be cast on the map.</summary>
        public ECanCastSkillInMap ability { get; set; }

        /// <summary>Ends the ability: what it spawned is let go.</summary>
        public void Despawn() => SpawnedOn = null;

        /// <summary>Ends the ability and tells its owner.</summary>
        public void End()
        {
            Despawn();
            OnEnd?.Invoke(this);
        }
    }

    /// <summary>
    /// The abilities of a player: the one it is using (one at a time).
    /// </summary>
    public class AbilityController
    {
        public EAbilityType ActiveAbility { get; set; } = EAbilityType.None;

        public AbilityData ActiveAbilityData { get; private set; } = new AbilityData(null);

        public void AddAbility(AbilityData ability)
        {
            if (ability == null) return;
            ActiveAbilityData = ability;
            ActiveAbility = ability.Type;
        }

        /// <summary>Starts the ability of the type on the object (a dragged body...).</summary>
        public void SpawnAbility(EAbilityType type, GameObject target)
        {
            ActiveAbility = type;
            ActiveAbilityData.Type = type;
            ActiveAbilityData.SpawnedOn = target;
        }

        /// <summary>Ends the ability of the type, if it is the one in use.</summary>
        public void RemoveAbility(EAbilityType type)
        {
            if (ActiveAbility != type) return;
            ActiveAbility = EAbilityType.None;
            ActiveAbilityData.Despawn();
        }
    }

    /// <summary>
    /// The animations the game plays on an entity's animator.
    /// </summary>
    public static class AnimatorExtensions
    {
        public const string KILLED_TRIGGER = "Killed";

        /// <summary>Plays the death animation, knocked away from the killer's position.</summary>
        public static void OnKilled(this Animator animator, Vector3 killerPosition)
        {
            if (animator == null) return;
            animator.SetBool(PlayableEntity.PlayerAnimator.IsGhostParameter, true);
            animator.SetTrigger(KILLED_TRIGGER);
        }
    }
}
