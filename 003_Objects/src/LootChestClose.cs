/*
 * Entering this animator state stops playback and disables the Animator, freezing its pose.
 */
using UnityEngine;

public class LootChestClose : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.StopPlayback();
        animator.enabled = false;
    }
}
