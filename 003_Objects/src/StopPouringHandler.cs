/*
 * Resets the animator's plungerState to 0 whenever the attached state exits.
 */
using UnityEngine;

public class StopPouringHandler : StateMachineBehaviour {
   public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
      animator.SetInteger("plungerState", 0);
   }
}
