/*
 * A refresh button that reloads the player's unlockables and data from the API, then locks itself
 * for a 120-second cooldown. The time of each refresh is saved in PlayerPrefs as a DateTime
 * binary, so Init can resume a cooldown from earlier. While isRunningTimer is set, Update counts
 * refreshTimer down in frame time and unlocks the button at zero. Clicks reach RefreshUserData
 * through the listener Init adds. refreshCoroutine blocks overlapping requests and is cancelled
 * when the object is disabled.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Handlers.LobbyHandlers;

namespace Handlers.MenuSceneHandlers {
    public class UserDataRefreshButton : MonoBehaviour {
        [SerializeField] private ModularUIButtonHandler modularButton;
        [SerializeField] private Button button;
        /// <summary>
        /// Cooldown length in seconds.
        /// </summary>
        private const int REFRESH_TIME = 120;
        /// <summary>
        /// PlayerPrefs key holding the time of the last refresh.
        /// </summary>
        private const string REFRESH_TIMER_KEY = "game refresh timer";
        private Coroutine refreshCoroutine;
        private float refreshTimer;
        private bool isRunningTimer;

        private void OnDisable() {
            // Stopping the request and clearing refreshCoroutine lets a later click start a new
            // one.
            Stop_RefreshUserData();
        }

        private void OnDestroy() {
            if (button != null) button.onClick.RemoveListener(RefreshUserData);
        }

        /// <summary>Takes the button up: a cooldown saved by an earlier refresh goes on where it was.</summary>
        public void Init() {
            // Removing the listener first keeps repeated Init calls from adding it twice.
            button.onClick.RemoveListener(RefreshUserData);
            button.onClick.AddListener(RefreshUserData);
            string saved = PlayerPrefs.GetString(REFRESH_TIMER_KEY, string.Empty);
            // Seconds left are 120 minus the time since the saved refresh; a refresh saved 30 s
            // ago gives 90. A missing or unparsable value gives 0, so the button starts unlocked.
            float left = long.TryParse(saved, out long binary) ? REFRESH_TIME - (float)(DateTime.UtcNow - DateTime.FromBinary(binary)).TotalSeconds : 0f;
            if (left > 0f) {
                // Capped at 120 in case the saved time lies ahead of the current clock.
                refreshTimer = Mathf.Min(left, REFRESH_TIME);
                // Passing false keeps the computed remainder instead of resetting to the full 120.
                StartTimer(false);
            }
            else StopTimer();
        }

        private void Update() {
            if (!isRunningTimer) return;
            // The timer only moves while Update runs, so a disabled object keeps its remaining
            // time.
            refreshTimer -= Time.deltaTime;
            if (refreshTimer <= 0f) StopTimer();
        }

        /// <summary>Reloads the player's data, unless the cooldown still runs.</summary>
        public void RefreshUserData() {
            // A click during the cooldown or while a request is still running is ignored.
            if (isRunningTimer || refreshCoroutine != null) return;
            refreshCoroutine = StartCoroutine(C_RefreshUserData());
        }

        IEnumerator C_RefreshUserData() {
            SetLoadingPanel(true);
            SetReloadButtonActive(false);
            var load = Managers.ApiManager.Singleton.SendApiRequest<Managers.UnlockablesManager.PlayerUnlockables>("unlockables", nameof(Managers.Method.GET));
            // Polls IsCompleted each frame, so the wait does not block the frame.
            yield return new WaitUntil(() => load.IsCompleted);
            // The unlockables and data are replaced only on success; on failure, the old values
            // stay.
            if (load.Result.Success) {
                Managers.UnlockablesManager.I.unlockables = load.Result.Data.unlockables;
                Managers.UnlockablesManager.I.data = load.Result.Data.data;
                Debug.Log("[Refresh] The player's data is reloaded");
            }
            else Debug.LogWarning("[Refresh] Reloading the player's data failed: " + load.Result.error?.readableMessage);
            // After success or failure alike, the panel hides, the time is saved and a full
            // cooldown starts, so a failed reload also waits 120 seconds.
            refreshCoroutine = null;
            SetLoadingPanel(false);
            SetRefreshPref(DateTime.UtcNow);
            StartTimer(true);
        }

        private void SetLoadingPanel(bool active) {
            if (MenuSceneHandler.Instance != null && MenuSceneHandler.Instance.refreshLoadingPanel != null)
                MenuSceneHandler.Instance.refreshLoadingPanel.SetActive(active);
        }

        private void Stop_RefreshUserData() {
            if (refreshCoroutine != null) StopCoroutine(refreshCoroutine);
            refreshCoroutine = null;
            SetLoadingPanel(false);
        }

        private void SetReloadButtonActive(bool active) {
            button.interactable = active;
            if (modularButton != null) modularButton.interactable = active;
        }

        private void StartTimer(bool reset) {
            if (reset) refreshTimer = REFRESH_TIME;
            isRunningTimer = true;
            SetReloadButtonActive(false);
        }

        /// <summary>Keeps when the data was last refreshed, so the cooldown outlives the session.</summary>
        private void SetRefreshPref(DateTime refresh) {
            // ToBinary round-trips with DateTime.FromBinary in Init, and both sides use UTC, so
            // the elapsed time is not shifted by time zone.
            PlayerPrefs.SetString(REFRESH_TIMER_KEY, refresh.ToBinary().ToString());
            PlayerPrefs.Save();
        }

        private void StopTimer() {
            isRunningTimer = false;
            refreshTimer = 0f;
            SetReloadButtonActive(true);
        }
    }
}
