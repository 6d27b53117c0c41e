/*
 * Drives the map's pressurized doors, each with an animator, a blocking collider and a near flag,
 * keyed by map event. Map start opens every door animation and lights part of them. Door-IO and
 * lever events disable colliders. Once the SmartTimer on the same GameObject has counted enough
 * physics steps, a door-IO or lever event resets the timer and broadcasts LEVERS_DESTROY to all
 * clients. FixedUpdate advances that timer and mirrors it to its network value. OpenDoorAfter runs
 * a local close, open and shut cycle, then reschedules itself on the IO door while the timer stays
 * low.
 */
using Handlers.GameHandlers;
using Networking;
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utilities;

namespace Handlers.Eagleton {

    public partial class EagletonPressurizedDoors : MonoBehaviour {

        /// <summary>
        /// isNear mirrors whether the local player is inside the door's trigger; map stop and lever
        /// events clear it.
        /// </summary>
        [System.Serializable]
        private class PressurizedDoor {

            public Animator animator;
            public BoxCollider2D collider;
            public bool isNear;
        }

        /// <summary>
        /// Measured in SmartTimer.localTimer FixedUpdate steps, not seconds: at Unity's default
        /// 0.02 s step, 50 steps is one second.
        /// </summary>
        private const byte PRESSURIZED_DOOR_DURATION = 50;

        [Header("References")]
        [SerializeField] SerializableDictionary<EEagletonEvent, PressurizedDoor> doors;
        [SerializeField] AudioSource audioSource;
        [SerializeField] AudioClip[] sfx;

        [Header("Tweakables")]
        [SerializeField] EGameMode[] disabledGamemodes;

        Coroutine localDoorCoroutine, updateFOVCoroutine;

        public void OnMapStart() {

			foreach (KeyValuePair<EEagletonEvent, PressurizedDoor> _pd in doors) {

				// Every door starts animated open, but only the IO door also loses its collider;
				// the others keep blocking.
				_pd.Value.animator.SetBool("Open", true);

				if(_pd.Key == EEagletonEvent.PRESSURIZED_DOOR_IO)
					_pd.Value.collider.enabled = false;

                // VFX Door Colors
                if (
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_VENT_BIO ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_SEC_BIO ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_POWER ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_BRIDGE
                   ) {
                    _pd.Value.animator.SetFloat("Turn On", 1.0f);
                } else if (
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_CAFE ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_DIST ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_MED ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_ARM ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_PROJ ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_BRIG ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_ELEC ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_STOR ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_LOWEROUTER ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_FUEL ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_OFFICE ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_UPPERROUTER ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_LOB ||
                    _pd.Key == EEagletonEvent.PRESSURIZED_DOOR_WEAP
                   ) {
                    
                } else {
                    _pd.Value.animator.SetFloat("Turn On", 1.0f);
                }
            }
        }

        public void OnMapStop() {

            foreach (var _pd in doors) {

                // Resets only the collider objects' layer and the proximity flags; animators and
                // collider enabled states are left as they are.
                _pd.Value.collider.gameObject.layer = LayerMask.NameToLayer("Default");
                _pd.Value.isNear = false;
            }
        }

        public bool OnEvent(EEagletonEvent mapEvent, object[] eventArgs) {

            switch (mapEvent) {

                case EEagletonEvent.PRESSURIZED_DOOR_IO:
                case EEagletonEvent.MANUAL_LEVER_IO:

                    HandleDoorTriggerEvent(mapEvent, eventArgs);
                    return true;

                default:
                    return false;
            }
        }

        void HandleDoorTriggerEvent(EEagletonEvent door, object[] eventArgs) {

            // Keys missing from the dictionary return early, so the indexers below never throw for
            // them.
            if (!doors.ContainsKey(door)) {

                return;
            }

            if (door == EEagletonEvent.PRESSURIZED_DOOR_IO) {

                doors[door].collider.enabled = false;
            }

            if (door == EEagletonEvent.MANUAL_LEVER_IO) {

                doors[door].collider.enabled = false;
                doors[door].isNear = false;
            }

            // Destroy is broadcast only while the timer runs and has counted at least 50 steps;
            // the reset makes later triggers wait again.
            if (GetComponent<SmartTimer>().IsRunningTimer && GetComponent<SmartTimer>().localTimer >= PRESSURIZED_DOOR_DURATION) {

                GetComponent<SmartTimer>().ResetTimer();
                // Destroy event synchronously
                CleansePlayerIOReference.cleanserView.RPC(
                    "RPC_CleansePlayerEvent",
                    RpcTarget.All,
                    NetCleanseEvents.LEVERS_DESTROY,
                    new object[] { door, true }
                );
            }
        }

