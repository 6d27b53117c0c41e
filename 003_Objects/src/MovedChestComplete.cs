/*
 * Leaving this animator state stops playback and disables the Animator, freezing its pose.
 */
using UnityEngine;

public class MovedChestComplete : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.StopPlayback();
        animator.enabled = false;
    }
}
