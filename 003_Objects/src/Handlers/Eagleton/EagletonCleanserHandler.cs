/*
 * Tracks the cleanser computer's cooldown and broadcasts the computer's active state to every
 * client. Map events enter through OnEvent. A cooldown event updates the on-cooldown flag and the
 * required length, while FixedUpdate advances a step counter that wraps at that length. State
 * changes go out as RPC_CleansePlayerEvent calls on the shared cleanser PhotonView. Finishing a
 * test restarts a five-second text timer, which OnDestroy stops.
 */
using APIs.DragAndDrop;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Networking;
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Utilities;

namespace Handlers.Eagleton {
	public partial class EagletonCleanserHandler : MonoBehaviour {

        [Header("References")]
        [SerializeField] CleansePlayerIO cleansePlayerIO;
        [SerializeField] Interactable cleanserComputer;

        private const float CLEANSER_CLEANED_TEXT_DURATION = 5.0f;
        private const string CLEANSER_CLEANED_TEXT_ID = "CLEANSER_CLEANED";

        // State
        private bool isOnCooldown;
        /// <summary>
        /// Counts FixedUpdate steps, and RunTimer wraps it: with a total of 3 it runs 0, 1, 2, 3,
        /// 0.
        /// </summary>
        private uint runningTimer;
        private uint cooldownTotalTimeRequired;

        Coroutine cleanserCleanedTextCoroutine;

        protected void Awake() {

            // State
            isOnCooldown = false;
            runningTimer = 0;
            // This is only the starting total; each cooldown event with a positive requiredCounter
            // replaces it.
            cooldownTotalTimeRequired = cleansePlayerIO.CooldownTotalNeeded;
        }

        private void OnDestroy() {

            if (cleanserCleanedTextCoroutine != null) {
                StopCoroutine(cleanserCleanedTextCoroutine);
            }

        }

        public void OnMapStart() {

            // States
            runningTimer = 0;
        }

        public void StartRound() {
            // Announces the cleaning state at round start, and does nothing while Photon players
            // are not yet registered.
            SendTestStarted();
        }

        public void EndGame() {
        }

        private void FixedUpdate() {

            // 
            // Running Timer
            // 
            RunTimer();
        }

        // Event Listeners

        public bool OnEvent(EEagletonEvent mapEvent, object[] eventArgs) {

            // Returning false tells the caller this handler did not consume the event.
            switch (mapEvent) {

                case EEagletonEvent.Cleanser_Cooldown:

                    OnCleanserCooldownEvent(eventArgs);
                    return true;

                default:

                    return false;
            }
        }

        void OnCleanserCooldownEvent(object[] args) {

            // The arguments are positional and unboxed with direct int casts, so a different boxed
            // type throws InvalidCastException; the global counter is read but not used.
            int globalCounter = (int)args[0];
            int localCounter = (int)args[1];
            int requiredCounter = (int)args[2];

            // Events outside a started round are ignored, leaving the flag and the timer
            // untouched.
            if (NetworkGameplayHandler.Instance.IsRoundStarted.Value) { // Still playing round

                if (requiredCounter <= 0) { // No cooldown for respawn

                    runningTimer = 0;

                    // Only a transition out of cooldown sends active=true, so repeated
                    // zero-requirement events do not resend it.
                    if (isOnCooldown) {

                        SendIOActive(true);

                    }

                    isOnCooldown = false;

                } else {

                    // Entering cooldown resets the timer and broadcasts inactive once; later
                    // events in the same cooldown only update the total.
                    if (!isOnCooldown) { // Just started a new cooldown

                        runningTimer = 0;
                        SendIOActive(false);
                    }

                    isOnCooldown = true;
                    cooldownTotalTimeRequired = (uint)requiredCounter;

                    // Example: not on cooldown with required 300 and local 300 sends inactive and
                    // then active in one call, and the flag ends false.
                    if (localCounter >= requiredCounter) { // Cooldown complete (non-cleanser)
                        SendIOActive(true);
                        isOnCooldown = false;
                    }
                }
            }
        }

        public void AddPlayerInRange(PlayableEntity entity) {
        }

        public void RemovePlayerInRange(PlayableEntity entity) {
        }

        void OnCleanserNewTarget() {
        }

        void OnCleanserNoTarget() {
        }

        void OnTestStarted() {
        }

        void OnTestComplete() {

            if (cleanserCleanedTextCoroutine != null) {
                StopCoroutine(cleanserCleanedTextCoroutine);
            }
            // Keeps a single text timer by stopping the previous one before the five-second wait
            // restarts.
            cleanserCleanedTextCoroutine = StartCoroutine(RemoveCleanserClearText());
        }

        void RunTimer() {

            // Reset
            if (runningTimer >= cooldownTotalTimeRequired) {

                runningTimer = 0;

            } else {

                runningTimer++;
            }
        }

        void OnTestFinishedAsTarget() {
        }

        IEnumerator RemoveCleanserClearText() {
            yield return new WaitForSeconds(CLEANSER_CLEANED_TEXT_DURATION);
        }

        private void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed) {

            if (_killed != null) {
                // Only the death of a DISCUSSION-role player triggers the bulk removal, keyed by
                // the killed player's network owner id.
                if (_killed.playerInfoAPI.Role == ERole.DISCUSSION) {
                    PlayerHandler.Instance.AllPlayerInBulkAction(_killed.entityLocomotionAPI2D.NetworkOwnerId, RemovePlayerInRange);
                }
            }
        }


        public void SetComputerInteractable(bool interactable) {
            // Interactability is only a layer switch; NameToLayer returns -1 if a layer name is
            // not defined.
            cleanserComputer.gameObject.layer = interactable ? LayerMask.NameToLayer("Usable") : LayerMask.NameToLayer("Unusable");
        }

        void SendTestStarted() {

            if (!NetworkPhotonHandler.ArePlayersRegistered) {
                return;
            }

            CleansePlayerIOReference.cleanserView.RPC(
                    "RPC_CleansePlayerEvent",
                    RpcTarget.All,
                    NetCleanseEvents.BRAIN_COMPUTER_CLEANING,
                    new object[] { true, 0 }
                );
        }

        /// <summary>
        /// Unlike SendTestStarted, this sends without checking player registration.
        /// </summary>
        void SendIOActive(bool newActive) {

            CleansePlayerIOReference.cleanserView.RPC(
                    "RPC_CleansePlayerEvent",
                    RpcTarget.All,
                    NetCleanseEvents.BRAIN_COMPUTER_ACTIVE,
                    new object[] { newActive }
                );
        }
    }
}
