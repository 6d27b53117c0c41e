using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the animated object on a target while the animator's state is within a window of its
/// normalized time (e.g. the hammer stays on the egg from the swing's start to three quarters).
/// </summary>
public class DraggableItemConstrainBehaviour : StateMachineBehaviour
{
    private readonly struct Constrain
    {
        public readonly float start;
        public readonly float end;
        public readonly RectTransform target;

        public Constrain(float start, float end, RectTransform target)
        {
            this.start = start;
            this.end = end;
            this.target = target;
        }
    }

    private readonly List<Constrain> constrains = new List<Constrain>();

    /// <summary>Keeps the object on the target from start to end of the state's normalized time.</summary>
    public void AddConstrain(float start, float end, RectTransform target) => constrains.Add(new Constrain(start, end, target));

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float time = stateInfo.normalizedTime % 1f;
        foreach (var constrain in constrains)
            if (constrain.target != null && time >= constrain.start && time <= constrain.end)
                animator.transform.position = constrain.target.position;
    }
}
