/*
 * A two-stage reactor panel. In stage one the number slots show 9 on faded colours; pressing the
 * colour button whose RGB matches the first slot still showing 9 replaces that number with a
 * random digit, a wrong press takes 0.09 off the slider, and after three matches SolvedPuzzleOne
 * opens stage two. In stage two the pressed object's text is an index into puzzleTwoNum whose
 * value is subtracted from NumPuzzleTwo, and a press that leaves the total non-negative raises the
 * slider by 0.04. CheckResult runs after each accepted press and, on a full slider, either rolls
 * new slot digits or schedules completion, while Update completes the task when the slider reaches
 * 1 after stage one.
 */
using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System;
using Managers;

namespace Prefabs.UI.Task_Panels
{
    public class CalibrateReactor_IO : TaskPanel
    {
        [SerializeField] private GameObject[] numberSlots;
        [SerializeField] private Button[] colorButtons;
        /// <summary>
        /// Needs at least eight entries, since buttons and slots both draw indices 0–7 from it.
        /// </summary>
        [SerializeField] private Color[] colors;
        [SerializeField] private TextMeshProUGUI puzzleTwoStartNum;
        [SerializeField] private Slider slider;
        [FormerlySerializedAs("calibrater")] [SerializeField] private GameObject calibrator;
        [SerializeField] private Button bigButton;
        [SerializeField] private AudioClip wrongSFX;
        [SerializeField] private AudioClip clickSFX;
        [SerializeField] private AudioClip winSFX;
        [FormerlySerializedAs("winBarimage")] [SerializeField] private Image winBarImage;
        private Animator calibratorAnimator;

        private Slider gameSlider;
        private bool isCorrect;
        /// <summary>
        /// Matches still needed in stage one; it starts at 3 and SolvedPuzzleOne runs when it
        /// reaches 0.
        /// </summary>
        private int counter;
        private bool puzzleOneSolved;
        /// <summary>
        /// Selected by the digit a slot or button shows: a 1 stands for −5 and a 4 for +10.
        /// </summary>
        private readonly int[] puzzleTwoNum = { -10, -5, -3, 3, 10 };
        /// <summary>
        /// Stage-two running total; each press subtracts the value its digit selects.
        /// </summary>
        private int NumPuzzleTwo;
        /// <summary>
        /// Set by CheckResult once a positive total has been rolled on a full slider; the next full
        /// slider then wins.
        /// </summary>
        private bool puzzleTwoSolved;

        private static readonly int Play = Animator.StringToHash("Play");
        private static readonly int Win = Animator.StringToHash("Win");
        [SerializeField] private GamepadTaskHelper gamepadTaskHelper;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            if (gamepadTaskHelper.IsConnected)
            {
                gamepadTaskHelper.InitTask(this);
            }
            AnalyticsManager.OnTutorial(Values.TUTORIAL_POWER_BEGINNER_FREQUENCIES);
            AnalyticsManager.OnTutorial(Values.TUTORIAL_POWER_BEGINNER_FREQUENCIES_START);
           
            // Outside puzzle mode no state is reset and the slider and animator are not cached.
            if (puzzleMode)
            {
                puzzleOneSolved = false;
                puzzleTwoSolved = false;

                e.SceneData.Instance.Audio.SfxManager.Play(e.SceneData.Instance.Audio.fx.taskOpen2);

                calibratorAnimator = calibrator.GetComponentInChildren<Animator>();
                gameSlider = slider.gameObject.GetComponent<Slider>();

                gameSlider.value = 0;
                puzzleTwoStartNum.gameObject.SetActive(false);
                calibratorAnimator.SetBool(Play, false);
                calibratorAnimator.SetBool(Win, false);

                counter = 3;

                GenerateNumAndColor();
                ResetPuzzleTwoAndGenerateNew();
            }
        }

        private void GenerateNumAndColor()
        {
            // Buttons and slots draw from two separate pools of 0–7 without replacement, so each
            // group holds distinct colours and neither may have more than eight members.
            List<int> _colorButtonList = new List<int>(new[] { 0, 1, 2, 3, 4, 5, 6, 7 });

            Debug.LogWarning(colorButtons.Length);


            List<int> _tempNum = new List<int>(new[] { 0, 1, 2, 3, 4, 5, 6, 7 });

            foreach (Button btn in colorButtons)
            {
                int _rand = Random.Range(0, _tempNum.Count);
                int _a = _tempNum[_rand];
                btn.image.color = colors[_a];
                // Buttons are forced opaque while slots get alpha 0.3; IsColorMatch ignores alpha,
                // so the two still compare equal.
                btn.image.color = new Color(btn.image.color.r, btn.image.color.g, btn.image.color.b, 1f);
                _tempNum.RemoveAt(_rand);
            }

            // Get random Number
            foreach (GameObject x in numberSlots)
            {
                int _rand = Random.Range(0, _colorButtonList.Count);
                int _a = _colorButtonList[_rand];
                x.transform.GetChild(0).GetComponent<Image>().color = colors[_a];
                x.transform.GetChild(0).GetComponent<Image>().color =
                    new Color(x.transform.GetChild(0).GetComponent<Image>().color.r,
                        x.transform.GetChild(0).GetComponent<Image>().color.g,
                        x.transform.GetChild(0).GetComponent<Image>().color.b,
                        0.3f);

                _colorButtonList.RemoveAt(_rand);
                // A slot showing 9 counts as unsolved in CheckColorButton.
                x.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "9";
            }

            _colorButtonList.Clear();
        }

