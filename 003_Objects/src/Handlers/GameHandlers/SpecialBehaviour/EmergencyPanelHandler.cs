/*
 * Drives an emergency call panel whose every action is gated by executeCondition, a flag that
 * EagletonPhoneHandler writes. Opening and closing set an animator bool. Calling spawns lightning,
 * plays the lightning rod, closes the panel 1.2 seconds later and invokes ChangeToMeeting after 2
 * seconds. While the panel is open, Update closes it whenever call eligibility flips.
 */
using System.Collections;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Managers;
using Managers.GameManagers;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	public partial class EmergencyPanelHandler : MonoBehaviour
	{
		public void OpenPanel()
		{
			if (this.executeCondition)
			{
				this._open = true;
				this.uiAnimator.SetBool(EmergencyPanelHandler._openId, this._open);
			}
		}

		public void ClosePanel()
		{
			if (this.executeCondition)
			{
				this._open = false;
				this.uiAnimator.SetBool(EmergencyPanelHandler._openId, this._open);
			}
		}

		public void CallEmergency()
		{
			if (this.executeCondition)
			{
				GameManager.SpawnLightning();
				base.StartCoroutine(this.WaitABit());
				// Invoke finds ChangeToMeeting on this component by its name, so the string must
				// match the method's name.
				base.Invoke("ChangeToMeeting", 2f);
			}
		}

		private IEnumerator WaitABit()
		{
			GameManager.LightningRod.Play();
			// Runs alongside the 2 second Invoke, so the panel closes 0.8 seconds before the
			// meeting change.
			yield return new WaitForSeconds(1.2f);
			this.ClosePanel();
			yield break;
		}

		private void Update()
		{
			if (this._open && PlayerManager.LocalEntity != null)
			{
				ELocation cachedCurrentLocation = PlayerManager.LocalEntity.CachedCurrentLocation;
				// Calling is ruled out in the graveyard, the lobby and the five security nests,
				// when meetings are not allowed, and while a meeting is under way.
				bool canCall = this.executeCondition && cachedCurrentLocation != ELocation.EAGLETON_GRAVEYARD && cachedCurrentLocation != ELocation.LOBBY && cachedCurrentLocation != ELocation.EAGLETON_SECURITY_NEST0 && cachedCurrentLocation != ELocation.EAGLETON_SECURITY_NEST1 && cachedCurrentLocation != ELocation.EAGLETON_SECURITY_NEST2 && cachedCurrentLocation != ELocation.EAGLETON_SECURITY_NEST3 && cachedCurrentLocation != ELocation.EAGLETON_SECURITY_NEST4 && GameManager.Instance.CanMeet && !GameManager.Instance.IsMeeting;
				// A change of eligibility in either direction closes the panel; ClosePanel itself
				// still acts only while executeCondition is true.
				if (this._prev != canCall)
				{
					this.ClosePanel();
				}
				this._prev = canCall;
			}
		}

		[SerializeField]
		private Animator uiAnimator;
	}
}
