/*
 * Turns the animator bool named by boolString on for a number of seconds and then off. A call that
 * arrives while a countdown is pending restarts the countdown rather than adding a second timer.
 * isRunningAnimation records whether such a countdown is pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers
{
	public class AnimationEnablingHandler : MonoBehaviour
	{
		[HideInInspector]
		public bool isRunningAnimation;
		
		public Animator animator;

		public string boolString;

		/// <summary>
		/// time is in whole seconds of real time, so changes to Time.timeScale do not stretch or
		/// shorten it.
		/// </summary>
		public void EnableAnimation(int time)
		{
			if (isRunningAnimation)
			{
				StopAllCoroutines();
				StartCoroutine(DisableAnimationWithDelay(time));
				return;
			}
			animator.SetBool(boolString,true);
			StartCoroutine(DisableAnimationWithDelay(time));
		}

		public void DisableAnimation()
		{
			if (isRunningAnimation)
			{
				StopAllCoroutines();
				isRunningAnimation = false;
			}
			animator.SetBool(boolString,false);
		}

		private IEnumerator DisableAnimationWithDelay(int time)
		{
			isRunningAnimation = true;
			yield return new WaitForSecondsRealtime(time);
			DisableAnimation();
			yield return new WaitForSecondsRealtime(1);
			animator.SetBool(boolString,false);
			isRunningAnimation = false;
		}
	}
}
