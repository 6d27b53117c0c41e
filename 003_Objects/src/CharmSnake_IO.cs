/*
 * Runs a task in which a snake image travels up and down while the player presses dot buttons.
 * OnEnable puts the snake back at the position cached in Awake, rolls a random speed and
 * rightIndex, and shows only dotCount buttons. Update moves the snake each frame; on each turn it
 * rerolls speed and rightIndex, swaps the sprite and tints the buttons. ClickDot judges a press
 * against rightIndex, read relative to the gamepad helper's highlight for four or more dots,
 * reports through Correct and completes the task once progress reaches the dot count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CharmSnake_IO : Prefabs.UI.Task_Panels.Common.TaskPanel
{
    [SerializeField] private int dotCount;
    [SerializeField] private Image snake;
    [SerializeField] private Sprite[] snakeSprites;
    [SerializeField] private Vector3[] snakeOffsets, snakeSizes;
    [SerializeField] private Image[] buttons;
    [SerializeField] private GameObject[] highlights;
    [SerializeField] private GamepadTaskHelper gamepadTaskHelper;
    [SerializeField] private SfxGroup sfx;

    private Vector3 initial;
    private int rightIndex, speed;
    private float _timer, waitTime;
    protected override void Awake () {
        base.Awake ();
        // Without a snake, the error is logged and the component is disabled, so Unity stops
        // calling its Update.
        if (snake == null)
        {
            Debug.LogError($"{this} has no snake!");
            this.enabled = false;
        }
        // Cached once, so OnEnable and the end of each fall can put the snake back at its start.
        initial = snake.transform.localPosition;
        HideHighlights();
    }

    protected override void OnEnable () {
        base.OnEnable ();
        if (snake != null)
        {
            snake.transform.localPosition = initial;
            // Integer Random.Range excludes its maximum: dotCount 2 gives a speed of 5 to 12, and
            // dotCount 0 gives 3 to 7, where the floor of 8 keeps the range non-empty. The speed
            // starts positive, so the snake first rises.
            speed = UnityEngine.Random.Range(3 + dotCount, Mathf.Max (7 + 3 * dotCount, 8));
            // rightIndex runs from 0 to dotCount inclusive, so it can be one past the last button.
            rightIndex = UnityEngine.Random.Range(0, dotCount + 1);
            _timer = 0;
        }

        // Only buttons 0 to 3 are touched: the first dotCount are shown and the rest up to index 3
        // are hidden. Five or more dots leave the buttons as they are.
        if(dotCount < 5)
        {
            for (int i = 0; i < dotCount; i++)
            {
                buttons[i].enabled = true;
                buttons[i].gameObject.SetActive(true);
            }
            for (int i = dotCount; i < 4; i++)
            {
                buttons[i].enabled = false;
                buttons[i].gameObject.SetActive(false);
            }
        }
        // Highlight time shrinks with the dot count: 1 dot gives 1.0 s, 2 dots give 0.75 s, and 3
        // or more give 0.5 s.
        waitTime = 1.25f - Mathf.Min(dotCount, 3) * 0.25f;
        // The gamepad helper gets 6 for four dots, 5 for three, and 4 for any other count.
        gamepadTaskHelper.Initialise(dotCount == 4 ? 6 : (dotCount == 3 ? 5 : 4));
    }

    private void Update()
    {
        if(snake)
        {
            _timer += Time.deltaTime;
            snake.transform.localPosition += Vector3.up * speed * Time.deltaTime;
            // Relational operators bind before !=, so the snake turns when it is rising and above
            // zero, when it is falling and at or below zero, or when it is more than 90 units from
            // zero.
            if (speed < 0 != snake.transform.localPosition.y > 0 || Mathf.Abs(snake.transform.localPosition.y) > 90)
            {
                if (speed < 0)
                {
                    // At the end of a fall, the sprite, offset and size at Min(3, dotCount - 1)
                    // are applied, e.g. index 1 for two dots.
                    int index = Mathf.Clamp(3, 0, dotCount - 1);
                    snake.sprite = snakeSprites[index];
                    snake.transform.localPosition = snakeOffsets[index];
                    snake.transform.localScale = snakeSizes[index];
                }

                // A finished fall restarts from the cached position, which replaces the offset set
                // just above; the sprite and scale remain.
                if(speed < 0) snake.transform.localPosition = initial;

                // Speed magnitude starts at 3 + dotCount; its sign flips each pass, so the snake
                // falls after rising and rises again after falling.
                speed = (speed < 0 ? 1 : -1) * UnityEngine.Random.Range(3 + dotCount, Mathf.Max(7 + 3 * dotCount, 8));
                rightIndex = UnityEngine.Random.Range(0, dotCount + 1);
                if(Mathf.Sign(speed) < 0)
                {
                    // A new fall shows the sprite, offset and size for rightIndex, clamped so that
                    // a rightIndex equal to dotCount uses the last entry.
                    int index = Mathf.Clamp(rightIndex, 0, dotCount - 1);
                    snake.sprite = snakeSprites[index];
                    snake.transform.localPosition = snakeOffsets[index];
                    snake.transform.localScale = snakeSizes[index];
                }
                Debug.Log($"rightIndex {rightIndex}");
                _timer = 0;
                // While the snake falls, the buttons are cyan and the gamepad helper is toggled
                // on; while it rises, they are white and it is off.
                SetButtons(speed<0);
                gamepadTaskHelper.Toggle(speed < 0);
            }
        }

    }
    public void ClickDot(int index)
    {
        // Cancels any highlight coroutine that is still waiting to hide its object.
        StopAllCoroutines();

        bool correct;

        switch (dotCount)
        {
            case 1:
                correct = true;
                HideHighlights();
                break;
            case 2:
                // With two dots, only "first or not" matters: rightIndex 2 and a press on dot 1
                // compare false == false, so the press is correct.
                correct = index == 0 == (rightIndex == 0);
                // Highlights dot 1 when rightIndex is 0, and dot 0 otherwise.
                StartCoroutine(ShowHighlight(rightIndex == 0 ? 1 : 0, waitTime));
                break;
            case 3:
                correct = index == rightIndex;
                StartCoroutine(ShowHighlight(rightIndex, waitTime));
                break;

            default:
                // Zero dots or four or more land here. rightIndex 0 asks for the highlighted
                // button, 1 for the one after it, 2 for the one before it, and 3 or more for the
                // last button. For example, highlight 2 with rightIndex 1 accepts only index 3.
                int mostRecent = gamepadTaskHelper.HighlightedIndex;
                switch (rightIndex)
                {
                    case 0:
                        correct = index == mostRecent;
                        break;

                    case 1:
                        correct = index == mostRecent + 1;
                        break;

                    case 2:
                        correct = index == mostRecent - 1;
                        break;

                    default:
                        correct = index == dotCount - 1;
                        break;
                }
                // The highlight goes on the helper's previous index when rightIndex is 0, and on
                // its current index otherwise.
                StartCoroutine(ShowHighlight(rightIndex == 0 ? gamepadTaskHelper.PreviousIndex : gamepadTaskHelper.HighlightedIndex, waitTime));
                break;
        }

        Correct(correct);
        // As many right notes as the snake has dots charm it.
        if (correct && _task.Progress >= Mathf.Max(dotCount, 1)) CompleteTask();

        PlayNote(index);
        Debug.Log($"Speed at time of click: {speed}");
        // This only logs; rightIndex can reach dotCount through the inclusive roll.
        if(rightIndex >= dotCount && index >= dotCount)
        {
            Debug.LogError("Right index was out of range!");
        }
    }
    private void PlayNote(int index)
    {
        // One and two dots paint the pressed button yellow. Three or more paint the helper's
        // previous button yellow, its highlighted one magenta and the pressed one blue, with later
        // writes winning where indexes coincide.
        switch (dotCount)
        {
            case 1:
                buttons[0].color = Color.yellow;
                break;
            case 2:
                buttons[index == 0 ? 0 : 1].color = Color.yellow;
                break;
            case 3:
                buttons[gamepadTaskHelper.PreviousIndex].color = Color.yellow;
                buttons[gamepadTaskHelper.HighlightedIndex].color = Color.magenta;
                buttons[index].color = Color.blue;
                break;
            default:
                buttons[gamepadTaskHelper.PreviousIndex].color = Color.yellow;
                buttons[gamepadTaskHelper.HighlightedIndex].color = Color.magenta;
                buttons[index].color = Color.blue;   
                break;
        }
    }
    private void SetButtons(bool b)
    {
        for (int count = 0; count < dotCount; count++)
        {
            // With five or more dots only button 1 is tinted; otherwise every button below
            // dotCount is.
            if (count == 1 || dotCount < 5)
            {
                buttons[count].color = b ? Color.cyan : Color.white;
            }
        }
    }
    IEnumerator ShowHighlight(int index, float duration)
    {
        // Shows one highlight for duration seconds; StopAllCoroutines in ClickDot can end the
        // coroutine before it hides the highlight.
        highlights[index].SetActive(true);
        yield return new WaitForSeconds(duration);
        highlights[index].SetActive(false);
    }
    private void HideHighlights()
    {
        for (int i = 0; i < highlights.Length; i++)
        {
            highlights[i].SetActive(false);
        }
    }
    private void SetControllerNav(bool set)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // With raycastTarget off, the button images ignore pointer hits.
            buttons[i].raycastTarget = set;
        }
    }
}
