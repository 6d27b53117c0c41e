/*
 * Runs a thermostat puzzle in which the player nudges a displayed temperature up or down, by
 * tapping or holding arrow buttons, until it matches a randomly chosen target, and then confirms.
 * Each enable fixes the allowed range, rolls the target and the player's starting value, and syncs
 * the slider to them. StartPressing takes one step at once and raises a direction flag. While that
 * flag is set, FixedUpdate drives OnPressHigher or OnPressLower, which repeat the step after a
 * short countdown until StopPressing clears the flag. Comfirm reports a match to TaskManager;
 * outside the tutorial, a miss plays an error sound and starts a new round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    public class TempMeter : TaskPanel
    {
        [SerializeField] private TextMeshProUGUI targetTemp;
        [SerializeField] private TextMeshProUGUI userTempDisplay;
        [SerializeField] private Slider slider;
        [SerializeField] private bool hardmode;
        [SerializeField] private Button confirmButton;
        [SerializeField] private Image[] tempButtons;
        [SerializeField] private AudioClip audioClipWrong;
        [SerializeField] private AudioClip audioClipClick;
        [SerializeField] private Sprite[] buttonSprites;

        /// <summary>
        /// startTemp is the target and userStartTemp is the player's current value; min and max
        /// bound both values and also set the slider's limits.
        /// </summary>
        private int startTemp;
        private int userStartTemp;
        private int min;
        private int max;

        /// <summary>
        /// startPress and nextPress form the hold-to-repeat countdown; both are set to 0.5 whenever
        /// a step has just been taken.
        /// </summary>
        private float startPress;
        private float nextPress;
        private bool upPressed;
        private bool downPressed;

        protected override void OnEnable()
        {
            base.OnEnable();
            if (hardmode)
            {
                // Hard mode spans -10 to 10 and starts the player at 0, so the target can be below
                // zero.
                min = -10;
                max = 10;
            }
            else
            {
                min = 30;

                // The normal range is 30 to 39, widened down to 29 when there is no player room
                // data or the room type is Matching.
                if (SceneManager.Instance.PlayerRoomData == null ||
                    SceneManager.Instance.PlayerRoomData.RoomType == RoomData.Type.Matching)
                {
                    --min;
                }

                max = 39;
            }

            SetTargetTemp();
            SetUserStartTemp();
            SetStartText();
        }

        void FixedUpdate()
        {
            if (upPressed)
            {
                OnPressHigher();
            }
            else if (downPressed)
            {
                OnPressLower();
            }
        }

        /// <summary>
        /// Called when an arrow is pressed: inside the range it steps once, arms the repeat
        /// countdown and marks which direction is held; at a limit only the slider is resynced.
        /// </summary>
        public void StartPressing(bool up)
        {
            if (up && userStartTemp < max)
            {
                userStartTemp++;
                userTempDisplay.text = userStartTemp + " \u00b0C";
                nextPress = startPress = 0.5f;
                upPressed = true;
            }
            else if (!up && userStartTemp > min)
            {
                userStartTemp--;
                userTempDisplay.text = userStartTemp + " \u00b0C";
                nextPress = startPress = 0.5f;
                downPressed = true;
            }

            slider.value = userStartTemp;
        }

        public void StopPressing()
        {
            upPressed = false;
            downPressed = false;
        }

        private void SetTargetTemp()
        {
            // Random.Range on ints excludes max, so the target runs from min to max-1: 30 to 38
            // normally, 29 to 38 in the widened case and -10 to 9 in hard mode.
            startTemp = UnityEngine.Random.Range(min, max);
            targetTemp.text = startTemp + " \u00b0C";
        }

        private void SetUserStartTemp()
        {
            // In normal mode the integer Range(18, 24) yields 18 to 23.
            userStartTemp = hardmode ? 0 : UnityEngine.Random.Range(18, 24);
            userTempDisplay.text = userStartTemp + " \u00b0C";
            slider.minValue = min;
            slider.maxValue = max;
            slider.value = userStartTemp;
        }

        private void SetStartText()
        {
            // Rolls the player's value again before colouring the readout, which turns green when
            // it equals the target and red otherwise.
            SetUserStartTemp();
            userTempDisplay.text = slider.value + " \u00b0C";
            userTempDisplay.color =
                startTemp == userStartTemp ? new Color(0.035f, 0.923f, 0.06f) : new Color(0.854f, 0.031f, 0.054f);
        }

        private void OnPressHigher()
        {
            if (startPress < 0)
            {
                startPress = nextPress = 0;
                upPressed = false;
            }

            // The first call after a step moves the 0.5 into nextPress and waits, and later calls
            // count it down by DeltaTime*30 per fixed step. With a DeltaTime of 0.01 the countdown
            // goes 0.5, 0.2, -0.1, so while the button is held the value steps every fourth fixed
            // step.
            if (startPress > 0)
            {
                nextPress = startPress;
                startPress = 0;
                return;
            }
            else if (nextPress > 0)
            {
                nextPress -=SceneManager.DeltaTime * 30;
                return;
            }

            // At the limit the hold continues, but nothing changes until the button is released.
            if (userStartTemp >= max) return;
            ++userStartTemp;
            userTempDisplay.text = userStartTemp + " \u00b0C";
            nextPress = startPress = 0.5f;
            slider.value = userStartTemp;
        }

        /// <summary>
        /// Mirrors OnPressHigher, stepping down and stopping at min.
        /// </summary>
        private void OnPressLower()
        {
            if (startPress < 0)
            {
                startPress = nextPress = 0;
                downPressed = false;
            }

            if (startPress > 0)
            {
                nextPress = startPress;
                startPress = 0;
                return;
            }
            else if (nextPress > 0)
            {
                nextPress -= SceneManager.DeltaTime * 30;
                return;
            }

            if (userStartTemp <= min) return;
            --userStartTemp;
            userTempDisplay.text = userStartTemp + " \u00b0C";
            nextPress = startPress = 0.5f;
            slider.value = userStartTemp;
        }

        /// <summary>
        /// Outside tutorial mode, a match completes the task with false as the second argument and
        /// plays a click. A miss plays the error sound, raises TaskExclaim and rolls a fresh target
        /// and starting value. In tutorial mode a miss does nothing.
        /// </summary>
        public void Comfirm()
        {
            if (userStartTemp == startTemp)
            {
                SetStartText();
                if (SceneManager.Instance.IsTutorialMode)
                {
                    // A tutorial success swaps both arrow images to the second sprite and locks
                    // the confirm button until WaitForSec restores them.
                    tempButtons[0].sprite = buttonSprites[1];
                    tempButtons[1].sprite = buttonSprites[1];
                    confirmButton.interactable = false;
                    TaskManager.TaskComplete("TempMeter");
                    StartCoroutine(WaitForSec());
                }
                else
                {
                    TaskManager.TaskComplete("TempMeter", false);
                    SceneManager.Instance.SystemSFXPlayerInScene.PlayOneShot(audioClipClick);
                }
            }
            else if (!SceneManager.Instance.IsTutorialMode)
            {
                SceneManager.Instance.SystemSFXPlayerInScene.PlayOneShot(audioClipWrong);
                TaskManager.TaskExclaim("TempMeter");
                SetTargetTemp();
                SetUserStartTemp();
                SetStartText();
            }
        }

        /// <summary>
        /// Half a second after a tutorial success, restores the arrow sprites and the confirm
        /// button, then hides the panel's parent object.
        /// </summary>
        private IEnumerator WaitForSec()
        {
            yield return new WaitForSeconds(0.5f);
            tempButtons[0].sprite = buttonSprites[0];
            tempButtons[1].sprite = buttonSprites[0];
            confirmButton.interactable = true;
            transform.parent.gameObject.SetActive(false);
            yield break;
        }
    }
}
