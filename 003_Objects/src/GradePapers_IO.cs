/*
 * Runs a multiplication-checking puzzle. Awake builds a fixed list of random papers once, OnEnable
 * rewinds to the first paper and shows it, and the two UI buttons call CheckAnswer with the
 * player's verdict. A correct verdict moves to the next paper, and a correct verdict on the last
 * paper completes the task and closes the panel at once. A wrong verdict only starts the short
 * input lockout. Meanwhile Update keeps pulsing the correct button's scale while the panel runs.
 */
using Prefabs.UI.Task_Panels.Common;
using Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GradePapers_IO : TaskPanel
{
    [Header("Settings")]
    [SerializeField]
    private int numberOfPapers = 5;

    [Header("References")]
    [SerializeField]
    private TMP_Text topNumberText = null;
    [SerializeField]
    private TMP_Text bottomNumberText = null, answerNumberText = null;
    [SerializeField]
    private Button wrongButton = null, correctButton = null;
    [SerializeField]
    private SfxGroup sfx;

    private List<GradePaper> papers = null;
    /// <summary>
    /// Reset to 0 on every enable while papers are generated only in Awake, so the same papers come
    /// back in the same order each time the panel opens.
    /// </summary>
    private byte currentPaperIndex = 0;
    /// <summary>
    /// answerClicked blocks clicks for 0.5 s after each answer; growButton picks the pulse
    /// direction in Update.
    /// </summary>
    private bool answerClicked = false, growButton = false;
    /// <summary>
    /// scaleFactor itself can overshoot a bound by one frame's step; only the applied scale is
    /// clamped to minScale..maxScale, and at 3.5 per second one sweep from 1 to 1.1 takes about
    /// 0.03 s.
    /// </summary>
    private float scaleFactor = 1.0f;
    private const float maxScale = 1.1f, minScale = 1f;

    protected override void Awake()
    {
        base.Awake();

        if (topNumberText == null || bottomNumberText == null || answerNumberText == null
                || wrongButton == null || correctButton == null)
        {
            Debug.LogError("One of the references are missing in this task panel");
            return;
        }

        // Create each paper.
        papers = new List<GradePaper>();
        for (int i = 0; i < numberOfPapers; ++i)
        {
            var paper = new GradePaper();
            paper.GeneratePaper();

            papers.Add(paper);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        currentPaperIndex = 0;
        answerClicked = false;
        if (correctButton != null && wrongButton != null)
        {
            correctButton.interactable = true;
            wrongButton.interactable = true;
        }
        SetPaper();
    }

    private void Update()
    {
        if (growButton)
        {
            scaleFactor += 3.5f * Time.deltaTime;

            correctButton.transform.localScale = new Vector3(Mathf.Clamp(scaleFactor, minScale, maxScale),
                Mathf.Clamp(scaleFactor, minScale, maxScale), Mathf.Clamp(scaleFactor, minScale, maxScale));

            // If reached max scale, start shrinking again.
            if (scaleFactor >= maxScale)
            {
                growButton = false;
            }
        }
        else
        {
            scaleFactor -= 3.5f * Time.deltaTime;

            correctButton.transform.localScale = new Vector3(Mathf.Clamp(scaleFactor, minScale, maxScale),
                Mathf.Clamp(scaleFactor, minScale, maxScale), Mathf.Clamp(scaleFactor, minScale, maxScale));

            // If reached min scale, start growing again.
            if (scaleFactor <= minScale)
            {
                growButton = true;
            }
        }
    }

    // Play callback from the UI buttons to check if the answer is correct.
    public void CheckAnswer(bool checkCorrect)
    {
        if (answerClicked)
        {
            return;
        }

        // Passes when the player's verdict matches the paper: 3 × 4 shown as 12 with checkCorrect
        // true, or shown as 17 with checkCorrect false.
        if (checkCorrect == papers[currentPaperIndex].CheckIfCorrectAnswer())
        {
            sfx.Play();

            // Tested before the increment, so the win comes from judging the current paper, not
            // the next one.
            if (CheckForWin())
            {
                // Completed
                correctButton.interactable = false;
                wrongButton.interactable = false;
                currentPaperIndex++;

                CompleteTask();
                // No delay is passed, so the panel deactivates within this same call.
                DelayAndClose();
            }
            else
            {
                currentPaperIndex++;
                SetPaper();
            }
        }

        // Prevent player from spamming wrong or correct button afterwards.
        answerClicked = true;
        // Set after both outcomes, wrong verdicts included, and cleared by a delayed action 0.5 s
        // later.
        CoroutineHandler.PerformActionAfterDelayHandler(this, 0.5f, () =>
        {
            answerClicked = false;
        });
    }

    private void SetPaper()
    {
        GradePaper paper = papers[currentPaperIndex];
        paper.SetText(topNumberText, bottomNumberText, answerNumberText);
    }

    // Check if the paper index reached past.
    private bool CheckForWin()
    {
        // papers.Count - 1 is the last index: with 5 papers this turns true once currentPaperIndex
        // reaches 4, so all five must be judged correctly.
        return currentPaperIndex >= papers.Count - 1;
    }

    void DelayAndClose(float delay = 0f)
    {
        // A zero or negative delay deactivates right away; otherwise deactivation runs through
        // CoroutineHandler after delay seconds.
        if (delay <= 0)
        {
            DeactivateWithParentTaskPanly();
            return;
        }

        CoroutineHandler.PerformActionAfterDelayHandler(this, delay, () =>
        {
            DeactivateWithParentTaskPanly();
        });
    }

    // Class for each paper that sets its numbers and checks
    // if it's the correct answer.
    private class GradePaper
    {
        public int topNumber = -1, bottomNumber = -1,
            answerNumber = -1;

        public void GeneratePaper()
        {
            // Each factor is 1 to 9, since the int Random.Range upper bound is exclusive.
            topNumber = Random.Range(1, 10);
            bottomNumber = Random.Range(1, 10);
            answerNumber = topNumber * bottomNumber;

            // Alternate between correct and wrong answers throughout gameplay.
            if (Random.value < 0.5f)
            {
                // Adding at least 1 guarantees the shown answer differs from the product, so about
                // half the papers are wrong ones.
                answerNumber += Random.Range(1, 10);
            }
        }

        public void SetText(TMP_Text topNumberText, TMP_Text bottomNumberText, TMP_Text answerNumberText)
        {
            topNumberText.text = topNumber.ToString();
            bottomNumberText.text = bottomNumber.ToString();
            answerNumberText.text = answerNumber.ToString();
        }

        // Check if the written answer is the right product.
        public bool CheckIfCorrectAnswer() { return answerNumber == topNumber * bottomNumber; }
    }
}
