using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The helper's dot navigation: the dots' axis, the dot highlighted and the one before it, the
/// dots' events (which dots were reached), and moving along the dots with the stick.
/// </summary>
public partial class GamepadTaskHelper
{
    /// <summary>The axis the task's dots run along.</summary>
    [SerializeField] private TaskAxis originalDirection = TaskAxis.Horizontal;

    /// <summary>The images of the dots, by index.</summary>
    [SerializeField] private Image[] dotImages = new Image[0];

    /// <summary>The index navigation starts from.</summary>
    [SerializeField] private int firstIndex;

    private int lastDotIndex;
    private bool dotsReversed;
    private bool mandatoryResetting;
    private bool stickHeld;

    public TaskAxis OriginalDirection => originalDirection;

    public int HighlightedIndex { get; private set; }

    public int PreviousIndex { get; private set; }

    public int FirstIndex => firstIndex;

    /// <summary>Which dots were reached, by index.</summary>
    public bool[] TaskEvents { get; private set; } = new bool[0];

    /// <summary>Whether reaching a dot sends the navigation back to the first one.</summary>
    public bool IsMandatoryResetting => mandatoryResetting;

    /// <summary>The navigation runs over the dots 0 to the last index given, from the first index.</summary>
    public void Initialise(int lastIndex)
    {
        lastDotIndex = Mathf.Max(0, lastIndex);
        TaskEvents = new bool[lastDotIndex + 1];
        HighlightedIndex = PreviousIndex = Mathf.Clamp(firstIndex, 0, lastDotIndex);
    }

    /// <summary>Marks the dot reached (or not).</summary>
    public void AddEvent(int index, bool reached)
    {
        if (index >= 0 && index < TaskEvents.Length)
        {
            TaskEvents[index] = reached;
            if (reached && mandatoryResetting)
                HighlightedIndex = PreviousIndex = Mathf.Clamp(firstIndex, 0, lastDotIndex);
        }
    }

    public void MandatoryResetting(bool resetting) => mandatoryResetting = resetting;

    /// <summary>Whether the stick moves along the dots backwards.</summary>
    public void Toggle(bool reversed) => dotsReversed = reversed;

    public Image GetImage(int index) => index >= 0 && index < dotImages.Length ? dotImages[index] : null;

    /// <summary>One push of the stick along the dots' axis moves the highlight to the next or the previous dot.</summary>
    public void ManualNavigation()
    {
        Vector2 stick = GetDirectionPlayer1();
        float push = originalDirection == TaskAxis.Vertical ? -stick.y : stick.x;
        if (Mathf.Abs(push) < 0.5f)
        {
            stickHeld = false;
            return;
        }
        if (stickHeld)
            return;
        stickHeld = true;
        int step = (push > 0f) != dotsReversed ? 1 : -1;
        PreviousIndex = HighlightedIndex;
        HighlightedIndex = Mathf.Clamp(HighlightedIndex + step, 0, lastDotIndex);
    }
}