        public void CheckColorButton(GameObject x)
        {
            if (puzzleOneSolved)
            {
                // The text is read as an index: an object labelled 1 subtracts −5, raising the
                // total by 5.
                NumPuzzleTwo -= puzzleTwoNum[int.Parse(x.GetComponent<TextMeshProUGUI>().text)];
                
                if (NumPuzzleTwo is 9 or 18 or 27) 
                {
                    analytics.Instance.PostTutorialEvent("power_b_9_done");
                }
                
                // Each valid press adds 0.04 (the slider stops at its end), but only while the sum
                // stays non-negative and the slider is short of its end; otherwise the current
                // total is shown with a sign.
                if (NumPuzzleTwo >= 0 && gameSlider.value < gameSlider.maxValue)
                {
                    gameSlider.value += 0.04f;
                    isCorrect = true;
                }
                else
                {
                    if (NumPuzzleTwo < 0)
                        puzzleTwoStartNum.text = NumPuzzleTwo.ToString();
                    else
                        puzzleTwoStartNum.text = "+" + NumPuzzleTwo;

                    isCorrect = false;
                }

                e.SceneData.Instance.Audio.SfxManager.Play(e.SceneData.Instance.Audio.fx.taskClick7, 0f, 1.0f);
            }
            else
            {
                // Only the first slot still showing 9 is checked against the pressed colour.
                foreach (GameObject go in numberSlots)
                {
                    if (go.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text == "9")
                    {
                        bool isMatch = IsColorMatch(go.transform.GetChild(0).gameObject.GetComponent<Image>().color,
                            x.GetComponent<Image>().color);

                        if (isMatch)
                        {
                            counter--;
                            if (counter == 0)
                            {
                                SolvedPuzzleOne();
                            }
                        }
                        else
                        {
                            // A wrong colour lowers the slider by 0.09 only if it stays at or
                            // above 0, and returns without calling CheckResult.
                            if (gameSlider.value - 0.09f >= 0)
                            {
                                gameSlider.value -= 0.09f;

                                e.SceneData.Instance.Audio.SfxManager.Play(
                                    e.SceneData.Instance.Audio.fx.taskError2, 0f, 1.0f);
                                if (puzzleMode) analytics.Instance.PostTutorialEvent("power_b_9_no_slider");
                            }
                            else
                            {
                                e.SceneData.Instance.Audio.SfxManager.Play(
                                    e.SceneData.Instance.Audio.fx.taskClick7, 0f, 1.0f);
                            }

                            return;
                        }

                        // Random.Range(1, 10) gives 1–9; a 9 leaves the slot looking unsolved, so
                        // the next press is checked against it again even though counter has
                        // already dropped.
                        int _currentNumber = Random.Range(1, 10);
                        go.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = _currentNumber.ToString();
                        break;
                    }
                }
            }

            CheckResult();
        }

        /// <summary>
        /// Compares RGB within float tolerance and ignores alpha.
        /// </summary>
        private static bool IsColorMatch(Color a, Color b)
        {
            return Mathf.Approximately(a.r, b.r) && Mathf.Approximately(a.g, b.g) &&
                   Mathf.Approximately(a.b, b.b);
        }

        /// <summary>
        /// Restores three needed matches and redraws every colour and number.
        /// </summary>
        private void ResetPuzzleOneAndGenerateNew()
        {
            counter = 3;
            GenerateNumAndColor();
            e.SceneData.Instance.Audio.SfxManager.Play(e.SceneData.Instance.Audio.fx.taskError2);
        }

