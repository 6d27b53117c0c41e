using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Handlers.LobbyHandlers;

namespace Handlers.MenuSceneHandlers {
    /// <summary>
    /// Reloads the player's account data, then keeps the button unusable until the cooldown ends.
    /// </summary>
    public class UserDataRefreshButton : MonoBehaviour {
        [SerializeField] private ModularUIButtonHandler modularButton;
        [SerializeField] private Button button;
        /// <summary>
        /// Cooldown length in seconds: 120 s is two minutes.
        /// </summary>
        private const int REFRESH_TIME = 120;
        /// <summary>
        /// Changing this string leaves any value saved under the old key unread.
        /// </summary>
        private const string REFRESH_TIMER_KEY = "game refresh timer";
        private Coroutine refreshCoroutine;
        /// <summary>
        /// Time left on the cooldown.
        /// </summary>
        private float refreshTimer;
        /// <summary>
        /// True while the cooldown counts down.
        /// </summary>
        private bool isRunningTimer;

        private void OnDisable() {
        }

        private void OnDestroy() {

        }

        public void Init() {

        }

        private void Update() {

        }

        public void RefreshUserData() {
        }

        IEnumerator C_RefreshUserData() {
            yield return null;
        }

        private void SetLoadingPanel(bool active) {

        }

        private void Stop_RefreshUserData() {
        }

        private void SetReloadButtonActive(bool active) {
        }

        private void StartTimer(bool reset) {
        }

        private void SetRefreshPref(DateTime refresh) {

        }

        private void StopTimer() {

        }
    }
}
