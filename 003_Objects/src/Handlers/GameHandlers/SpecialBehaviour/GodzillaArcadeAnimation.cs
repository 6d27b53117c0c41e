/*
 * Turns on a serialized list of objects one after another once the object starts, as a timed
 * reveal. A coroutine activates each entry, then waits 0.75 seconds of real time. Destroying the
 * component stops the coroutine.
 */
using System.Collections;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	public class GodzillaArcadeAnimation : MonoBehaviour
	{
		public void Start()
		{
			if (this.animObjects == null)
			{
				Services.Logger.Warn("Animation objects are not set on GodzillaArcadeAnimation! Cannot play animation.");
				return;
			}
			// The handle is kept so that OnDestroy can stop this coroutine.
			this.animCoroutine = base.StartCoroutine(this.C_StartAnimation());
		}

		public void OnDestroy()
		{
			this.StopAnimCoroutine();
		}

		private void StopAnimCoroutine()
		{
			if (this.animCoroutine != null)
			{
				base.StopCoroutine(this.animCoroutine);
				this.animCoroutine = null;
			}
		}

		private void StartAnimation()
		{
			if (this.animObjects == null)
			{
				Services.Logger.Warn("Animation objects are not set on GodzillaArcadeAnimation! Cannot play animation.");
				return;
			}
			this.animCoroutine = base.StartCoroutine(this.C_StartAnimation());
		}

		private IEnumerator C_StartAnimation()
		{
			for (int i = 0; i < this.animObjects.Length; i++)
			{
				if (this.animObjects[i] != null)
				{
					this.animObjects[i].SetActive(true);
				}
				else
				{
					Services.Logger.Warn("Animation object [" + i + "] is not set on GodzillaArcadeAnimation! Cannot play animation.");
				}
				// The real-time wait ignores Time.timeScale. The delay follows every entry, null
				// ones included: four objects appear at 0, 0.75, 1.5 and 2.25 seconds, and the
				// coroutine ends at 3.0.
				yield return new WaitForSecondsRealtime(ANIM_DELAY);
			}
			yield break;
		}

		[SerializeField]
		private GameObject[] animObjects;

		private const float DELAY_TO_START = 3f;

		private const float ANIM_DELAY = 0.75f;

		private Coroutine animCoroutine;
	}
}
