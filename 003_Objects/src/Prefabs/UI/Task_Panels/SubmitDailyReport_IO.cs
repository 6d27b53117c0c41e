using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// Report panel: the submit action completes the task after a one-second delay.
    /// </summary>
    public class SubmitDailyReport_IO : Common.TaskPanel
    {
        [SerializeField] private GameObject submitButton;
        [SerializeField] private GameObject[] buttons;
        [SerializeField] private TextMeshProUGUI text;

        private bool[] buttonPressed;
        private Image[] buttonPressedImages;

        private float[] startTimes;
        private float progress;
        private float duration;
        private int buttonCount;

        [SerializeField] private AudioClip[] sfx;

        private bool startEndSequence;
        private bool completeEndSequence;

        protected override void OnEnable()
        {
            base.OnEnable();

            // Each button's first child is expected to hold the Image used as its pressed
            // indicator.
            buttonCount = buttons.Length;
            buttonPressed = new bool[buttonCount];
            startTimes = new float[buttonCount];

            buttonPressedImages = new Image[buttonCount];
            for (int i = 0; i < buttonCount; i++)
            {
                buttonPressedImages[i] = buttons[i].transform.GetChild(0).GetComponent<Image>();
            }
        }

        /// <summary>A new report: no box ticked, nothing submitted.</summary>
        public void ResetIO()
        {
            progress = 0;
            duration = 1f;

            startEndSequence = false;
            completeEndSequence = false;

            for (int i = 0; i < buttonCount; i++)
            {
                buttonPressed[i] = false;
                buttonPressedImages[i].enabled = false;
                startTimes[i] = 0;
            }
        }

        /// <summary>
        /// With every box ticked the report is read for the duration after the last tick (progress falls below zero,
        /// and it can be submitted); a box unticked starts it over.
        /// </summary>
        private void FixedUpdate()
        {
            if (startEndSequence && !completeEndSequence)
            {
                text.text = "Report Submitted.";
                completeEndSequence = true;
            }

            float lastTick = 0;
            for (int i = 0; i < buttonCount; i++)
            {
                if (!buttonPressed[i])
                {
                    progress = duration;
                    return;
                }
                lastTick = Mathf.Max(lastTick, startTimes[i]);
            }

            progress = duration - (Time.time - lastTick);
        }

        /// <summary>A box of the report ticked, or unticked when ticked already; none once the report is submitted.</summary>
        public void ButtonPressed(GameObject button)
        {
            if (startEndSequence) return;

            for (int i = 0; i < buttonCount; i++)
            {
                if (button != buttons[i]) continue;

                buttonPressed[i] = !buttonPressed[i];
                buttonPressedImages[i].enabled = buttonPressed[i];
                startTimes[i] = Time.time;
                if (sfx != null && sfx.Length > 0)
                    audioSource.PlayOneShot(sfx[buttonPressed[i] ? 0 : sfx.Length - 1]);
                return;
            }
        }

        public void SubmitReport()
        {
            // progress falls below zero once every box is ticked and read (FixedUpdate).
            if (progress >= 0) return;

            startEndSequence = true;
            StartCoroutine(WinSequence());
        }

        IEnumerator WinSequence()
        {
            yield return new WaitForSeconds(1f);
            NetworkTasks.CompleteTask(NetworkTasks.DailyReport, Close);
        }
    }
}
