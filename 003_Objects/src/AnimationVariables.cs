using UnityEngine;

/// <summary>The animator parameters the UI sets, hashed once.</summary>
public static class AnimationVariables
{
    public static readonly int Moving = Animator.StringToHash("Moving");
    public static readonly int Visible = Animator.StringToHash("Visible");
}
