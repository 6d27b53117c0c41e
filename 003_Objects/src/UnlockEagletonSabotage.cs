/*
 * Runs a memory puzzle. Each enable draws a random four-step sequence of gem indices, and Update
 * lights those gems and plays their notes one by one. Only after this playback does Update turn on
 * gamepad stick selection. Input arrives through ClickGem, which must follow the sequence in
 * order: a wrong gem closes the panel, and finishing the sequence completes the task. The same
 * indices 0 to 3 select from gems, gemHighlights and sfx.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class UnlockEagletonSabotage : TaskPanel
{
    private float GEM_DURATION = 0.5f;
    private int SequenceLength = 4;
    [SerializeField]
    private Image[] gems, gemHighlights;
    [SerializeField]
    private AudioClip[] sfx;
    private Color[] disabledColors, enabledColors;

    private int[] patternSequence;
    private float timeSinceEnable;
    private int oldPatternIndex;
    private bool interactable;
    private int clickPatternIndex;
    private int selectedGemIndex;
    private float timeSinceGemSelect;

    [SerializeField]
    private GamepadTaskHelper gamepadHelper;

    private InputAction rotateAction;

    private Image selectedGem;

    protected override void Awake()
    {
        base.Awake();

        // Index 0 holds the mouse colours and index 1 the gamepad colours; HighlightGem chooses
        // between them.
        disabledColors = new Color[] { Color.white, Color.white };
        enabledColors = new Color[] { Color.green, Color.blue };

        // Takes the first action of the helper's element, so gamepadHelper must be assigned before
        // Awake runs.
        rotateAction = gamepadHelper.Element.actions[0];
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        timeSinceEnable = 0f;
        // -1 means no step has been shown yet, so the first step fires at time 0.
        oldPatternIndex = -1;
        clickPatternIndex = 0;
        interactable = false;
        selectedGemIndex = 0;
        timeSinceGemSelect = 0f;

        patternSequence = new int[SequenceLength];
        for (int i = 0; i < SequenceLength; i++)
        {
            // Each step is 0 to 3 (exclusive upper bound), and repeated gems are allowed.
            patternSequence[i] = Random.Range(0, 4);
        }
    }

    private void Update()
    {
        if (IsActive == false)
        {
            return;
        }

        timeSinceEnable += Time.deltaTime;
        // Once oldPatternIndex has passed the last step, this playback block is skipped for the
        // rest of the enable.
        if (oldPatternIndex + 1 <= patternSequence.Length)
        {
            // With SequenceLength 4 this is 1.8 / 2 = 0.9 s per step: steps light at 0, 0.9, 1.8
            // and 2.7 s and input opens at 3.6 s; a length of 5 would give 2 / 4 = 0.5 s.
            var step_length = (SequenceLength == 5) ? 2f / (SequenceLength - 1) : 1.8f / (SequenceLength - 2f);
            if (timeSinceEnable >= ((oldPatternIndex + 1) * step_length))
            {
                if (oldPatternIndex + 1 == patternSequence.Length)
                {
                    // After the last step, stick selection turns on and every highlight is
                    // cleared; highlights from earlier steps stay lit until this point.
                    interactable = true;
                    ClearHighlights();
                    oldPatternIndex++;
                    return;
                }

                // Only do as many steps as there are gems.
                if (oldPatternIndex < patternSequence.Length)
                {
                    gemHighlights[patternSequence[oldPatternIndex + 1]].gameObject.SetActive(true);
                    PlayPianoNote(patternSequence[oldPatternIndex + 1]);
                }

                oldPatternIndex++;
            }
        }

        if (interactable)
        {
            LStickRotate();
        }

        timeSinceGemSelect += Time.deltaTime;
    }

    // Plays the note that belongs to the given gem.
    private void PlayPianoNote(int gemIndex)
    {
        // Playing the note at the camera's position keeps it at the listener; with no main camera
        // it plays at the world origin.
        Vector3 listenerPos = Camera.main != null ? Camera.main.transform.position : Vector3.zero;
        AudioSource.PlayClipAtPoint(sfx[gemIndex], listenerPos);
    }

    public void ClickGem(int gemIndex)
    {
        // Compares against the step the player has reached; clickPatternIndex only advances on a
        // match.
        if (gemIndex != patternSequence[clickPatternIndex])
        {
            DeactivateWithParentTaskPanly();
        }
        else
        {
            PlayPianoNote(patternSequence[clickPatternIndex]);

            clickPatternIndex++;

            if (clickPatternIndex >= patternSequence.Length)
            {
                // is solved
                Debug.Log("Solved");
                CompleteTask();
            }
        }
    }

    // Uses the left stick to rotate between highlighting gems.
    private void LStickRotate()
    {
        // The 0.1 s cooldown limits selection to one gem per 0.1 s while the stick is held;
        // stepping forward wraps with modulo, so 3 becomes 0.
        if (rotateAction.ReadValue<Vector2>().y 
                <= gamepadHelper.HorizontalAxisPositive && timeSinceGemSelect > 0.1f)
        {
            selectedGemIndex = (selectedGemIndex + 1) % 4;
            timeSinceGemSelect = 0f;
        }
        else if (rotateAction.ReadValue<Vector2>().y 
                >= gamepadHelper.HorizontalAxisNegative && timeSinceGemSelect > 0.1f)
        {
            // Stepping backward wraps by hand: 0 becomes 3.
            selectedGemIndex -= 1;
            if (selectedGemIndex < 0)
            {
                selectedGemIndex = 3;
            }

            timeSinceGemSelect = 0f;
        }

        // Update the selected gem image for displaying on the puzzle.
        for (int i = 0; i < gems.Length; i++)
        {
            if (i == selectedGemIndex)
            {
                selectedGem = gems[i];
            }
        }

        // With the stick at rest, both axes exactly zero, the selected gem goes back to white.
        if (rotateAction.ReadValue<Vector2>().y == 0 && rotateAction.ReadValue<Vector2>().x == 0)
        {
            HighlightGem(selectedGem, false);
            return;
        }

        HighlightGem(selectedGem, true);
    }

    // Green gem if highlighting it happened to be a mouse user, blue otherwise.
    private void HighlightGem(Image gem, bool active)
    {
        // Mouse users get green and gamepad users blue; both revert to white when inactive.
        if (!GamepadCursor.IsAnyGamepadConnected)
        {
            gem.color = active ? enabledColors[0] : disabledColors[0];
            return;
        }

        gem.color = active ? enabledColors[1] : disabledColors[1];
    }

    // Hides all red highlights placed over gems to indicate which step
    // the player is on.
    private void ClearHighlights()
    {
        gemHighlights[0].gameObject.SetActive(false);
        gemHighlights[1].gameObject.SetActive(false);
        gemHighlights[2].gameObject.SetActive(false);
        gemHighlights[3].gameObject.SetActive(false);
    }
}
