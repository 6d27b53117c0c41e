/*
 * Runs a checklist panel where each button toggles a tick mark. A fixed-step tally turns the ticks
 * into a progress share and an "n/total" label. Submitting with every line ticked starts a
 * one-second end sequence that completes the task. OnEnable sizes the state arrays to the buttons
 * and takes each tick image from the button's first child, so ResetIO does nothing until the panel
 * has been enabled once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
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

            buttonCount = buttons.Length;
            buttonPressed = new bool[buttonCount];
            startTimes = new float[buttonCount];

            buttonPressedImages = new Image[buttonCount];
            for (int i = 0; i < buttonCount; i++)
            {
                buttonPressedImages[i] = buttons[i].transform.GetChild(0).GetComponent<Image>();
            }
        }

        /// <summary>The report starts blank: no line ticked, nothing sent.</summary>
        public void ResetIO()
        {
            progress = 0f;
            startEndSequence = false;
            completeEndSequence = false;
            if (buttonPressed == null)
                return;
            for (int i = 0; i < buttonCount; i++)
            {
                buttonPressed[i] = false;
                buttonPressedImages[i].enabled = false;
            }
        }

        /// <summary>The report's progress is the share of its lines ticked, shown on the panel.</summary>
        private void FixedUpdate()
        {
            // Once submitting has begun the tally freezes. With no buttons, progress stays 0, so
            // SubmitReport never passes. With 3 of 4 ticked, progress is 0.75 and the label reads
            // "3/4".
            if (buttonPressed == null || buttonCount == 0 || startEndSequence)
                return;
            int ticked = 0;
            foreach (bool pressed in buttonPressed)
                if (pressed) ticked++;
            progress = (float)ticked / buttonCount;
            if (text != null)
                text.text = ticked + "/" + buttonCount;
        }

        /// <summary>A line's button ticks it, or unticks it when pressed again.</summary>
        public void ButtonPressed(GameObject button)
        {
            // IndexOf gives -1 for an object not in buttons; that case is ignored, like any press
            // after submitting.
            int i = System.Array.IndexOf(buttons, button);
            if (i < 0 || startEndSequence)
                return;
            buttonPressed[i] = !buttonPressed[i];
            buttonPressedImages[i].enabled = buttonPressed[i];
            if (sfx != null && sfx.Length > 0)
                audioSource.PlayOneShot(sfx[0]);
        }

        /// <summary>
        /// Progress comes from the last FixedUpdate, so a tick made since then only counts after
        /// the next fixed step.
        /// </summary>
        public void SubmitReport()
        {
            // The report is sent only with every line ticked.
            if (progress < 1f) return;

            // Set before the coroutine starts, so toggles and tally updates stop during the wait.
            startEndSequence = true;
            StartCoroutine(WinSequence());
        }

        IEnumerator WinSequence()
        {
            // WaitForSeconds runs on scaled time, so the delay stretches or halts with
            // Time.timeScale.
            yield return new WaitForSeconds(1f);
            NetworkTasks.CompleteTask(NetworkTasks.DailyReport, Close);
        }
    }
}
