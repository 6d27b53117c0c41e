using System.Collections.Generic;
using UnityEngine;

namespace Core.API
{
    /// <summary>A press on a target that can be pressed: down (Pressed) or let go (NotPressed).</summary>
    public enum WouldingType
    {
        NotPressed,
        Pressed
    }

    /// <summary>A target of an interaction, and whether the input should fire on it now.</summary>
    public class InteractionShouldInputData
    {
        public Component interactionTarget;

        public bool inputShouldFire;
    }

    /// <summary>Tells which interaction targets are legal to press, and whether each should take the input now.</summary>
    public static class InteractionEvaluator
    {
        /// <summary>
        /// The legal targets (those still in the scene) with whether the input should fire on each:
        /// it should while the target is active, enabled and takes presses.
        /// </summary>
        public static List<InteractionShouldInputData> EvaluateLegalTargetsShouldInputs(IEnumerable<IsWouldableInteractionTarget> targets)
        {
            var result = new List<InteractionShouldInputData>();
            if (targets == null)
                return result;
            foreach (IsWouldableInteractionTarget target in targets)
            {
                if (target == null)
                    continue;
                result.Add(new InteractionShouldInputData
                {
                    interactionTarget = target,
                    inputShouldFire = target.isActiveAndEnabled && target.interactable
                });
            }
            return result;
        }
    }
}
