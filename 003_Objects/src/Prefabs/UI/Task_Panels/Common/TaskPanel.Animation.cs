using System;
using System.Collections;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>The panel waits for one of its animations to play out before going on.</summary>
public abstract partial class TaskPanel
{
    /// <summary>
    /// Waits (as a coroutine) while the animator plays the state named, from the animator's next update (a trigger
    /// just set takes effect there) until the state has played once; then runs the action.
    /// </summary>
    protected IEnumerator WaitForAnimation(Animator animator, string stateName, Action onDone)
    {
        yield return null;
        while (animator != null && animator.GetCurrentAnimatorStateInfo(0).IsName(stateName)
               && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            yield return null;
        onDone?.Invoke();
    }
}
