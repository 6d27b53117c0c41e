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

        public void ResetIO()
        {
        }

        private void FixedUpdate()
        {
        }

        public void ButtonPressed(GameObject button)
        {
        }

        public void SubmitReport()
        {
            // progress is never assigned in the shown code, so it stays 0 and this return is
            // always taken.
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
