using System;
using System.Collections;
using CydeVo.Code.Behaviours.EnvInteractables;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Assets.Scripts.PooledBehaviours.Players.PlayerSetup
{
    /// <summary>
    /// A player's trail: what it carries or follows (its target), and whether it is in use. While
    /// in use with a trail as target, the player follows that trail's head each frame; a player is
    /// dragged this way when another picks it up.
    /// </summary>
    public class PlayerTrail : MonoBehaviour, IInteractableDraggable
    {
        /// <summary>How close the follower keeps to the head it follows, and how fast it catches up.</summary>
        [SerializeField] private float followDistance = 0.6f;
        [SerializeField] private float followSpeed = 8f;
        [SerializeField] private Transform head;

        private EntityCoroutine latchIndefinitelyCoroutine;

        public event Action<IInteractableDraggable> OnTargetSet;
        public event Action<IInteractableDraggable> OnTargetCleared;

        public PlayableEntity Entity => GetComponentInParent<PlayableEntity>();

        /// <summary>The end of the trail others are dragged by (this object when it has no head of its own).</summary>
        public Transform Head => head != null ? head : transform;

        /// <summary>What the trail carries or follows; with none, an empty target (no entity), as the modes read it.</summary>
        public IInteractableDraggable Target { get => target ?? NoTarget.Empty; private set => target = value; }
        private IInteractableDraggable target;

        public bool IsUsingTrail { get; private set; }

        /// <summary>Whether the trail is held on to (kept in use while latched).</summary>
        public bool IsHoldingTrail { get; set; }

        /// <summary>Whether the player is stuck following another player's trail.</summary>
        public bool IsStuckToAPlayer => IsUsingTrail && Target is PlayerTrail;

        /// <summary>Holds the trail for as long as it has a target.</summary>
        public EntityCoroutine LatchIndefinitelyCoroutine => latchIndefinitelyCoroutine ??= new EntityCoroutine(this, _ => LatchIndefinitely());

        public IInteractableDraggable GetTarget() => Target;

        /// <summary>Takes the target (OnTargetSet), or with none clears it (OnTargetCleared with the one let go).</summary>
        public void SetTarget(IInteractableDraggable target = null)
        {
            IInteractableDraggable previous = this.target;
            Target = target;
            if (target != null)
                OnTargetSet?.Invoke(target);
            else if (previous != null)
                OnTargetCleared?.Invoke(previous);
        }

        /// <summary>Picks up the stack: its trail follows this one from now on.</summary>
        public void PickUpStack(IInteractableDraggable stack)
        {
            if (stack is PlayerTrail carried && carried != this)
            {
                carried.SetTarget(this);
                carried.StartIsUsingTrail();
            }
        }

        public void StartIsUsingTrail() => SetIsUsingTrail(true);

        /// <summary>The trail goes in or out of use; held says whether it is held on to while in use.</summary>
        public void SetIsUsingTrail(bool usingTrail, bool held = true)
        {
            IsUsingTrail = usingTrail;
            IsHoldingTrail = usingTrail && held;
        }

        private IEnumerator LatchIndefinitely()
        {
            while (target != null)
            {
                IsHoldingTrail = true;
                yield return null;
            }
        }

        private sealed class NoTarget : IInteractableDraggable
        {
            public static readonly NoTarget Empty = new NoTarget();
            public PlayableEntity Entity => null;
        }

        private void Update()
        {
            if (!IsUsingTrail || !(Target is PlayerTrail leader) || leader == null)
                return;
            PlayableEntity follower = Entity;
            if (follower == null)
                return;
            Vector3 position = follower.transform.position;
            Vector3 toHead = leader.Head.position - position;
            toHead.z = 0f;
            if (toHead.magnitude > followDistance)
                follower.transform.position = Vector3.MoveTowards(position, position + toHead.normalized * (toHead.magnitude - followDistance), followSpeed * Time.deltaTime);
        }
    }
}
