using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VentHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The local player as the tutorial drives it: its AI (escort, follow...), its interactor, the
    /// world actions it may take, what is around it, its HUD buttons by key, and whether it may move.
    /// </summary>
    public class WorldPlayer
    {
        public class AIHandler
        {
            public EAIState state = EAIState.WANDER;

            public void SetBehaviorState(EAIState newState) => state = newState;
        }

        public class UseFocus
        {
            public bool focused;

            public bool IsFocused() => focused;
        }

        public class Interactor
        {
            public UseFocus useFocus = new UseFocus();

            /// <summary>The entity in front of the player, found by the last raycast.</summary>
            public PlayableEntity inFront;

            /// <summary>Looks for what is in front of the local player: the nearest other entity within reach.</summary>
            public void InteractRaycast()
            {
                inFront = null;
                PlayableEntity local = PlayableEntity.Instance;
                if (local == null) return;
                float best = reach;
                foreach (PlayableEntity entity in Object.FindObjectsOfType<PlayableEntity>())
                {
                    if (entity == local) continue;
                    float distance = Vector3.Distance(entity.transform.position, local.transform.position);
                    if (distance <= best)
                    {
                        best = distance;
                        inFront = entity;
                    }
                }
            }

            public float reach = 1.5f;
        }

        public class GameEntity
        {
            public Interactor interactor = new Interactor();
        }

        public class WorldActionHandler
        {
            public readonly HashSet<WorldAction> allowed = new HashSet<WorldAction>();

            public void AddWorldAction(WorldAction action) => allowed.Add(action);

            public void RemoveWorldAction(WorldAction action) => allowed.Remove(action);
        }

        public class MovementEntityHandler
        {
            /// <summary>The instructions the entity moves by (where to go), first first.</summary>
            public readonly List<Vector3> instructions = new List<Vector3>();

            public void RemoveInstructions() => instructions.Clear();
        }

        public class TargetEntity
        {
            public MovementEntityHandler movementEntityHandler = new MovementEntityHandler();
        }

        public class AIEntity
        {
            public VentHandler lastVentHandler;
            public PlayableEntity retaliationTarget;
        }

        /// <summary>What is around the player: its labels, whether its interactables are locked, the AI with it, its scan menu, and whether it and its partner are at the vents.</summary>
        public class ContextualHandler
        {
            public readonly List<string> labels = new List<string>();
            public bool interactablesLocked;
            public AIEntity aiEntity = new AIEntity();
            public bool scanMenuListed;
            public bool atVents;
            public bool partnerAtVents;

            public void AddLabel(string label) => labels.Add(label);

            public void LockInteractables(bool locked) => interactablesLocked = locked;

            public bool HasScanMenuListing() => scanMenuListed;

            public bool LocalBothTeludIsAtVents() => atVents && partnerAtVents;
        }

        public AIHandler aiHandler = new AIHandler();
        public GameEntity gameEntity = new GameEntity();
        public WorldActionHandler handler = new WorldActionHandler();
        public TargetEntity targetEntity = new TargetEntity();
        public ContextualHandler contextualHandler = new ContextualHandler();
        public Dictionary<string, UIButton> uiButtons = new Dictionary<string, UIButton>();

        public bool canMove = true;
        public bool playerIsInactive;
        public bool isInVent;

        /// <summary>The task flow the player is in; null when none is.</summary>
        public string taskFlow;

        public void CancelTaskFlow() => taskFlow = null;
    }
}
