/*
 * A shake-to-dispense panel where each ShakeShakeShake call adds a random step to a float counter
 * shown on a slider. When the counter's integer part reaches 20, 40, 60 or 80, the slider colour
 * changes and the shared SFX pitch rises. At exactly 100 the button is disabled and Dispense
 * completes the task. Update runs an idle timer that every shake resets; after 2.5 s without one
 * it stops the shaking sound and shows the error text. The "ShakeMachine" sound is started and
 * stopped by name, only when it is not already or is still playing.
 */
using Handlers.GameHandlers.TaskHandlers;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using TMPro;

namespace Prefabs.UI.Task_Panels {
    public class VendingMachine : TaskPanel
    {
        [SerializeField] private TaskPanelHandler taskPanelHandler;
        [SerializeField] private Slider progressBar;
        [SerializeField] private TextMeshProUGUI errorImage;
        [SerializeField] private GameObject bread;
        [SerializeField] private Image sliderColor;
        [SerializeField] private Color[] sliderColors;

        /// <summary>
        /// Accumulated progress; progressValue holds its floor and is what the milestone checks
        /// compare.
        /// </summary>
        private float curTime;
        private int progressValue;
        [SerializeField] private Button shakeButton;

        /// <summary>
        /// Upper bound of the random step per shake below 85; e.g. 0.6 averages 0.3 per shake,
        /// about 283 shakes to reach 85.
        /// </summary>
        [Header("Difficult - Normal - Easy")]
        [Range(0, 1)]
        [SerializeField]
        private float difficulty;
        private float resetTimer;

        [Header("Audio Settings")]
        [SerializeField] private AudioClip[] shakeSFX;

        protected override void OnEnable() {
            base.OnEnable();

            errorImage.gameObject.SetActive(false);
            bread.SetActive(false);
        }

        private void Update() {
            resetTimer += Time.deltaTime;
            // Fires once per 2.5 s of no shaking, then restarts counting.
            if (resetTimer >= 2.5f) {
                resetTimer = 0;
                UnshakeMachine();
                errorImage.gameObject.SetActive(true);
            }
        }

        public void ShakeShakeShake() {
            resetTimer = 0;
            if (errorImage.gameObject.activeSelf) {
                errorImage.gameObject.SetActive(false);
            }
            if (!AudioManager.instance.GetSFXSourceIfPlaying("ShakeMachine")) {
                AudioManager.instance.Play("ShakeMachine");
            }

            // Below 85 the step is random in [0, difficulty]; from 85 it is a fixed difficulty /
            // 4, e.g. 0.8 gives 0.2 per shake, 75 shakes from 85 to 100.
            if (progressValue < 85) {
                curTime += Random.Range(0f, difficulty);
                progressValue = (int)Mathf.Floor(curTime);
                progressBar.value = curTime;
                
            } else if (progressValue >= 85) {
                resetTimer = 0f;
                curTime += difficulty / 4;
                progressValue = (int)Mathf.Floor(curTime);
                progressBar.value = curTime;
            }

            // With difficulty at most 1 the floor rises by at most 1 per shake, so no milestone
            // integer is skipped; each shake that stays on the same integer repeats that branch.
            if (progressValue == 20) {
                // sliderColors needs at least six entries and shakeSFX at least two.
                sliderColor.color = sliderColors[1];
                AudioManager.instance.Play(shakeSFX[0].name);
                // Sets the pitch on the shared sfxSource after starting the sound.
                AudioManager.instance.sfxSource.pitch = 2;
            } else if (progressValue == 40) {
                sliderColor.color = sliderColors[2];
                AudioManager.instance.Play(shakeSFX[0].name);
                AudioManager.instance.sfxSource.pitch = 2.5f;
            } else if (progressValue == 60) {
                sliderColor.color = sliderColors[3];
                AudioManager.instance.Play(shakeSFX[0].name);
                AudioManager.instance.sfxSource.pitch = 3;
            } else if (progressValue == 80) {
                sliderColor.color = sliderColors[4];
                AudioManager.instance.Play(shakeSFX[0].name);
                AudioManager.instance.sfxSource.pitch = 3.5f;
            } else if (progressValue == 100) {
                sliderColor.color = sliderColors[5];
                AudioManager.instance.Play(shakeSFX[0].name);
                AudioManager.instance.sfxSource.pitch = 4f;
                // Disabling the Button component blocks further shakes.
                shakeButton.enabled = false;
                Dispense();
            }
        }

        private void Dispense() {
            bread.SetActive(true);
            
            AudioManager.instance.Play(shakeSFX[1].name);
            AudioManager.instance.Play("Task_Complete");
            
            // The fade coroutine runs on this component; its handle is stored in AudioManager's
            // list.
            AudioManager.instance.fadeOutCoroutines.Add(StartCoroutine(AudioManager.instance.FadeOutSFX("ShakeMachine", 0.3f)));

            CompleteAndClose();
        }

        /// <summary>
        /// Starts only the shaking sound; progress changes only through ShakeShakeShake.
        /// </summary>
        public void ShakeMachine() {
            if (!AudioManager.instance.GetSFXSourceIfPlaying("ShakeMachine")) {
                AudioManager.instance.Play("ShakeMachine");
            }
        }

        public void UnshakeMachine() {
            if (AudioManager.instance.GetSFXSourceIfPlaying("ShakeMachine")) {
                AudioManager.instance.Stop("ShakeMachine");
            }
        }
    }
}
