/*
 * Runs a hot-water tap panel: turning the tap on starts a timer, and steam fades in over a
 * randomised duration until the task completes. TurnWaterOn toggles the tap and restarts the timer
 * each time the tap goes on. FixedUpdate uses the elapsed time to fade the two steam layers and to
 * detect completion. ResetIO returns everything to the tap-off state with a freshly rolled
 * duration. OverrideTime records an elapsed time against a task name, and OnDisable clears that
 * record.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    public class TestHotWater_IO : TaskPanel
    {
        [SerializeField] private GameObject water;
        [SerializeField] private GameObject steam;
        [SerializeField] private GameObject steamOverlay;
        public Animator waterAnimator;
        public CanvasGroup steamCanvas;
        public CanvasGroup steamOverlayCanvas;
        [SerializeField] private Image faucet;
        [SerializeField] private float timeToSteam;
        private float startTime;
        private float timeRemaining;
        private bool waterOn;
        private bool completed;

        /// <summary>The faucet's look while the water is off (empty sprite, tinted) and on (filled sprite).</summary>
        [SerializeField] private Sprite emptySprite;
        [SerializeField] private Sprite filledSprite;
        [SerializeField] private Color normTint = Color.white;

        [SerializeField] private AudioClip[] sfxClips;

        /// <summary>Set once the player has used the tap.</summary>
        private bool controlled;

        /// <summary>The tap time recorded for a task that overrides this panel's time, and that task; -1 and empty while none.</summary>
        private float overrideTime = -1f;
        private string overrideTask = "";

        protected override void Awake()
        {
            base.Awake();
            // Caches the water animator and the first child CanvasGroup of each steam object;
            // ResetIO uses these, so it must run last.
            waterAnimator = water.GetComponent<Animator>();
            var sCanvasTransform = steam.GetComponent<Transform>();
            steamCanvas = sCanvasTransform.GetChild(0).GetComponent<CanvasGroup>();
            steamCanvas.interactable = false;
            var sOverlayTransform = steamOverlay.GetComponent<Transform>();
            steamOverlayCanvas = sOverlayTransform.GetChild(0).GetComponent<CanvasGroup>();
            steamOverlayCanvas.interactable = false;

            ResetIO();
        }

        public void ResetIO()
        {
            completed = false;
            waterAnimator.enabled = true;
            water.GetComponent<RectTransform>().rotation = Quaternion.identity;
            waterOn = false;
            faucet.sprite = emptySprite;
            faucet.color = normTint;
            steamCanvas.alpha = 0;
            steamOverlayCanvas.alpha = 0f;
            // The duration is rolled within two seconds of timeToSteam, so a value of 8 gives
            // anywhere from 6 to 10 seconds.
            timeRemaining = Random.Range(timeToSteam - 2f, timeToSteam + 2f);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            ResetIO();
            startTime = Time.time;
            // Each enable starts the timer and names this panel as the override task; the water
            // stays off until TurnWaterOn is called.
            overrideTask = "TestHotWater_IO";
        }

        private void FixedUpdate()
        {
            if (!completed)
            {
                var elapsedTime = Time.time - startTime;

                // The fade is linear: with a 6-second duration, 3 seconds in gives a steam alpha
                // of 0.25 and an overlay alpha of 0.2.
                if (waterOn && elapsedTime <= timeRemaining)
                {
                    steamCanvas.alpha = Mathf.Lerp(0f, 0.5f, elapsedTime / timeRemaining);
                    steamOverlayCanvas.alpha = Mathf.Lerp(0f, 0.4f, elapsedTime / timeRemaining);
                }
                else if (waterOn && elapsedTime > timeRemaining)
                {
                    // Completion starts the steam children's animations and plays the sound.
                    // ResetIO then turns the tap off and clears completed, so another run needs
                    // the tap turned on again.
                    TaskManager.TaskComplete("TestHotWater_IO");
                    completed = true;
                    var sCanvasTransform = steam.GetComponent<Transform>();
                    var sOverlayTransform = steamOverlay.GetComponent<Transform>();
                    foreach (Transform child in sCanvasTransform)
                    {
                        child.GetComponent<Animator>().enabled = true;
                    }

                    foreach (Transform child in sOverlayTransform)
                    {
                        child.GetComponent<Animator>().enabled = true;
                    }

                    SceneManager.Instance.SystemSFXPlayerInScene.PlayOneShot(sfxClips[5]);

                    startTime = Time.time;
                    ResetIO();
                }
            }
        }

        public void TurnWaterOn()
        {
            if (!waterOn)
            {
                SceneManager.Instance.SystemSFXPlayerInScene.PlayOneShot(sfxClips[3]);
                waterOn = true;
                waterAnimator.enabled = false;
                water.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -90f);
                faucet.sprite = filledSprite;
                faucet.color = Color.white;
                // Turning the tap on restarts the timer, so switching it off and on again loses
                // any earlier progress.
                startTime = Time.time;
            }
            else
            {
                SceneManager.Instance.SystemSFXPlayerInScene.PlayOneShot(sfxClips[4]);
                waterOn = false;
                waterAnimator.enabled = true;
                water.GetComponent<RectTransform>().rotation = Quaternion.identity;
                faucet.sprite = emptySprite;
                faucet.color = normTint;
                // Turning the tap off hides both steam layers at once.
                steamCanvas.alpha = 0;
                steamOverlayCanvas.alpha = 0;
            }

            controlled = true;
        }

        public void OverrideTime(float time, string task)
        {
            // Stores the seconds since startTime was last set, together with the given task name.
            overrideTime = Time.time - startTime;
            overrideTask = task;
        }

        /// <summary>
        /// Declared with new, so it hides the base OnDisable instead of overriding it; it clears
        /// the override record before calling the base.
        /// </summary>
        public new void OnDisable()
        {
            overrideTime = -1f;
            overrideTask = "";
            base.OnDisable();
        }
    }
}