        void FixedUpdate() {

            // Requires a SmartTimer on this GameObject. localTimer is the count that advances, and
            // networkTimer only mirrors it each step.
            if (GetComponent<SmartTimer>().IsRunningTimer) {

                GetComponent<SmartTimer>().localTimer++;
                GetComponent<SmartTimer>().networkTimer.Value = GetComponent<SmartTimer>().localTimer;
            }
		}

		/// <summary>
		/// The local player enters the door's trigger (it is near: the door opens and lets it through) or leaves it (the
		/// door shuts behind it and blocks the way again).
		/// </summary>
		void LocalEnterDoorTrigger(PressurizedDoor pressurizedDoor, bool enterTrigger) {

			// true opens the animation and disables the collider so the player can pass; false
			// reverses both.
			pressurizedDoor.isNear = enterTrigger;
			pressurizedDoor.animator.SetBool("Open", enterTrigger);
			pressurizedDoor.collider.enabled = !enterTrigger;
		}

		#region Enumerators

		IEnumerator OpenDoorAfter(float waitSeconds, PressurizedDoor pressurizedDoor, bool enterTrigger) {

			yield return new WaitForSeconds(waitSeconds);

            // Cycle: close the animation and play sfx[0] (the array needs at least one clip),
            // apply enterTrigger 0.5 s later, then force the door shut 2.5 s after that.
            pressurizedDoor.animator.SetBool("Open", false);
            AudioPlayerStatic.Instance.PlayOneShot_Synchronous(audioSource, sfx[0]);
            yield return new WaitForSeconds(0.5f);

			LocalEnterDoorTrigger(pressurizedDoor, enterTrigger);

			if (updateFOVCoroutine != null) {

				StopCoroutine(updateFOVCoroutine);
			}

			// Restarting the handle keeps only one FOV routine running per opening.
			updateFOVCoroutine = StartCoroutine(UpdateFOVDuringDoorOpening());

			yield return new WaitForSeconds(2.5f);

			LocalEnterDoorTrigger(pressurizedDoor, false);

			// Reschedules only while fewer than 35 steps have passed; the wait subtracts the elapsed
			// steps, converted to seconds, from 32.5 seconds.
			if (GetComponent<SmartTimer>().localTimer < 35) {

				if (localDoorCoroutine != null) {

					StopCoroutine(localDoorCoroutine);
				}

				if (GetComponent<SmartTimer>().IsRunningTimer) {

					// Example: localTimer 25 at a 0.02 s step gives 32.5 - 0.5 = 32.0 s. The
					// reschedule always targets IO door entry whatever door was passed, and the
					// indexer throws if that key is absent.
					localDoorCoroutine = StartCoroutine(OpenDoorAfter(32.5f - GetComponent<SmartTimer>().localTimer * Time.fixedDeltaTime, doors[EEagletonEvent.PRESSURIZED_DOOR_IO], true));
				
				} else {

					// With the timer stopped, a fixed 29 s delay is used instead.
					localDoorCoroutine = StartCoroutine(OpenDoorAfter(29, doors[EEagletonEvent.PRESSURIZED_DOOR_IO], true));
				}
			}
		}

		IEnumerator UpdateFOVDuringDoorOpening() {

            byte counter = 0;

			// The counter runs 0 through 28, so there are 29 real-time waits of 0.05 s, about 1.45
			// s unaffected by Time.timeScale; the byte cannot overflow.
			while (counter <= 28) {

				yield return new WaitForSecondsRealtime(0.05f);

                counter++;
            }

			// Stops the handle that OpenDoorAfter stored for this routine.
			if (updateFOVCoroutine != null) {

				StopCoroutine(updateFOVCoroutine);
			}
		}
		#endregion
	}
}