        private void SolvedPuzzleOne()
        {
            puzzleOneSolved = true;
            counter = 0;

            // Slots become fully opaque to show that stage one is done.
            foreach (GameObject x in numberSlots)
            {
                x.transform.GetChild(0).GetComponent<Image>().color =
                    new Color(x.transform.GetChild(0).GetComponent<Image>().color.r,
                        x.transform.GetChild(0).GetComponent<Image>().color.g,
                        x.transform.GetChild(0).GetComponent<Image>().color.b,
                        1f);
            }

            // Stage two starts from a total of 1, shown as +01.
            NumPuzzleTwo = 1;
            puzzleTwoStartNum.text = "+01";
            puzzleTwoStartNum.gameObject.SetActive(true);

            e.SceneData.Instance.Audio.SfxManager.Play(e.SceneData.Instance.Audio.fx.taskSuccess);
            analytics.Instance.PostTutorialEvent("power_b_9_complete");
        }

        /// <summary>
        /// Also run from OnEnable, so opening the panel in puzzle mode plays this error sound too.
        /// </summary>
        private void ResetPuzzleTwoAndGenerateNew()
        {
            NumPuzzleTwo = 1;
            puzzleTwoStartNum.text = "+01";
            e.SceneData.Instance.Audio.SfxManager.Play(e.SceneData.Instance.Audio.fx.taskError2, 0f, 1.0f);
        }

        private void Update()
        {
            // The slider only rises in stage two, so this fires after enough valid stage-two
            // presses; it empties the slider and clears the stage-one flag before completing.
            if (gameSlider.value >= 1 && puzzleOneSolved && !puzzleTwoSolved)
            {
                gameSlider.value = 0;
                puzzleTwoStartNum.gameObject.SetActive(false);
                puzzleOneSolved = false;

                OnTaskCompleted(true);
            }
        }

        /// <summary>
        /// Enables the big button and the calibrator's Play animation while the slider is above 0,
        /// and turns both off at 0.
        /// </summary>
        private void CheckSliderValue()
        {
            if (slider.value > 0f)
            {
                if (bigButton.interactable == false)
                    bigButton.interactable = true;
                calibratorAnimator.SetBool(Play, true);
            }
            else
            {
                if (bigButton.interactable)
                    bigButton.interactable = false;

                calibratorAnimator.SetBool(Play, false);
            }
        }

        /// <summary>
        /// The win branch needs puzzleTwoSolved and a full slider; otherwise a full slider starts a
        /// new roll.
        /// </summary>
        public void CheckResult()
        {
            if (puzzleTwoSolved && slider.value >= slider.maxValue)
            {
                AudioSource _audioSource = GetComponent<AudioSource>();
                _audioSource.PlayOneShot(winSFX);

                // The player's task count and CompleteTask run two seconds later, after the win
                // sound.
                Timer.Schedule(this, 2.0f,
                    () =>
                    {
                        var _playerEntity = PlayerManager.GetPlayer();
                        _playerEntity.IncrementTotalCompletedTasks();

                        CompleteTask();
                    });

                calibratorAnimator.SetBool("Win", true);
                analytics.Instance.PostTutorialEvent("power_b_freq_complete");
            }
            else if (slider.value >= slider.maxValue)
            {
                // Go Puzzle Two
                NumPuzzleTwo = 0;

                // For each slot a digit 0–4 is shown and the value it selects is added: digits 0,
                // 4 and 1 give −10 + 10 − 5 = −5.
                foreach (GameObject slot in numberSlots)
                {
                    // Random.Range with ints excludes the upper bound: one of puzzleTwoNum's digits.
                    int digitIndex = Random.Range(0, puzzleTwoNum.Length);

                    slot.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = digitIndex.ToString();
                    NumPuzzleTwo += puzzleTwoNum[digitIndex];
                }

                // A total of 0 or less is shown as a positive number (0 as +01, −5 as +5) with the
                // error sound and puzzleTwoSolved stays false, so a later full slider rolls again;
                // a positive total such as 3 + 10 − 3 = 10 is shown as it is.
                if (NumPuzzleTwo <= 0)
                {
                    string _numTemp;
                    if (NumPuzzleTwo == 0)
                        _numTemp = "01";
                    else
                        _numTemp = Mathf.Abs(NumPuzzleTwo).ToString();

                    puzzleTwoStartNum.text = "+" + _numTemp;
                    e.SceneData.Instance.Audio.SfxManager.Play(e.SceneData.Instance.Audio.fx.taskError2);
                }
                else
                {
                    // Show Puzzle
                    puzzleTwoStartNum.text = NumPuzzleTwo.ToString();
                    puzzleTwoStartNum.gameObject.SetActive(true);
                    puzzleTwoSolved = true;

                    e.SceneData.Instance.Audio.SfxManager.Play(e.SceneData.Instance.Audio.fx.taskSuccess);
                    analytics.Instance.PostTutorialEvent("power_b_freqs_02_start");
                }

                // The slider is emptied in both cases.
                gameSlider.value = 0;
            }
        }
    }
}
