/*
 * Runs a minigame of battery sliders that refill on their own and drain while the player holds
 * them. OnEnable picks one to three win thresholds, lights matching target markers and tops up low
 * sliders. Update then calls ChangeColorAndPositionAndCheckWin every frame, which moves each
 * slider, paints its fill green or red against targetValueRange, and closes the panel once a
 * checked slider drains far enough. ChangeHolding flips the per-slider holding flags that this
 * loop reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using AOT;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels
{
    public class PowerEngines_IO : TaskPanel
    {
        [SerializeField] private Slider[] sliders;
        [SerializeField] private GameObject[] sliderFillAreas;
        [SerializeField] private GameObject[] handles;
        [SerializeField] private float chargeSpeed;
        [SerializeField] private GameObject[] targets; // Array for multiple targets
        /// <summary>
        /// Indexed per slider for the fill colour, so it needs at least as many entries as there
        /// are sliders; an empty inspector array is filled from the player count.
        /// </summary>
        [SerializeField] private float[] targetValueRange; // Array for multiple target ranges
        [SerializeField] private GamepadTaskHelper gamepadTaskHelper;

        private Image[] sliderFills;
        /// <summary>
        /// One flag per slider; true makes the frame loop drain that slider instead of charging it.
        /// </summary>
        private bool[] isHolding;
        private float chargeTimer;
        private float[] targetValueSolution;

        private void Start()
        {
            SetDefaultTargetValueRange();

            // this has to be set here (timer)
            GetComponentInParent<TaskBarClock>().SetTimer((int)_gameManager.TaskManager.CurrentTask.taskTimer);
        }

        private void SetDefaultTargetValueRange()
        {
            if (targetValueRange.Length == 0)
            {
                targetValueRange = new[] { 0.21f, 0.21f, 0.21f }; // battery power consumption
                // Only reached while the array is empty, so once filled the range ignores later
                // changes in player count. Counts other than 1, 2 or 3 keep the 0.21 values set
                // just above.
                switch (Managers.PlayerManager.Instance.GetAllPlayers().Count)
                {
                    case 1:
                        targetValueRange = new[] { 0.31f, 0.31f, 0.31f }; // battery power consumption
                        break;
                    case 2:
                        targetValueRange = new[] { 0.21f, 0.21f, 0.21f }; // battery power consumption
                        break;
                    case 3:
                        targetValueRange = new[] { 0.17f, 0.17f, 0.17f }; // battery power consumption
                        break;
                }
            }
        }

        protected override void OnEnable()
        {
            if (_gameManager.IsGamepadConnected)
            {
                gamepadTaskHelper.enabled = true;
            }

            // Integer Random.Range excludes the upper bound, so this yields 1, 2 or 3.
            int numberOfTargets = Random.Range(1, 4);

            SetDefaultTargetValueRange();

            targetValueSolution = new float[numberOfTargets];

            // Validate setup
            if (sliders.Length == 0 || targets.Length == 0)
            {
                Debug.LogError("No sliders or targets assigned.");
                return;
            }

            // Disable all targets by default
            foreach (var target in targets)
            {
                target.SetActive(false);
            }

            // Randomly select targets to activate
            List<GameObject> selectedTargets = new List<GameObject>();
            // Targets are taken in order so the lit targets match the sliders in the win check,
            // wrapping if there are fewer targets than picked.
            for (int i = 0; i < numberOfTargets && targets.Length > 0; i++)
            {
                // Example: three picked with two targets gives indices 0, 1, 0, so target 0 is
                // added and activated twice.
                int randomIndex = i % targets.Length;
                selectedTargets.Add(targets[randomIndex]);
            }

            for (int i = 0; i < numberOfTargets; i++)
            {
                if (i < selectedTargets.Count)
                {
                    selectedTargets[i].SetActive(true);
                }

                if (i < targetValueRange.Length)
                {
                    // Example: a range of 0.21 gives a threshold of 0.26, which the slider must
                    // drain to or below.
                    targetValueSolution[i] = targetValueRange[i] + 0.05f;
                }
                else
                {
                    targetValueSolution[i] = 0.31f;
                }
            }

            // Validate initial slider values
            foreach (var slider in sliders)
            {
                // Example: with a last range value of 0.17, a slider at 0.1 restarts full at 1,
                // while one at 0.5 keeps its value.
                if (slider.value < targetValueRange[targetValueRange.Length - 1])
                {
                    slider.value = 1f;
                }
            }

            foreach (var handle in handles)
            {
                handle.SetActive(true);
            }

            foreach (var sliderFillArea in sliderFillAreas)
            {
                sliderFillArea.SetActive(true);
            }

            // Initialize slider fills
            sliderFills = new Image[sliderFillAreas.Length];
            for (int i = 0; i < sliderFillAreas.Length; i++)
            {
                sliderFills[i] = sliderFillAreas[i].GetComponentInChildren<Image>();
            }

            gamepadTaskHelper.gameObject.SetActive(true);

            // Initialize holding state and timer
            isHolding = new bool[sliders.Length];
            // Restarting the timer restarts the 0.2-second wait before sliders begin charging.
            chargeTimer = 0f;

            ChangeColorAndPositionAndCheckWin();

            IronSourceManager.Instance.MinigameAdSpawner.Init();
        }

        private void Update()
        {
            // Increment the charge timer
            chargeTimer += Time.deltaTime;

            ChangeColorAndPositionAndCheckWin();
        }

        private void ChangeColorAndPositionAndCheckWin()
        {
            // Update slider values
            for (int i = 0; i < sliders.Length; i++)
            {
                if (isHolding[i])
                {
                    // Steps are per call, not per second, so speed follows the frame rate. Holding
                    // drains 82/3000, about 0.0273, with a floor of 0.003: going from 1 down to
                    // 0.26 takes (1 - 0.26) / 0.0273, about 27.1, so 28 frames.
                    sliders[i].value = Mathf.Clamp(sliders[i].value - (82f / 3000), 0.003f, 1f);
                }
                // Add this check to prevent charging before the delay
                else if (chargeTimer > 0.2f)
                {
                    sliders[i].value = Mathf.Clamp(sliders[i].value + chargeSpeed / 5, 0.003f, 1f);
                }

                // Change slider fill color to green if 20% or more power is consumed
                if (sliders[i].value >= targetValueRange[i])
                {
                    sliderFills[i].color = new Color32(27, 153, 0, 255); // Green
                }
                else
                {
                    sliderFills[i].color = new Color32(180, 44, 0, 255); // Red
                }
            }

            if (targets.Length > 0)
            {
                for (int i = 0; i < targetValueSolution.Length; i++)
                {
                    if (sliders.Length < i + 1)
                    {
                        break;
                    }

                    if (State != PanelState.Closed)
                    {
                        // Check if the slider has been drained to its target.
                        bool areAllTrue = sliders[i].value <= targetValueSolution[i];

                        // Any one checked slider at or below its threshold completes the task; the
                        // other sliders need not be drained.
                        if (areAllTrue)
                        {
                            CompleteAndClose(1.5f);
                        }
                    }
                }
            }
        }

        // Pointer down handler to track press start
        public void ChangeHolding(GameObject x)
        {
            // The slider index is the sibling index of the nearest DisableLastChild above the
            // pressed object, so slider order must match that hierarchy.
            int i = x.GetComponentInParent<DisableLastChild>().transform.GetSiblingIndex();

            // Add check if there's enough charge to discharge
            if (sliders[i].value >= 0.01f)
            {
                // One press starts draining and the next stops it. Under 0.01 the flip is refused
                // both ways, so a held slider drained that low stays held.
                isHolding[i] = !isHolding[i];
            }
        }

        /// <summary>
        /// Hides the ad spawner with player movement only when no gamepad is connected, then resets
        /// it.
        /// </summary>
        public void CompleteSequence()
        {
            if (_gameManager.IsGamepadConnected)
            {
                IronSourceManager.Instance.MinigameAdSpawner.Hide();
            }
            else
            {
                IronSourceManager.Instance.MinigameAdSpawner.HideWithPlayerMove();
            }

            IronSourceManager.Instance.MinigameAdSpawner.Reset();
        }
    }
}
