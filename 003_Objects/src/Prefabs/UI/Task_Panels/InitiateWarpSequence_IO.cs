/*
 * Runs a six-button sequence puzzle. On enable it labels the buttons, draws a hidden press order
 * and a reveal delay for each button, and FixedUpdate activates each button once its delay runs
 * out. ButtonPressed toggles a button, and on a new press CheckForCorrectButton tests the step
 * expected by solutionOrder, counting progress in buttonCount. A wrong step plays an error sound
 * and shakes the panel through StartShaking and FixedUpdate. It then either redraws the order, if
 * no progress has been made yet, or clears the pressed buttons. Six correct steps raise
 * startEndSequence, which FixedUpdate turns into the completion text and WinSequence, a delayed
 * scene load chosen by the session's level.
 */
using System.Collections;
using Managers;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels
{
    public class InitiateWarpSequence_IO : TaskPanel
    {
        #region Variables

        [Header("Initiate Warp Variables")] [SerializeField]
        private GameObject submitButton;

        [SerializeField] private GameObject[] buttons;

        [SerializeField] private TextMeshProUGUI text;

        /// <summary>
        /// Toggle state per button, indexed like buttons; CheckForCorrectButton reads it to see
        /// whether the expected button is down.
        /// </summary>
        private bool[] buttonPressed = new bool[6];
        /// <summary>
        /// Filled from the buttons' first children on enable, before ResetIO runs.
        /// </summary>
        private Image[] buttonPressedImages = new Image[6];
        /// <summary>
        /// Seconds left before each button is activated, counted down by FixedUpdate; drawn as
        /// whole numbers from 0 to 8.
        /// </summary>
        private float[] startTimes = new float[6];

        [SerializeField] private AudioClip[] sfx;

        [SerializeField] private TextMeshProUGUI[] buttonText;
        [SerializeField] private string[] targetTexts;

        /// <summary>
        /// A permutation of 0 to 5: entry k is the index of the button that must be pressed at step
        /// k.
        /// </summary>
        private int[] solutionOrder = new int[6];
        /// <summary>
        /// Per button, the index into targetTexts used for its label.
        /// </summary>
        private int[] textOrder = new int[6];

        /// <summary>
        /// Local position taken by ResetIO; FixedUpdate puts the panel back here every step before
        /// adding any shake offset, so offsets never accumulate.
        /// </summary>
        private Vector2 frameHomePosVector;

        private bool shake;
        private float progress;
        /// <summary>
        /// Shake ramp length, set to 3 by ResetIO; StartShaking only lasts one second, so the ramp
        /// gets to about a third of full strength.
        /// </summary>
        private float duration;

        /// <summary>
        /// Number of correct steps so far, which is also the index of the next expected step in
        /// solutionOrder.
        /// </summary>
        private int buttonCount;

        /// <summary>
        /// One-shot flag: FixedUpdate consumes it on the next step and clears it, so WinSequence is
        /// started once.
        /// </summary>
        private bool startEndSequence;
        /// <summary>
        /// While true, CheckForCorrectButton ignores presses; ResetIO sets it false.
        /// </summary>
        private bool completeEndSequence;

        [SerializeField] private GamepadTaskHelper gamepadTaskHelper;

        #endregion

        #region Unity Functions

        protected override void OnEnable()
        {
            base.OnEnable();

            gamepadTaskHelper.OnGamepadConnected();

            // Each button's first child holds the Image used as its pressed indicator.
            for (var i = 0; i < buttonPressedImages.Length; i++) buttonPressedImages[i] = buttons[i].transform.GetChild(0).GetComponent<Image>();
            // ResetIO has just set buttonCount to 0, so ResetSolutionOrder takes its branch that
            // redraws texts, delays and order.
            ResetIO();
            ResetSolutionOrder();
        }

        #endregion

        #region Button Press Functions

        public void ResetIO()
        {
            frameHomePosVector = transform.localPosition;

            shake = false;
            progress = 0;
            duration = 3f;

            buttonCount = 0;

            startEndSequence = false;
            completeEndSequence = false;

            for (var i = 0; i < buttonPressed.Length; i++) buttonPressed[i] = false;
            for (var i = 0; i < buttonPressedImages.Length; i++) buttonPressedImages[i].enabled = false;

            // textOrder values reach 8, so targetTexts needs at least nine entries.
            for (var i = 0; i < buttonText.Length; i++) buttonText[i].text = targetTexts[textOrder[i]];
        }

        /// <summary>
        /// With no progress, redraws label indices, reveal delays and the solution order; with
        /// progress, it keeps the order and buttonCount and only releases all six buttons.
        /// </summary>
        private void ResetSolutionOrder()
        {
            if (buttonCount == 0)
            {
                for (var i = 0; i < 6; i++)
                {
                    textOrder[i] = -1;
                    solutionOrder[i] = -1;
                }

                //Get Random Sequence
                var random1 = 0;
                var random2 = 0;

                // random1 is drawn until it first comes up 1 and is then never redrawn; after
                // that, random2 is drawn on every step. For example, random1 draws 0 (label 0 to
                // 2), then 1 (label 3 or 4); if random2 then draws 1, the label is 8.
                for (var i = 0; i < 6; i++)
                {
                    if (random1 == 1)
                        random2 = Random.Range(0, 2);
                    else
                        random1 = Random.Range(0, 2);

                    //Assign Values to Button Text
                    if (random1 == 0 && random2 == 0)
                    {
                        textOrder[i] = Random.Range(0, 3);
                        // The integer overload of Random.Range excludes its maximum, so delays are
                        // 0 to 8 seconds.
                        startTimes[i] = Random.Range(0, 9);
                    }
                    else if (random1 == 1 && random2 == 0)
                    {
                        textOrder[i] = Random.Range(3, 5);
                        startTimes[i] = Random.Range(0, 9);
                    }
                    else if (random1 == 0 && random2 == 1)
                    {
                        textOrder[i] = Random.Range(5, 8);
                        startTimes[i] = Random.Range(0, 9);
                    }
                    else
                    {
                        // Range(8, 9) can only return 8.
                        textOrder[i] = Random.Range(8, 9);
                        startTimes[i] = Random.Range(0, 9);
                    }
                }

                // Rejection sampling: redraw until an unused index comes up, so the six entries
                // form a permutation of 0 to 5.
                var taken = new bool[6];

                for (var i = 0; i <= 5; i++)
                {
                    var valueTaken = true;

                    while (valueTaken)
                    {
                        var randomValue = Random.Range(0, 6);

                        if (!taken[randomValue])
                        {
                            solutionOrder[i] = randomValue;
                            taken[randomValue] = true;
                            valueTaken = false;
                        }
                    }
                }
            }
            else
            {
                // Keeps solutionOrder and buttonCount; only the pressed flags and their indicator
                // images are cleared.
                for (var i = 0; i <= 5; i++)
                {
                    buttonPressed[i] = false;
                    buttonPressedImages[i].enabled = false;
                }
            }
        }

        private void Start()
        {
            AudioManager.instance.PlaySFX(sfx[1], 4f, .4f, false);
        }

        /// <summary>
        /// Resets the panel to its home position each step, runs the one-shot win start, and then
        /// either applies the shake offset or counts down the button reveal delays.
        /// </summary>
        private void FixedUpdate()
        {
            transform.localPosition = new Vector3(frameHomePosVector.x, frameHomePosVector.y, 0);

            if (startEndSequence)
            {
                text.text = "Warp Complete.\nSuccessful Warp";
                StartCoroutine(WinSequence());
                startEndSequence = false;
            }

            if (shake)
            {
                // Random per-step offset of up to 0.05 on each axis, scaled by the ramp below.
                var goalX = Random.Range(0, .05f);
                var goalY = Random.Range(0, .05f);
                var posVector = new Vector3(goalX, goalY, 0);

                // Example: 0.5 s into a shake, percent = 0.5 / 3 ≈ 0.167, so each axis moves by at
                // most about 0.008.
                progress = Mathf.Clamp(progress + Time.deltaTime, 0, duration);

                float percent = progress / duration;

                transform.position += posVector * percent;
            }
            else
            {
                // Reveal countdowns pause while the panel shakes; once a counter goes below zero,
                // its button is activated, and it is never deactivated here.
                for (var i = 0; i <= 5; i++)
                    if (startTimes[i] >= 0)
                        startTimes[i] -= Time.deltaTime;
                    else
                        buttons[i].SetActive(true);
            }
        }

        /// <summary>
        /// Finds the index of the button by reference. An unpressed button is pressed and checked
        /// against the sequence; an already pressed one is released.
        /// </summary>
        public void ButtonPressed(GameObject button)
        {
            for (var i = 0; i < buttons.Length; i++)
                if (button == buttons[i])
                {
                    var currentlyPressed = buttonPressed[i];

                    if (!currentlyPressed)
                    {
                        buttonPressed[i] = true;
                        buttonPressedImages[i].enabled = true;
                        // Runs before the sound; on a wrong step, ResetSolutionOrder may turn off
                        // the indicator that was just enabled.
                        CheckForCorrectButton(buttonCount);

                        // Button 0 plays sfx[2], and button i plays sfx[i + 2].
                        switch (i)
                        {
                            default:
                                AudioManager.instance.PlaySFX(sfx[2], 4f, .4f, false);
                                return;
                            case 1:
                                AudioManager.instance.PlaySFX(sfx[3], 4f, .4f, false);
                                return;
                            case 2:
                                AudioManager.instance.PlaySFX(sfx[4], 4f, .4f, false);
                                return;
                            case 3:
                                AudioManager.instance.PlaySFX(sfx[5], 4f, .4f, false);
                                return;
                            case 4:
                                AudioManager.instance.PlaySFX(sfx[6], 4f, .4f, false);
                                return;
                            case 5:
                                AudioManager.instance.PlaySFX(sfx[7], 4f, .4f, false);
                                return;
                        }
                    }

                    // Releasing a button does not lower buttonCount; every button plays sfx[8]
                    // here.
                    buttonPressed[i] = false;
                    buttonPressedImages[i].enabled = false;

                    switch (i)
                    {
                        default:
                            AudioManager.instance.PlaySFX(sfx[8], 4f, .4f, false);
                            return;
                        case 1:
                            AudioManager.instance.PlaySFX(sfx[8], 4f, .4f, false);
                            return;
                        case 2:
                            AudioManager.instance.PlaySFX(sfx[8], 4f, .4f, false);
                            return;
                        case 3:
                            AudioManager.instance.PlaySFX(sfx[8], 4f, .4f, false);
                            return;
                        case 4:
                            AudioManager.instance.PlaySFX(sfx[8], 4f, .4f, false);
                            return;
                        case 5:
                            AudioManager.instance.PlaySFX(sfx[8], 4f, .4f, false);
                            return;
                    }
                }
        }

        /// <summary>
        /// x is the current step; the press is correct when the button that solutionOrder expects
        /// at that step is now down.
        /// </summary>
        private void CheckForCorrectButton(int x)
        {
            if (!completeEndSequence)
            {
                if (buttonPressed[solutionOrder[x]])
                {
                    buttonCount++;

                    // The sixth correct step hands the win off to FixedUpdate through
                    // startEndSequence.
                    if (buttonCount >= 6) startEndSequence = true;
                }
                else
                {
                    AudioManager.instance.PlaySFX(sfx[0], 4f, .4f, false);
                    StartCoroutine(StartShaking(1f));
                    ResetSolutionOrder();
                }
            }
        }

        #endregion

        #region End Function

        /// <summary>
        /// Plays sfx[9]; only when a TaskController is found above the parent does it start
        /// WinSequence and complete the task.
        /// </summary>
        public void SubmitReport()
        {
            AudioManager.instance.PlaySFX(sfx[9], 4f, .4f, false);
            var task = transform.parent.GetComponentInParent<TaskController>();
            if (task != null)
            {
                StartCoroutine(WinSequence());
                task.CompleteTask();
            }
        }

        /// <summary>
        /// Waits five seconds, then loads the next scene through the network loader according to
        /// SessionData's current level.
        /// </summary>
        private IEnumerator WinSequence()
        {
            yield return new WaitForSeconds(5.0f);

            // Levels not listed here load nothing.
            switch (SessionData.Instance.currentLevel)
            {
                case 0:
                    // Load the next level
                    NetworkSceneLoader.NetworkLoadScene(Constant.Scenes.ARTICLE_MOON_LAYOUT);
                    break;
                case 4:
                    NetworkSceneLoader.NetworkLoadScene(Constant.Scenes.MINING_ROOM);
                    break;
                case 5:
                    NetworkSceneLoader.NetworkLoadScene(Constant.Scenes.SHIP_LAYOUT);
                    break;
                case 8:
                    NetworkSceneLoader.NetworkLoadScene(Constant.Scenes.MINING_ROOM);
                    break;
                case 9:
                    NetworkSceneLoader.NetworkLoadScene(Constant.Scenes.MINING_ROOM);
                    break;
                case 10:
                    NetworkSceneLoader.NetworkLoadScene(Constant.Scenes.MINING_ROOM);
                    break;
                case 11:
                    NetworkSceneLoader.NetworkLoadScene(Constant.Scenes.SHIP_FINALE);
                    break;
            }
        }

        /// <summary>
        /// Starts the shake effect of the panel while simultaneously playing a sound effect. Used to indicate the player's incorrect button input.
        /// </summary>
        /// <param name="time">Time before ending the shake.</param>
        /// <returns></returns>
        private IEnumerator StartShaking(float time)
        {
            // Resetting progress restarts the ramp from zero. A second call within the second lets
            // the earlier call's end switch shake off early.
            progress = 0;
            shake = true;

            yield return new WaitForSeconds(time);

            shake = false;
        }

        #endregion

        #region Gamepad Functions

        /// <summary>
        /// Sets the input mode for this task panel.
        /// <para>Mode 0 changes the description to instruct the player to use A to interact.</para>
        /// <para>Mode 1 changes the description to instruct the player to use KMB to interact.</para>
        /// <para>Mode 2 changes the description to instruct the player to use A to interact. Technically the same as mode 0, but a tutorial has to be displayed instead of a normal description.</para>
        /// </summary>
        /// <param name="mode">Mode to apply to this task panel. Mode 0 is gamepad mode, mode 1 is KMB mode, and mode 2 is the gamepad tutorial mode.</param>
        private void SetGamepadMode(int mode)
        {
            // Gamepad mode
            if (mode == 0)
            {
                gamepadTaskHelper.SetGamepadMode(true);
            }
            else if (mode == 2)
            {
                gamepadTaskHelper.SetGamepadTutorialMode(true);
            }
            // KMB mode
            else
            {
                // Any mode other than 0 or 2 selects keyboard and mouse.
                gamepadTaskHelper.SetKeyboardMouseMode(true);
            }
        }

        #endregion
    }
}
