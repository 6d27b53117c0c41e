using System;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// How an entity moves: its body, where it is put, the buffs and debuffs on its speed, and the
    /// flags that lock it in place or mark what it causes. A player controller's speed follows them.
    /// </summary>
    public partial class EntityMovement
    {
        private readonly PlayableEntity entity;
        private float? baseSpeed;
        private float walkBuff = 1f, sprintBuff = 1f, accelerationBuff = 1f;
        private float walkDebuff = 1f, sprintDebuff = 1f;

        /// <summary>While on, the entity does not move.</summary>
        public readonly BlockerFlag IsLocked = new BlockerFlag();

        /// <summary>While on, the entity hides the predators from the others.</summary>
        public readonly BlockerFlag IsCausingInvisibilityPredatorDebuff = new BlockerFlag();

        /// <summary>While on, the entity is slowed by its debuffs.</summary>
        public readonly BlockerFlag IsCausingSpeedDebuff = new BlockerFlag();

        /// <summary>Raised when the local player takes this body.</summary>
        public event Action Possessed;

        public EntityMovement(PlayableEntity entity)
        {
            this.entity = entity;
            IsLocked.Changed += _ => ApplySpeed();
        }

        public PlayableEntity Entity => entity;

        public Transform transform => entity.transform;

        public Rigidbody2D Rigidbody => entity.Rigidbody;

        /// <summary>The walking speed's factor, and the sprint's and acceleration's (buffs times debuffs).</summary>
        public float WalkMultiplier => walkBuff * walkDebuff;
        public float SprintMultiplier => sprintBuff * sprintDebuff;
        public float AccelerationMultiplier => accelerationBuff;

        /// <summary>Puts the entity from where it is to the destination at once; it keeps its velocity.</summary>
        public void Teleport(Vector3 from, Vector3 to)
        {
            transform.position = to;
            if (Rigidbody != null)
                Rigidbody.position = to;
        }

        public void SetBuffMultipliers(float walk, float sprint, float acceleration)
        {
            walkBuff = walk;
            sprintBuff = sprint;
            accelerationBuff = acceleration;
            ApplySpeed();
        }

        public void SetDebuffMultipliers(float walk, float sprint)
        {
            walkDebuff = walk;
            sprintDebuff = sprint;
            ApplySpeed();
        }

        /// <summary>The same debuff on walking and sprinting.</summary>
        public void SetDebuffMultipliers(float both) => SetDebuffMultipliers(both, both);

        public void ResetDebuffMultipliers() => SetDebuffMultipliers(1f, 1f);

        /// <summary>The body was taken by the local player: its physics run again and Possessed is raised.</summary>
        public void OnPossess()
        {
            if (Rigidbody != null)
                Rigidbody.simulated = true;
            Possessed?.Invoke();
        }

        // A player controller walks at its own speed times the walking factor; locked, it stands.
        private void ApplySpeed()
        {
            if (!(entity is PlayerController controller))
                return;
            baseSpeed ??= controller.MovementSpeed;
            controller.MovementSpeed = IsLocked ? 0f : baseSpeed.Value * WalkMultiplier;
        }
    }
}
